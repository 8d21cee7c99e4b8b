using UnityEngine;

/// <summary>
/// The player's hearts, saved under keyHearts; 25 at most, and a new player starts full.
/// </summary>
public class SaGameData
{
    public const int MaxHearts = 25;

    static SaGameData shareInstance = new SaGameData();

    public static SaGameData ShareInstance
    {
        get { return shareInstance; }
    }

    public int Hearts
    {
        get { return PlayerPrefs.GetInt("keyHearts", MaxHearts); }
        set { PlayerPrefs.SetInt("keyHearts", value > MaxHearts ? MaxHearts : value); }
    }
}
