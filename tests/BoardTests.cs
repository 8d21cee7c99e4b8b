/*
 * Checks board rules such as runs, bombs, swaps that break nothing, obstacle lives, collectors and
 * creatures. Most tests call Jobs.Run with a scenario name and options, then read labelled result
 * lines with Get, or by position, and compare their text. One test instead builds a level with
 * Host, swipes through MgrGame.TouchMove and advances Engine.Run before it checks the board and
 * the score.
 */
using UnityEngine;
using Xunit;

public class BoardTests
{
    [Fact]
    public void RunOfThreeVanishesAndTheColumnDropsAndRefills()
    {
        // The tile from (8,0) is expected one row lower at (9,0), so falling raises the first
        // coordinate, and a counted move takes 18 to 17.
        var lines = Jobs.Run("swap", "3");
        Assert.Equal("(9,0)", lines.Get("tile from (8,0)"));
        Assert.Equal("gone", lines.Get("swapped-in tile"));
        Assert.Equal("17", lines.Get("moves left"));
        Assert.Equal("0", lines.Get("empty seats"));
    }

    [Fact]
    public void RunOfFourKeepsTheSwappedInTileAsABombThatBlastsItsSquare()
    {
        // A run of four keeps the swapped-in tile at (9,2) as a bomb, and the bomb job expects 9
        // pieces, a three-by-three square, broken around (5,5).
        var four = Jobs.Run("swap", "4");
        Assert.Equal("(9,2)", four.Get("swapped-in tile"));
        Assert.Equal("true", four.Get("bomb at (9,2)"));
        Assert.Equal("9", Jobs.Run("swap", "bomb").Get("broken around (5,5)"));
    }

    [Fact]
    public void BombsBrokenByARunOrABlastBlastEveryPieceOfTheirSquare()
    {
        // A bomb broken by a blast blasts in turn, which shows up as 3 pieces broken on row 7 and
        // a meadow left at life 1.
        var chain = Jobs.Run("swap", "bomb", "chain");
        Assert.Equal("3", chain.Get("broken on row 7"));
        Assert.Equal("1", chain.Get("meadow life"));
    }

    [Fact]
    public void ASwapThatBreaksNothingGoesBackUncountedButABottleMoveStands()
    {
        // With no match the tile returns to (8,2) and the count stays at 18, and a zhenzi swap is
        // likewise undone and uncounted, but the bottle keeps (5,5) and costs a move.
        var none = Jobs.Run("swap", "none");
        Assert.Equal("(8,2)", none.Get("swapped-in tile"));
        Assert.Equal("18", none.Get("moves left"));
        var zhenzi = Jobs.Run("swap", "zhenzi");
        Assert.Equal("(5,4)", zhenzi.Get("piece"));
        Assert.Equal("18", zhenzi.Get("moves left"));
        var bottle = Jobs.Run("swap", "bottle");
        Assert.Equal("(5,5)", bottle.Get("piece"));
        Assert.Equal("17", bottle.Get("moves left"));
    }

    [Fact]
    public void BottleMovesIntoASeatWithNothingMovableOnlyWhereSeatPassesAllow()
    {
        Assert.Equal("(5,5)", Jobs.Run("swap", "bottle", "empty").Get("piece"));
        // In the blocked layout the move call returns false, so the piece and the count of 18
        // stay, and a zhenzi is held the same way.
        var blocked = Jobs.Run("swap", "bottle", "blocked");
        Assert.Equal("false", blocked.Get("move 5,4 Right"));
        Assert.Equal("(5,4)", blocked.Get("piece"));
        Assert.Equal("18", blocked.Get("moves left"));
        Assert.Equal("(5,4)", Jobs.Run("swap", "zhenzi", "blocked").Get("piece"));
    }

    [Fact]
    public void VerticalRunsVanishToo()
    {
        Host.Level(7, Host.Rows("7:401204012", "9:340023401"));
        Host.Play();
        // The element is read before the swipe so that the assertion checks the piece that was
        // moved, not whatever refills its seat.
        GIElement moved = MgrGame.Instance.elements[9][3][0];
        MgrGame.Instance.TouchMove(9, 3, GSeatPass.Right);
        Engine.Run(0.2f);
        Assert.True(moved == null);
        Assert.Equal(30, MrgGameTask.Instance.scoreProcess.score);
    }

    [Fact]
    public void HoneyAndZhenziBreakInOneHitAndCountTheirGoals()
    {
        // Goals read as "first,second": honey counts toward the first goal and zhenzi toward the
        // second.
        var honey = Jobs.Run("break", "honey");
        Assert.Equal("destroyed", honey.Get("piece"));
        Assert.Equal("true", honey.Get("honey gone flag"));
        Assert.Equal("1,0", honey.Get("goals"));
        Assert.Equal("130", honey.Get("score"));
        var zhenzi = Jobs.Run("break", "zhenzi");
        Assert.Equal("0,1", zhenzi.Get("goals"));
        Assert.Equal("80", zhenzi.Get("score"));
    }

