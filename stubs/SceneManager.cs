// Stand-in for the engine's scene loop: the host's two calls, load a scene and run a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static float time;

        // Replaces the scene before: Awake on all the objects, then OnEnable on the active ones.
        public static void LoadScene(IEnumerable<GameObject> scene)
        {
            GameObject[] loaded = scene.ToArray();
            objects = loaded.ToList();
            coroutines.Clear();
            foreach (GameObject o in loaded) { o.SendMessage("Awake"); }
            foreach (GameObject o in loaded.Where(o => o.activeInHierarchy)) { o.SendMessage("OnEnable"); }
        }

        internal static void Wake(GameObject copy)
        {
            objects.Add(copy);
            copy.SendMessage("Awake");
            if (copy.activeInHierarchy) { copy.SendMessage("OnEnable"); }
        }

        // One frame of Physics.step seconds: Start on scripts not started yet, Update, then the coroutines.
        public static void RunFrame()
        {
            time += Physics.step;
            MonoBehaviour[] scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (MonoBehaviour script in scripts) { script.Call("Update"); }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (coroutines.Contains(c) && c.owner.gameObject.activeInHierarchy && time >= c.resumeAt - 0.001f) { c.Step(); }
            }
        }
    }
}
