/*
 * Checks the game-over panel through the gameover job and, in one case, by instantiating its
 * prefab directly. The assembly attribute turns off xUnit's parallel runs, so tests that share
 * static engine state run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameOverTests
{
    [Fact]
    public void CloseAndRetryLoadTheLevelPanelWithTheirType()
    {
        var lines = Jobs.Run("gameover");
        Assert.Equal("true", lines.Get("plain layout"));
        Assert.Equal("LevelPanel", lines.Get("close scene"));
        Assert.Equal("0", lines.Get("close panel type"));
        Assert.Equal("2", lines.Get("try again panel type"));
        Assert.Equal("false", lines.Get("try again panel open"));
    }

    [Fact]
    public void NativeLayoutNeedsConfigAndAnAd()
    {
        Assert.Equal("true", Jobs.Run("gameover", "native").Get("native layout"));
        UnityEngine.PlayerPrefs.SetInt("cfgNativeOver", 0);
        var panel = UnityEngine.Object.Instantiate(Host.GameOverPrefab());
        // The ad is marked ready only after the panel exists, and one 0.02 s step lets the panel
        // react before middlePanel is checked.
        SaNativeDlg.nativeAdReady = true;
        UnityEngine.Engine.Step(0.02f);
        Assert.True(panel.transform.Find("middlePanel").gameObject.activeSelf);
    }
}
