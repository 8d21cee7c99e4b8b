using UnityEngine;

/// <summary>
/// Ad delays and cooldowns in seconds, kept as saved settings (key cfg + name) with these defaults.
/// </summary>
public static class SaS3
{
    public static int GetCdFullAdBox() { return PlayerPrefs.GetInt("cfgCdFullAdBox", 300); }
    public static float GetDelayFullAdFullEnergy() { return PlayerPrefs.GetFloat("cfgDelayFullAdFullEnergy", 0.5f); }
    public static float GetDelayFullAdWinOpenBox() { return PlayerPrefs.GetFloat("cfgDelayFullAdWinOpenBox", 0.5f); }
    public static float GetDelayFullAdWin() { return PlayerPrefs.GetFloat("cfgDelayFullAdWin", 2f); }
}
