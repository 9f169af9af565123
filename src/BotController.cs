using UnityEngine;

/// <summary>
/// Sits on a bot's animal. Its speed is multiplied by speedFactor: 0.5 in water, 1 out of it.
/// </summary>
public class BotController : MonoBehaviour {

    public float speedFactor = 1f;

    public void InWaterUpdate(float factor)
    {
        speedFactor = factor;
    }
}