    [Fact]
    public void ColourBoxAtItsLastLifeLeavesATileOnlyForTypeZero()
    {
        // Type 0 leaves element4 on (9,1), while type 1 leaves tile7_1 and counts toward the first
        // goal.
        var box0 = Jobs.Run("break", "box0");
        Assert.Equal("destroyed", box0.Get("piece"));
        Assert.Equal("element4", box0.Get("on (9,1)"));
        var box1 = Jobs.Run("break", "box1");
        Assert.Equal("tile7_1", box1.Get("on (9,1)"));
        Assert.Equal("1,0", box1.Get("goals"));
    }

    [Fact]
    public void MeadowUnderAMatchedTileLosesALife()
    {
        var lines = Jobs.Run("break", "meadow");
        Assert.Equal("1", lines.Get("life"));
        Assert.Equal("tile7_1,meadow9_1", lines.Get("on (9,1)"));
    }

    [Fact]
    public void WoodLosesALifeAndHoldsThePiecesAboveIt()
    {
        // An empty (9,1) shows that the wood kept the pieces above it from falling.
        var lines = Jobs.Run("break", "wood");
        Assert.Equal("1", lines.Get("life"));
        Assert.Equal("", lines.Get("on (9,1)"));
    }

    [Fact]
    public void IceAndPeanutAtLifeZeroAreCountedAndRemoved()
    {
        var ice = Jobs.Run("break", "ice");
        Assert.Equal("destroyed", ice.Get("piece"));
        Assert.Equal("230", ice.Get("score"));
        Assert.Equal("1,0", Jobs.Run("break", "peanut", "1").Get("goals"));
    }

    [Fact]
    public void PeanutAtFourDropsToTwoAndFalls()
    {
        // One break takes the peanut from 4 to 2 lives.
        var lines = Jobs.Run("break", "peanut");
        Assert.Equal("2", lines.Get("life"));
        Assert.Equal("peanut8_1", lines.Get("on (9,1)"));
    }

    [Fact]
    public void FlowerBasketFilledByThreeHitsSendsFlowersThatBreakTiles()
    {
        var lines = Jobs.Run("break", "basket");
        // lines[1] is the second result line, read by position.
        Assert.Equal("1, spine True", lines[1].Value);
        Assert.Equal("3, flowers sent True", lines.Get("life"));
        Assert.Equal("5", lines.Get("tiles the flowers broke"));
        Assert.Equal("0", lines.Get("empty seats"));
    }

    [Fact]
    public void TilesFillTheGrassCutterWhichThenClearsItsRowsMeadows()
    {
        var lines = Jobs.Run("break", "cutter");
        Assert.Equal("false", lines.Get("meadow on (8,6)"));
        Assert.Equal("0", lines.Get("cutter progress"));
        Assert.Equal("100", lines.Get("score"));
    }

    [Fact]
    public void ExposedDwarfCountsItsGoalAndItsIconGrowsATooth()
    {
        var lines = Jobs.Run("dwarf");
        // The dwarf's goal is counted once and the goal shown reads 9 after no icon is left
        // flying, and option 7 removes the dwarf with no goal counted.
        Assert.Equal("0", lines.Get("dwarfs after the move"));
        Assert.Equal("1", lines.Get("goal counted"));
        Assert.Equal("0", lines.Get("icons flying"));
        Assert.Equal("9", lines.Get("goal shown"));
        Assert.Equal("gone", lines.Get("dwarf"));
        Assert.Equal("0.25", lines.Get("tooth grown to"));
        var noGoal = Jobs.Run("dwarf", "7");
        Assert.Equal("0", noGoal.Get("goal counted"));
        Assert.Equal("gone", noGoal.Get("dwarf"));
    }

    [Fact]
    public void SettledButterfliesRiseAfterAVanishAndNewOnesWaitATurn()
    {
        var lines = Jobs.Run("butterfly");
        // Each settled butterfly rises one row: (4,6) becomes (3,6), and (6,7) and (6,8) become
        // (5,7) and (5,8).
        Assert.Equal("(4,6) (6,7) (6,8)", lines[1].Value);
        Assert.Equal("(3,6) (5,7) (5,8)", lines.Get("butterflies"));
    }

    [Fact]
    public void WallSidesOpenOnTheSeatAreRemoved()
    {
        var lines = Jobs.Run("walls");
        // The middle entry is empty, so one of the three wall sides was removed.
        Assert.Equal("bottom,,right", lines.Get("walls"));
        Assert.Equal("element 100", lines.Get("rainbow"));
    }
}
