using UnityEngine;

/// <summary>
/// Holds the player's info and charges the purchases. UpgradeManager.SavePP saves the balance.
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public PlayerInfo playerInfo = new PlayerInfo();

    void Awake()
    {
        instance = this;
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency");
    }

    /// <summary>
    /// Takes the price off the balance and answers true only when the balance covers it.
    /// </summary>
    public bool Buy(int price)
    {
        if (playerInfo.xpCurrency < price)
        {
            return false;
        }
        playerInfo.xpCurrency -= price;
        return true;
    }
}
