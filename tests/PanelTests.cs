/*
 * xUnit tests that drive the reward, shop, energy, item and chest panels through Jobs.Run and
 * check the named values it returns as strings. Jobs.Run takes a scenario name and step words. One
 * test drives heart recovery directly. The expected numbers encode the payout, price and timer
 * rules, so a rule change means updating these strings.
 */
using System;
using UnityEngine;
using Xunit;

public class PanelTests
{
    [Fact]
    public void FirstClearPaysStarsAndHeartsAndSavesTheNextLevel()
    {
        // Three stars on a first clear give 140 coins and 23 hearts and save 2 as keyLevel. The
        // last assert shows that zero stars still unlock next.
        var lines = Jobs.Run("win", "3", "next");
        Assert.Equal("140", lines.Get("coins"));
        Assert.Equal("23", lines.Get("hearts"));
        Assert.Equal("2", lines.Get("keyLevel"));
        Assert.Equal("0", lines.Get("first play"));
        Assert.Equal("true", lines.Get("next"));
        Assert.Equal("LevelPanel", lines.Get("scene"));
        Assert.Equal("1", lines.Get("panel type"));
        Assert.Equal("true", Jobs.Run("win", "0").Get("next"));
    }

    [Fact]
    public void ReplayPaysTenCoinsOnly()
    {
        // A two-star replay yields 110 coins, compared with 140 for a three-star first clear. The
        // stars are still shown.
        var lines = Jobs.Run("win", "2", "replay", "close");
        Assert.Equal("2", lines.Get("stars shown"));
        Assert.Equal("110", lines.Get("coins"));
        Assert.Equal("18", lines.Get("hearts"));
        Assert.Equal("true", lines.Get("next"));
        Assert.Equal("0", lines.Get("panel type"));
    }

    [Fact]
    public void StageEndShowsDoneAndOpensTheNextStage()
    {
        // Clearing a stage's last level raises max stage to 2, shows done instead of next, and
        // goes to the stage select scene.
        var lines = Jobs.Run("win", "2", "last", "done");
        Assert.Equal("160", lines.Get("coins"));
        Assert.Equal("2", lines.Get("max stage"));
        Assert.Equal("true", lines.Get("done"));
        Assert.Equal("false", lines.Get("next"));
        Assert.Equal("SelectStageScene", lines.Get("scene"));
    }

    [Fact]
    public void VideoBonusPaysFiftyOnceOnly()
    {
        // The video bonus adds 50 to the 140 of a three-star clear, giving 190. A second tap must
        // leave 190.
        var lines = Jobs.Run("win", "3", "video", "bonus", "twice");
        Assert.Equal("ad", lines.Get("layout"));
        Assert.Equal("190", lines.Get("coins after bonus"));
        Assert.Equal("190", lines.Get("coins after second tap"));
        Assert.Equal("plain", Jobs.Run("win", "3").Get("layout"));
    }

    [Fact]
    public void InterstitialBonusGoesThroughTheConfirmPanel()
    {
        // Interstitial mode opens the confirm panel and hides the box until the bonus is paid.
        var lines = Jobs.Run("win", "1", "inter", "bonus");
        Assert.Equal("true", lines.Get("confirm panel"));
        Assert.Equal("false", lines.Get("box shown"));
        Assert.Equal("true", lines.Get("box restored"));
        Assert.Equal("170", lines.Get("coins after bonus"));
    }

    [Fact]
    public void BonusWithAdsSwitchedOffPaysAtOnce()
    {
        // With ads off, the same one-star bonus pays 170 at once with no confirm panel.
        var lines = Jobs.Run("win", "1", "adsoff", "bonus");
        Assert.Equal("170", lines.Get("bonus coins"));
        Assert.Equal("false", lines.Get("confirm panel"));
    }

    [Fact]
    public void CoinShopBuysStayUnpaidAndTheFreeButtonFollowsCooldowns()
    {
        // Buys stay unpaid, so coins remain 100. The free coins button is hidden during cooldown.
        var lines = Jobs.Run("coinshop");
        Assert.Equal("100 0.99$, 2500 19.99$", lines.Get("labels"));
        Assert.Equal("alert Sorry: This device is not supported!; purchase coins_550 unpaid", lines.Get("store"));
        Assert.Equal("100", lines.Get("coins after buys"));
        Assert.Equal("false", lines.Get("free coins button"));
        Assert.Equal("true", lines.Get("free coins button in cooldown"));
        Assert.Equal("true", lines.Get("free coins panel"));
        Assert.Equal("1300", lines.Get("coins after flight"));
        Assert.Equal("true", lines.Get("close call"));
        Assert.Equal("false", lines.Get("shop open"));
    }

