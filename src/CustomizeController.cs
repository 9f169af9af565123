using UnityEngine;

/// <summary>
/// Sits on the player's animal. The first renderer's material takes the skin and the colour.
/// </summary>
public class CustomizeController : MonoBehaviour {

    public Renderer[] skinChangeRenderers;
}
