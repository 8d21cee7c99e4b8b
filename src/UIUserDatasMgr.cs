using UnityEngine;

/// <summary>
/// The player's saved progress and goods, in PlayerPrefs: keyLevel (level within the stage),
/// keyStage, keyCoins, keyHearts (through SaGameData), the first-play flags and the potion counts.
/// </summary>
public class UIUserDatasMgr
{
    static UIUserDatasMgr instance;

    public static UIUserDatasMgr GetInstance()
    {
        if (instance == null)
            instance = new UIUserDatasMgr();
        return instance;
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt("keyLevel", 1); }
    }

    public int Stage
    {
        get { return PlayerPrefs.GetInt("keyStage", 1); }
    }

    public int Coins
    {
        get { return PlayerPrefs.GetInt("keyCoins"); }
    }

    /// <summary>
    /// 1 until the level is first cleared, then 0.
    /// </summary>
    public static int getIsFirstPlayLevel(int stage, int level)
    {
        return PlayerPrefs.GetInt("keyFirstPlay" + stage + "_" + level, 1);
    }

    public static void setIsFirstPlayLevel(int stage, int level, int value)
    {
        PlayerPrefs.SetInt("keyFirstPlay" + stage + "_" + level, value);
    }

    /// <summary>
    /// Called on clearing a stage's last level: the next stage opens.
    /// </summary>
    public static void setMaxStage(int stage)
    {
        if (stage + 1 > PlayerPrefs.GetInt("keyMaxStage", 1))
            PlayerPrefs.SetInt("keyMaxStage", stage + 1);
    }

    public static void setIsNowAudioReadOnlyFalse(string value)
    {
        PlayerPrefs.SetString("keyIsNowAudioReadOnly", value);
    }

    /// <summary>
    /// How the LevelPanel scene opens: 0 closed, 1 next level, 2 retry.
    /// </summary>
    public static void SetLevelPanelType(int type)
    {
        PlayerPrefs.SetInt("keyLevelPanelType", type);
    }

    public static void SetCoin(int coins, bool refresh)
    {
        PlayerPrefs.SetInt("keyCoins", coins);
        if (refresh && SaUIMgr.Current != null)
            SaUIMgr.Current.RefreshUI(RefreshUIType.Coins, coins);
    }

    public static void SetHeart(int hearts, bool refresh)
    {
        SaGameData.ShareInstance.Hearts = hearts;
        if (refresh && SaUIMgr.Current != null)
            SaUIMgr.Current.RefreshUI(RefreshUIType.Hearts, hearts);
    }

    public static int GetPotionCountByName(string name)
    {
        return PlayerPrefs.GetInt("keyPotion" + name);
    }

    public static void SetPotionCountByName(string name, int count)
    {
        PlayerPrefs.SetInt("keyPotion" + name, count);
    }
}
