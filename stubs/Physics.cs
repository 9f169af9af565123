// Stand-in for the engine's maths, colours, assets and physics: no rendering and no simulation
// beyond a box raycast and a Rigidbody's AddForce over one step.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        /// <summary>
        /// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to
        /// 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        /// <summary>
        /// The velocity changes at once, by force times one step over mass; Unity applies a force
        /// at its next physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * (Physics.step / mass);
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The fixed step of one frame, in seconds.</summary>
        public const float step = 0.02f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Hits the nearest active BoxCollider on a layer of the mask within maxDistance along a unit direction;
        /// a box the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (GameObject o in SceneManager.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0))
            {
                // Only BoxColliders can be hit here; Unity's raycast also hits other collider
                // shapes.
                BoxCollider box = o.GetComponent<BoxCollider>();
                if (box == null) { continue; }
                Vector3 centre = o.transform.position + box.center;
                float near = float.NegativeInfinity, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float low = centre[i] - box.size[i] / 2 - origin[i], high = centre[i] + box.size[i] / 2 - origin[i];
                    if (direction[i] == 0) { if (low > 0 || high < 0) { far = -1; } }
                    else
                    {
                        near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
                        far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
                    }
                }
                if (near >= 0 && near <= far && near < nearest)
                {
                    nearest = near;
                    hitInfo.point = origin + direction * near;
                }
            }
            return nearest != float.MaxValue;
        }
    }
}
