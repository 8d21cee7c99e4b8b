/*
 * Checks the level HUD, germs, filth, puddles, tooth growth and the win or loss outcome. Most
 * tests read labelled text lines from Jobs.Run. A few drive MgrGame and MrgGameTask directly and
 * advance Engine time themselves.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void MovesLevelCountsDownAndWarnsAtFive()
    {
        var lines = Jobs.Run("hud", "moves");
        Assert.Equal("20 white", lines.Get("counter"));
        // The trailing space after 7 stands for an empty second goal, which the next line expects
        // to be hidden.
        Assert.Equal("7 ", lines.Get("goals"));
        Assert.Equal("false", lines.Get("second goal shown"));
        Assert.Equal("19 white", lines.Get("after a move"));
        Assert.Equal("5 red, sound RED_STEP, shake 1.1", lines.Get("at 5"));
    }

    [Fact]
    public void TimeLevelCountsSecondsAndAsksOnceWhenTimeIsUp()
    {
        // The counter starts at 30 s: 29 after one second, and 10 after twenty seconds, which
        // turns it red.
        var lines = Jobs.Run("hud", "time");
        Assert.Equal("seconds", lines.Get("counter icon"));
        Assert.Equal("29 white", lines.Get("after 1 s"));
        Assert.Equal("10 red, sound RED_TIP", lines.Get("after 20 s"));
        Assert.Equal("True, game over True", lines.Get("time up"));
        Assert.Equal("1", lines.Get("game over panels"));
    }

    [Fact]
    public void BottleGoalBringsABossAndBothGoals()
    {
        var lines = Jobs.Run("hud", "boss");
        Assert.Equal("3 9", lines.Get("goals"));
        Assert.Equal("TaskIcon/task8 TaskIcon/task4", lines.Get("goal icons"));
        Assert.EndsWith("idle under taskbg", lines.Get("boss"));
    }

    [Fact]
    public void GermsOfTheGoalColourAreBombedPooledAndReplaced()
    {
        var lines = Jobs.Run("germs");
        // lines[0] is the first line: three germs, each with 1 life.
        Assert.Equal("3 [1, 1, 1]", lines[0].Value);
        Assert.Equal("false", lines.Get("overlap"));
        Assert.Equal("xijun_green", lines.Get("skin"));
        Assert.Equal("3", lines.Get("filth after 9 s"));
        Assert.Equal("3 [1 hit, 1 hit, 1 hit]", lines.Get("germs after the move"));
        Assert.Equal("3", lines.Get("puddles"));
        Assert.Equal("3 [1, 1, 1]", lines.Get("germs after the explosions"));
        Assert.Equal("true", lines.Get("first germ reused"));
        // These two values are checked against ranges rather than exact numbers.
        Assert.InRange(int.Parse(lines.Get("most filth")), 8, 10);
        Assert.InRange(int.Parse(lines.Get("frames a germ moved in the last 60 s").TrimEnd('%')), 20, 75);
    }

    [Fact]
    public void GermsStopComingOnceTheGoalHasEnough()
    {
        Host.Level(1, Host.Board);
        Host.Play();
        // Setting the first goal's count to 7 by hand makes the bombed germ go unreplaced, which
        // leaves 2 after one second.
        MrgGameTask.Instance.getTaskElementNumFlag[0] = 7;
        MgrGame.Instance.germListInGame[0].GermBombProcess();
        Engine.Run(1f);
        Assert.Equal(2, MgrGame.Instance.germListInGame.Count);
    }

    [Fact]
    public void FilthFadesOutOnlyWhileMoreThanSevenRemain()
    {
        var lines = Jobs.Run("filth");
        Assert.Equal("destroyed", lines.Get("stray"));
        Assert.Equal("true", lines.Get("faded in"));
        Assert.Equal("held", lines.Get("after 20 s with 1 left"));
        Assert.Equal("gone", lines.Get("after 20 s with 9"));
        Assert.Equal("7", lines.Get("filth left"));
        Assert.Equal("0 in list, 0 left", lines.Get("after ClearFilth"));
    }

    [Fact]
    public void PuddlesLandWhereAllCheckedNeighboursExistApartAndFade()
    {
        var lines = Jobs.Run("puddle");
        var seats = lines.FindAll(l => l.Key == "puddle").ConvertAll(l => l.Value);
        Assert.Equal(2, seats.Count);
        foreach (string seat in seats)
            Assert.Matches(@"^\(5,[2-6]\)$", seat);
        // Index 3 of a seat such as "(5,4)" is its column digit, so subtracting the two characters
        // gives the column gap, which must be at least 2.
        Assert.True(System.Math.Abs(seats[0][3] - seats[1][3]) >= 2);
        Assert.Equal("0", lines.Get("puddles left"));
    }

    [Fact]
    public void ToothGoalOfTenGrowsFourFourTwoThenShines()
    {
        var lines = Jobs.Run("teeth");
        // The tooth goal of 10 grows in steps of 4, 4 and 2, matching the shengzhang stages read
        // at growths 4, 8 and 10.
        Assert.Equal("ya3=0 ya1=0 ya4=1", lines.Get("hidden teeth"));
        Assert.Equal("shengzhang2 0.25", lines.Get("grow 1"));
        Assert.Equal("shengzhang3 0", lines.Get("grow 4"));
        Assert.Equal("shengzhang1 0", lines.Get("grow 8"));
        Assert.Equal("shengzhang1 0.5", lines.Get("grow 9"));
        Assert.Equal("daiji 0", lines.Get("grow 10"));
        Assert.Equal("faguang", lines.Get("shine"));
        Assert.Equal("daiji", lines.Get("after the shine"));
        Assert.Equal("shengzhang3 0.25", Jobs.Run("teeth", "quick").Get("grow 5"));
    }

    [Fact]
    public void LevelIsWonWithStarsFromTheScore()
    {
        var lines = Jobs.Run("level");
        // Winning with 2 moves left expects 2 stars and 130 coins.
        Assert.Equal("2 red", lines.Get("moves left"));
        Assert.Equal("0", lines.Get("goal left"));
        Assert.Equal("Win", lines.Get("state"));
        Assert.Equal("true", lines.Get("win panel"));
        Assert.Equal("2", lines.Get("stars"));
        Assert.Equal("130", lines.Get("coins"));
    }

    [Fact]
    public void LevelIsLostWhenTheMovesRunOut()
    {
        var lines = Jobs.Run("level", "lose");
        Assert.Equal("0 red", lines.Get("moves left"));
        Assert.Equal("Lose", lines.Get("state"));
        Assert.Equal("true", lines.Get("game over panel"));
        Assert.Equal("false", lines.Get("win panel"));
    }
}