    [Fact]
    public void EnergyRefillByCoins()
    {
        // 18 of 25 hearts leaves 7 missing. The cost of 70 is 7 × 10 coins and the countdown of
        // 35:00 is 7 × five minutes. Paying leaves 30 coins and 25 hearts.
        var lines = Jobs.Run("energy", "18", "coins");
        Assert.Equal("18/25", lines.Get("energy"));
        Assert.Equal("70", lines.Get("cost"));
        Assert.Equal("35:00", lines.Get("countdown"));
        Assert.Equal("30", lines.Get("coins"));
        Assert.Equal("25", lines.Get("hearts"));
        Assert.Equal("false", lines.Get("energy open"));
    }

    [Fact]
    public void EnergyWithTooFewCoinsOpensTheCoinShop()
    {
        // 50 coins can't cover 70, so nothing changes and the coin shop opens.
        var lines = Jobs.Run("energy", "18", "poor");
        Assert.Equal("50", lines.Get("coins"));
        Assert.Equal("18", lines.Get("hearts"));
        Assert.Equal("true", lines.Get("coin shop"));
    }

    [Fact]
    public void EnergyByVideoOrByInterstitialAndConfirm()
    {
        Assert.Equal("25", Jobs.Run("energy", "20", "video").Get("hearts"));
        // The interstitial refill needs the confirm panel; the video refill doesn't.
        var lines = Jobs.Run("energy", "20", "inter");
        Assert.Equal("true", lines.Get("confirm panel"));
        Assert.Equal("25", lines.Get("hearts"));
    }

    [Fact]
    public void FullEnergyShowsTheTipAndHidesTheButtons()
    {
        var lines = Jobs.Run("energy", "25");
        Assert.Equal("true", lines.Get("full tip"));
        Assert.Equal("false", lines.Get("buttons"));
        Assert.Equal("false", lines.Get("watch button"));
    }

    [Fact]
    public void BuyItemWithAndWithoutEnoughCoins()
    {
        // Potion2 costs 30: 100 coins become 70. With only 10 coins the coin panel opens instead.
        var rich = Jobs.Run("buyitem", "100");
        Assert.Equal("1", rich.Get("Potion2"));
        Assert.Equal("70", rich.Get("coins"));
        Assert.Equal("false", rich.Get("item panel"));
        var poor = Jobs.Run("buyitem", "10");
        Assert.Equal("0", poor.Get("Potion2"));
        Assert.Equal("true", poor.Get("coin panel"));
    }

    [Fact]
    public void ChestGivesPotionOneThenTwoAndCountsOpenings()
    {
        var first = Jobs.Run("chest", "1");
        Assert.Equal("1 shown 1", first.Get("Potion1"));
        Assert.Equal("2", first.Get("openings"));
        Assert.Equal("false", first.Get("opening"));
        Assert.Equal("1 shown 1", Jobs.Run("chest", "2").Get("Potion2"));
    }

    [Fact]
    public void HeartsComeBackOneEveryFiveMinutes()
    {
        Host.Reset();
        UIUserDatasMgr.SetHeart(20, false);
        // Backdating by 11 minutes restores two hearts (20 to 22), leaving one minute into the
        // next, so about 240 seconds remain. The range absorbs test run time.
        PlayerPrefs.SetString("keyHeartTime", DateTime.Now.AddMinutes(-11).ToString("o"));
        int left = SaRecovery.Current.GetCountDown();
        Assert.Equal(22, SaGameData.ShareInstance.Hearts);
        Assert.InRange(left, 238, 240);
        // 40 is clamped to 25, and a full count stops the countdown at 0.
        UIUserDatasMgr.SetHeart(40, false);
        Assert.Equal(25, SaGameData.ShareInstance.Hearts);
        Assert.Equal(0, SaRecovery.Current.GetCountDown());
    }
}
