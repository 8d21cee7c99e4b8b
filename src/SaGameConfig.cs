/*
 * Reads feature switches and ad rates from PlayerPrefs under keys prefixed with cfg, using each
 * built-in default while the key has never been saved.
 */
using UnityEngine;

/// <summary>
/// The game's switches and ad rates, kept as saved settings (key cfg + name) with these defaults.
/// </summary>
public static class SaGameConfig
{
    static bool On(string name, bool fallback)
    {
        // A switch is on only when the stored int is exactly 1, so a stored 2 reads as off.
        return PlayerPrefs.GetInt("cfg" + name, fallback ? 1 : 0) == 1;
    }

    public static bool IsNativeOver() { return On("NativeOver", true); }
    public static bool IsFullAdWin() { return On("FullAdWin", true); }
    public static bool IsVideoWinCoin() { return On("VideoWinCoin", true); }
    public static bool IsVideoFullEnergy() { return On("VideoFullEnergy", true); }
    public static bool IsVideoFreeCoin() { return On("VideoFreeCoin", true); }
    public static bool IsMissionFreeCoin() { return On("MissionFreeCoin", false); }
    public static bool IsChestFreeCoin() { return On("ChestFreeCoin", false); }

    /// <summary>
    /// Each rate falls back to 0.5 when its key is unset.
    /// </summary>
    public static float GetVideoWinCoinRate() { return PlayerPrefs.GetFloat("cfgVideoWinCoinRate", 0.5f); }
    public static float GetVideoFullEnergyRate() { return PlayerPrefs.GetFloat("cfgVideoFullEnergyRate", 0.5f); }
}
