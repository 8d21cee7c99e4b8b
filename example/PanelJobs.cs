/*
 * These jobs each call Host.Reset, seed PlayerPrefs and the DDJni ad flags, and open one reward or
 * shop panel. They then drive that panel's own handlers and record name: value lines through
 * Print. Engine.Step and Engine.Run pass game time between actions so that spawned panels appear
 * and timed work settles before anything is read. Shown, Saved and StarsShown are the shared
 * probes for hierarchy paths, the coin and heart totals, and the star count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Jobs
{
    static void Saved()
    {
        // Coins come straight from PlayerPrefs, while hearts go through SaGameData.ShareInstance.
        Print("coins", PlayerPrefs.GetInt("keyCoins"));
        Print("hearts", SaGameData.ShareInstance.Hearts);
    }

    static bool Shown(string path)
    {
        // Host.Find takes a full hierarchy path, so spawned panels must be named with their
        // "(Clone)" suffix.
        return Host.Find(path) != null;
    }

    /// <summary>The star images of the win panel's layout that carry a StarMoveAnimation.</summary>
    static int StarsShown(string layout)
    {
        // Each of StarImage1 to StarImage3 adds one when it carries a StarMoveAnimation; two
        // animated stars give 2.
        int shown = 0;
        for (int i = 1; i <= 3; i++)
            shown += Host.Find(layout + "StartsBgPanel/StarImage" + i).GetComponent<StarMoveAnimation>() != null ? 1 : 0;
        return shown;
    }

    // win STARS [replay] [last] [video|inter|adsoff] [bonus] [twice] [next|close|done]
    static void Win(List<string> a)
    {
        Host.Reset();
        // The first argument must be the star count, because int.Parse throws on any other word.
        int stars = int.Parse(a[0]);
        PlayerPrefs.SetInt("keyCoins", 100);
        PlayerPrefs.SetInt("keyHearts", 18);
        // "last" starts at level 40 and anything else at level 1, and the same choice is repeated
        // when the first-play flag is read back.
        PlayerPrefs.SetInt("keyLevel", a.Contains("last") ? 40 : 1);
        // With replay, the current level's first-play flag is set to 0 before the panel opens.
        if (a.Contains("replay"))
            UIUserDatasMgr.setIsFirstPlayLevel(1, UIUserDatasMgr.GetInstance().Level, 0);
        // adsoff also marks a video as ready, so it differs from video only by the cfgVideoWinCoin
        // switch set later.
        DDJni.videoReady = a.Contains("video") || a.Contains("adsoff");
        DDJni.interstitialReady = a.Contains("inter");
        GameLogicPanel panel = Host.OpenWin(stars);
        string root = "Canvas/LevelCompleteCountPanel(Clone)/";
        // Star and button paths hang off this prefix. For the ad layout, the first star is
        // ".../BgPanel/StartsBgPanel/StarImage1".
        string layout = Shown(root + "BgPanel") ? root + "BgPanel/" : root + "VideoDismissPanel/bgImage/";
        Print("layout", Shown(root + "BgPanel") ? "ad" : "plain");
        Saved();
        Print("keyLevel", PlayerPrefs.GetInt("keyLevel"));
        Print("first play", UIUserDatasMgr.getIsFirstPlayLevel(1, a.Contains("last") ? 40 : 1));
        Print("max stage", PlayerPrefs.GetInt("keyMaxStage", 1));
        // Three seconds of game time pass before stars and buttons are read.
        Engine.Run(3f);
        Print("stars shown", StarsShown(layout));
        Print("next", Shown(layout + "BottomPanel/NextButton"));
        Print("done", Shown(layout + "BottomPanel/DoneButton"));
        if (a.Contains("adsoff"))
            PlayerPrefs.SetInt("cfgVideoWinCoin", 0);
        if (a.Contains("bonus"))
        {
            panel.onWatchVideo();
            // This is read before any time passes; the later coin line shows the total after the
            // confirm panel closes.
            Print("bonus coins", PlayerPrefs.GetInt("keyCoins"));
            Engine.Run(1f);
            Print("confirm panel", Shown("Canvas/ConfirmPanel(Clone)"));
            Print("box shown", Shown(root + "BgPanel/MiddlePanel/box2"));
            if (Shown("Canvas/ConfirmPanel(Clone)"))
            {
                // Closing goes through the panel's OnClose, so its closeCall runs, and one step
                // lets the destroy take effect.
                Host.Find("Canvas/ConfirmPanel(Clone)").GetComponent<ConfirmPanel>().OnClose();
                Engine.Step(0.02f);
                Print("box restored", Shown(root + "BgPanel/MiddlePanel/box2"));
            }
            Print("coins after bonus", PlayerPrefs.GetInt("keyCoins"));
        }
        if (a.Contains("twice"))
        {
            // The second tap checks whether coins rise again after the first.
            panel.onWatchVideo();
            Engine.Run(1f);
            Print("coins after second tap", PlayerPrefs.GetInt("keyCoins"));
        }
        // Several exit buttons may be given; they run in the order next, close, done.
        if (a.Contains("next")) panel.NextPanel();
        if (a.Contains("close")) panel.ClosePanel();
        if (a.Contains("done")) panel.DonePanel();
        Engine.Step(0.02f);
        // An empty prefix prints plain "scene" and "panel type" lines.
        Scene("");
    }

    // coinshop: the labels, two buys, the free-coins button, a coin flight and closing
    static void CoinShop(List<string> a)
    {
        Host.Reset();
        PlayerPrefs.SetInt("keyCoins", 100);
        SaUIMgr.Current.SetBuyCoinsScenePanel();
        // One step lets the shop instantiate before Host.Find looks for it.
        Engine.Step(0.02f);
        BuyCoinScenePanel shop = Host.Find("Canvas/BuyCoinScenePanel(Clone)").GetComponent<BuyCoinScenePanel>();
        Print("labels", shop.button0CoinsText.text + " " + shop.button0NeedMonyText.text + ", " + shop.button3CoinsText.text + " " + shop.button3NeedMonyText.text);
        // The first buy runs before iapSupported is set and the second after, so the store call
        // list shows both cases.
        shop.OnBuy0();
        DDJni.iapSupported = true;
        shop.OnBuy1();
        Print("store", string.Join("; ", DDJni.calls));
        Print("coins after buys", PlayerPrefs.GetInt("keyCoins"));
        Print("free coins button", shop.freeCoinsButton.activeSelf);
        // A chest time of now is stored, and 1.1 seconds pass before the button is read again.
        PlayerPrefs.SetString("keyCoinChestTime", DateTime.Now.ToString());
        Engine.Run(1.1f);
        Print("free coins button in cooldown", shop.freeCoinsButton.activeSelf);
        shop.OnFreeCoinsCall();
        Print("free coins panel", Shown("Canvas/FreeCoinsPanel(Clone)"));
        shop.starAnimationFly(2);
        Engine.Run(1f);
        Print("coins after flight", PlayerPrefs.GetInt("keyCoins"));
        // closeCall is replaced so that the output shows whether OnClose invokes it.
        shop.closeCall = () => Print("close call", true);
        shop.OnClose();
        Engine.Step(0.02f);
        Print("shop open", Shown("Canvas/BuyCoinScenePanel(Clone)"));
    }

    // energy HEARTS [coins|poor|video|inter]
    static void Energy(List<string> a)
    {
        Host.Reset();
        PlayerPrefs.SetInt("keyHearts", int.Parse(a[0]));
        // "poor" seeds 50 coins instead of 100 and takes the same coin-buy path as "coins".
        PlayerPrefs.SetInt("keyCoins", a.Contains("poor") ? 50 : 100);
        DDJni.videoReady = a.Contains("video");
        DDJni.interstitialReady = a.Contains("inter");
        BuyEnergyPanel energy = Host.OpenEnergy();
        Engine.Step(0.02f);
        Print("energy", energy.currentenergyText.text);
        Print("cost", energy.needCoinText.text);
        Print("countdown", energy.currentTimeText.text);
        Print("full tip", energy.fullEnergyTip.activeSelf);
        Print("buttons", Shown("Canvas/BuyEnergyPanel(Clone)/BuyItemBg/buttonLayoutPanel"));
        Print("watch button", energy.watchButton.activeInHierarchy);
        if (a.Contains("coins") || a.Contains("poor"))
            energy.onFullEnergyWithCoins();
        if (a.Contains("video") || a.Contains("inter"))
            energy.OnWatchVideo();
        // 1.5 seconds let a reward confirm panel appear. If one does, it is closed and one more
        // second runs before the totals print.
        Engine.Run(1.5f);
        Print("confirm panel", Shown("Canvas/ConfirmPanel(Clone)"));
        if (Shown("Canvas/ConfirmPanel(Clone)"))
        {
            Host.Find("Canvas/ConfirmPanel(Clone)").GetComponent<ConfirmPanel>().OnClose();
            Engine.Run(1f);
        }
        Saved();
        Print("energy open", Shown("Canvas/BuyEnergyPanel(Clone)"));
        Print("coin shop", Shown("Canvas/BuyCoinScenePanel(Clone)"));
    }

    // buyitem COINS: a potion at 30 coins
    static void BuyItem(List<string> a)
    {
        Host.Reset();
        PlayerPrefs.SetInt("keyCoins", int.Parse(a[0]));
        // The potion costs 30, so the coin argument decides whether the buy can be paid.
        BuyItemPanel item = Host.OpenBuyItem(30, "Potion2");
        Engine.Step(0.02f);
        item.SureBuy();
        Engine.Step(0.02f);
        Print("Potion2", UIUserDatasMgr.GetPotionCountByName("Potion2"));
        Print("coins", PlayerPrefs.GetInt("keyCoins"));
        Print("item panel", Shown("Canvas/BuyItemPanel(Clone)"));
        Print("coin panel", Shown("Canvas/BuyCoinScenePanel(Clone)"));
    }

    // chest OPENED: the chest after OPENED earlier openings
    static void Chest(List<string> a)
    {
        Host.Reset();
        PlayerPrefs.SetInt("keyOpenBoxGetToolTimes", int.Parse(a[0]));
        BoxOpenFinish box = Host.OpenTaskPanel();
        GameTaskPanel panel = Host.Find("Canvas/GameTaskPanel(Clone)").GetComponent<GameTaskPanel>();
        // The box's finish callback is invoked directly, and the opening flag is printed before
        // and after three seconds.
        box.openfinishCall();
        Print("opening", panel.bBoxOpening);
        Engine.Run(3f);
        // Each line pairs the stored count with the slot label, for example "2 shown 2".
        for (int id = 1; id <= 3; id++)
            Print("Potion" + id, UIUserDatasMgr.GetPotionCountByName("Potion" + id) + " shown " + panel.transform.Find("Bg/ItemBack/slot" + id + "/Count").GetComponent<UnityEngine.UI.Text>().text);
        Print("openings", PlayerPrefs.GetInt("keyOpenBoxGetToolTimes"));
        Print("opening", panel.bBoxOpening);
    }
}
