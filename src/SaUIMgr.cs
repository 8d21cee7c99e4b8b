/*
 * Serves as the scene's shared UI hub, reached through Current once its Awake has run. Short
 * sounds, and background music when no other source is given, go through one AudioSource that
 * Awake finds or adds. RefreshUI forwards a value change to whatever listens on refreshUI. The
 * free-coin checks combine game-config switches with ad readiness and saved cooldown timestamps,
 * and the panel methods spawn prefabs under the scene's Canvas.
 */
using System;
using UnityEngine;

/// <summary>
/// The UI manager of the scene (Current): sounds and music, the refreshUI event for saved values,
/// the free-coin sources, and the panels it opens under Canvas from its prefabs.
/// </summary>
public class SaUIMgr : MonoBehaviour
{
    /// <summary>
    /// Null until a SaUIMgr wakes, so static callers such as UIUserDatasMgr test Current before
    /// using it.
    /// </summary>
    static SaUIMgr current;

    public static SaUIMgr Current
    {
        get { return current; }
    }

    public AudioClip buttonSound;
    public AudioClip closeSound;
    public AudioClip popSound;
    public AudioClip[] gameSound;

    public GameObject buyCoinsScenePanelP;
    public GameObject freeCoinsPanelP;
    public GameObject confirmPanelP;

    public event Action<RefreshUIType, int> refreshUI;

    AudioSource audioSource;

    /// <summary>
    /// The data of the level being played (GGlobeVarible.levelIndex).
    /// </summary>
    public LevelBaseData lBaseData
    {
        get { return GetStageData.GetLevelData(GGlobeVarible.Instance.levelIndex); }
    }

    void Awake()
    {
        current = this;
        audioSource = gameObject.GetComponent<AudioSource>();
        if (audioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayButtonSound()
    {
        PlaySound(buttonSound);
    }

    public void PlayCloseSound()
    {
        PlaySound(closeSound);
    }

    public void PlayPoPSound()
    {
        PlaySound(popSound);
    }

    public void PlaySound(AudioClip clip, GameObject source = null, float volume = 1f)
    {
        audioSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Changes the background music to clip, on source or on the manager's own audio source.
    /// </summary>
    public void AudioChange(AudioClip clip, AudioSource source)
    {
        AudioSource music = source != null ? source : audioSource;
        music.clip = clip;
        music.Play();
    }

    /// <summary>
    /// With no subscribers the event is skipped; listeners get the kind of value and its new
    /// number, such as Coins with the saved total.
    /// </summary>
    public void RefreshUI(RefreshUIType uiType, int value)
    {
        if (refreshUI != null)
            refreshUI(uiType, value);
    }

    public static void ShowVideoOnly(string token)
    {
        DDJni.ShowVideoOnly(token);
    }

    public bool IsMissionOn()
    {
        return SaGameConfig.IsMissionFreeCoin();
    }

    public bool IsVideoOn()
    {
        return SaGameConfig.IsVideoFreeCoin() && DDJni.IsVideoOnlyReady() && IsCooldownOver("keyCoinWatchTime");
    }

    public bool IsChestOn()
    {
        return SaGameConfig.IsChestFreeCoin() && IsCooldownOver("keyCoinChestTime");
    }

    /// <summary>
    /// An empty string means no time was saved, so the cooldown counts as over; otherwise
    /// SaS3.GetCdFullAdBox seconds must have passed since the saved time, e.g. saved at 12:00:00
    /// with the default 300, it is over from 12:05:00.
    /// </summary>
    bool IsCooldownOver(string key)
    {
        string last = PlayerPrefs.GetString(key);
        return last == string.Empty || DateTime.Now >= DateTime.Parse(last).AddSeconds(SaS3.GetCdFullAdBox());
    }

    public void SetCoinPanel()
    {
        SetBuyCoinsScenePanel();
    }

    public void SetBuyCoinsScenePanel()
    {
        OpenPanel(buyCoinsScenePanelP);
    }

    public void SetFreeCoinsPanel()
    {
        OpenPanel(freeCoinsPanelP);
    }

    public void SetConfirmPanel(int type, int subType, int coins, CloseCallFun onClose)
    {
        ConfirmPanel panel = OpenPanel(confirmPanelP).GetComponent<ConfirmPanel>();
        panel.type = type;
        panel.coinsText.text = coins.ToString();
        panel.closeCall = onClose;
    }

    /// <summary>
    /// Needs an active object named Canvas; worldPositionStays false keeps the prefab's own local
    /// layout under it.
    /// </summary>
    public GameObject OpenPanel(GameObject prefab)
    {
        GameObject panel = Instantiate(prefab);
        panel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        return panel;
    }
}
