/// <summary>
/// The player's level, raised by play, and the balance.
/// </summary>
[System.Serializable]
public class PlayerInfo {

    public int PLEVEL;
    public int xpCurrency;
}
