using System;
using UnityEngine;

/// <summary>
/// Heart recovery: below 25 hearts, one heart comes back every 5 minutes, counted from the time
/// saved under keyHeartTime.
/// </summary>
public class SaRecovery
{
    public const int HeartSeconds = 300;

    static SaRecovery current = new SaRecovery();

    public static SaRecovery Current
    {
        get { return current; }
    }

    /// <summary>
    /// Seconds until the next heart; adds the hearts whose time has run out first.
    /// </summary>
    public int GetCountDown()
    {
        SaGameData data = SaGameData.ShareInstance;
        DateTime now = DateTime.Now;
        string last = PlayerPrefs.GetString("keyHeartTime");
        DateTime start = last == string.Empty ? now : DateTime.Parse(last);
        while (data.Hearts < SaGameData.MaxHearts && (now - start).TotalSeconds >= HeartSeconds)
        {
            data.Hearts += 1;
            start = start.AddSeconds(HeartSeconds);
        }
        if (data.Hearts >= SaGameData.MaxHearts)
        {
            PlayerPrefs.SetString("keyHeartTime", string.Empty);
            return 0;
        }
        PlayerPrefs.SetString("keyHeartTime", start.ToString("o"));
        return HeartSeconds - (int)(now - start).TotalSeconds;
    }
}
