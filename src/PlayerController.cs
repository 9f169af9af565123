using UnityEngine;

/// <summary>
/// Sits on the GameManager object. The max values are set by UpgradeManager.SavePP.
/// </summary>
public class PlayerController : MonoBehaviour {

    public static PlayerController instance;

    public int healthMax = 100, rageMax = 100, oxygenMax = 100, energyMax = 100;
    public int healthCurrent = 100, energyCurrent = 100, oxygenCurrent = 100;
    public float dmg_multiplier = 1f;

    // The player's animal, which holds CustomizeController.
    public GameObject player;
    public int currentSkin, currentColor;

    // The animal's speed is multiplied by this: 0.5 in water, 1 out of it.
    public float speedFactor = 1f;

    void Awake()
    {
        instance = this;
    }

    public void InWaterUpdate(float factor)
    {
        speedFactor = factor;
    }
}
