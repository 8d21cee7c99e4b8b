/*
 * Scenario jobs for board pieces. Each job builds a level with Host, places special pieces and
 * tiles, switches the scene on with Host.Play, and makes swaps through MgrGame.Instance.TouchMove.
 * It then lets the engine run and prints the board, goal and score through Print. Boards are
 * Host.Board with some rows replaced by Host.Rows. Where a piece has to sit under a tile,
 * Host.Level is called with tiles false, the piece is added, and only then does Host.Tiles add the
 * tiles on top. The small helpers here are shared by the jobs, and Move is also used by the level
 * jobs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static partial class Jobs
{
    // A board on which swapping (9,2) up makes a run of 3 at (9,0)-(9,2); "4" adds (9,3).
    static readonly string[] RunBoard = Host.Rows("9:330123401");
    static readonly string[] RunOfFour = Host.Rows("9:330323401");

    static string Pos(GIElement element)
    {
        // A destroyed piece compares equal to null through Unity's overloaded ==, so a piece that
        // broke during a move prints as "gone" rather than as its stale row and column.
        return element == null ? "gone" : "(" + element.row + "," + element.column + ")";
    }

    /// <summary>
    /// The slashes are replaced in the object's name because Host.Make splits a path on '/' and
    /// would otherwise build nested objects. The unchanged path is the key under which Resources
    /// registers the prefab.
    /// </summary>
    static GameObject SpinePrefab(string path, params System.Type[] components)
    {
        GameObject prefab = Host.Prefab(path.Replace('/', '_'));
        prefab.AddComponent<SkeletonAnimation>();
        foreach (System.Type type in components)
            prefab.AddComponent(type);
        Resources.Register(path, prefab);
        return prefab;
    }

    /// <summary>
    /// Builds a meadow on the seat with the given life and three sprites, meadow0 to meadow2.
    /// </summary>
    static GMeadow Meadow(int row, int column, int life)
    {
        GMeadow meadow = Host.Piece<GMeadow>(row, column, "meadow");
        meadow.life = life;
        meadow.eleSprite = Host.Sprites("meadow", 3);
        return meadow;
    }

    /// <summary>
    /// Prints what TouchMove returned, then runs the engine for one second so the caller reads the
    /// board after the swap and whatever follows it has played out.
    /// </summary>
    static void Move(int row, int column, GSeatPass dir)
    {
        Print("move " + row + "," + column + " " + dir, MgrGame.Instance.TouchMove(row, column, dir));
        Engine.Run(1f);
    }

    // swap 3|4|none|bomb [chain]|bottle [blocked|empty]|zhenzi [blocked]
    static void Swap(List<string> a)
    {
        string kind = a[0];
        // "4" uses the board with a run of four, "none" the plain board with no run, and "bomb"
        // the run board. Every other kind also replaces row 5: "0123_0123" empties (5,4) for the
        // bottle or zhenzi, and with "empty", "0123__123" empties (5,5) as well.
        string[] rows = kind == "4" ? RunOfFour : kind == "none" ? Host.Board : kind == "bomb" ? RunBoard
            : Host.Rows("9:330123401", a.Contains("empty") ? "5:0123__123" : "5:0123_0123");
        // Tiles are left out here so the bottle, zhenzi or meadow placed below comes before the
        // tiles that Host.Tiles adds later.
        Host.Level(7, rows, false);
        GIElement piece = null;
        GMeadow meadow = null;
        if (kind == "bottle" || kind == "zhenzi")
        {
            // The cast gives the conditional expression a common type, because GDrinkBottle and
            // GZhenzi are different piece classes.
            piece = kind == "bottle" ? (GIElement)Host.Piece<GDrinkBottle>(5, 4, "bottle") : Host.Piece<GZhenzi>(5, 4, "zhenzi");
            // The seat to the right of the piece gets Up, Down and Right but not Left, the side
            // that faces (5,4).
            if (a.Contains("blocked"))
                Host.Seat(5, 5).propSeat.SeatPass = GSeatPass.Up | GSeatPass.Down | GSeatPass.Right;
        }
        if (a.Contains("chain"))
        {
            // The meadow sits under the tile at (7,2), with two lives, so a single break leaves it
            // with one.
            meadow = Meadow(7, 2, 2);
        }
        Host.Tiles(rows);
        Host.Play();
        if (a.Contains("chain"))
        {
            // A bomb in the run at (9,1), and one in its square at (8,1) whose square reaches row 7.
            MgrGame.Instance.elements[9][1][0].gElement.cBombIndex = 1;
            MgrGame.Instance.elements[8][1][0].gElement.cBombIndex = 1;
            // The three row 7 tiles are captured before the move. Those destroyed by the bombs
            // then compare equal to null, and tiles that fall in afterwards are not in this list.
            var row7 = new List<GIElement> { MgrGame.Instance.elements[7][0][0], MgrGame.Instance.elements[7][1][0], MgrGame.Instance.elements[7][2][0] };
            Move(9, 2, GSeatPass.Up);
            Print("broken on row 7", row7.FindAll(e => e == null).Count);
            Print("meadow life", meadow.life);
        }
        else if (kind == "bomb")
        {
            // Puts a bomb on the tile at (5,4) and captures the 3x3 block around (5,5), where that
            // tile lands after the swap to the right, so broken tiles can be counted as nulls
            // afterwards.
            MgrGame.Instance.elements[5][4][0].gElement.cBombIndex = 1;
            var around = new List<GIElement>();
            for (int r = 4; r <= 6; r++)
                for (int c = 4; c <= 6; c++)
                    around.Add(MgrGame.Instance.elements[r][c][0]);
            Move(5, 4, GSeatPass.Right);
            Print("broken around (5,5)", around.FindAll(e => e == null).Count);
        }
        else if (piece != null)
        {
            // Bottle and zhenzi cases: the piece at (5,4) is pushed right, and Pos reports where
            // it ended up or "gone".
            Move(5, 4, GSeatPass.Right);
            Print("piece", Pos(piece));
        }
        else
        {
            // The cases "3", "4" and "none" land here. touched is the colour 3 tile at (8,2),
            // which the up swap brings down to (9,2). above is the tile at the top of column 0,
            // which drops when the run below it breaks.
            GIElement above = MgrGame.Instance.elements[8][0][0], touched = MgrGame.Instance.elements[8][2][0];
            Move(9, 2, GSeatPass.Up);
            Print("tile from (8,0)", Pos(above));
            Print("swapped-in tile", Pos(touched));
            Print("bomb at (9,2)", MgrGame.Instance.elements[9][2][0].gElement.cBombIndex > 0);
        }
        Print("moves left", MrgGameTask.Instance.totleCount);
        Print("empty seats", CountEmpty());
    }

    /// <summary>
    /// Counts seats with an empty piece list across every row of MgrGame.Instance.elements, which
    /// is indexed [row][column]. After a move it shows how many seats the refill left unfilled.
    /// </summary>
    static int CountEmpty()
    {
        int empty = 0;
        foreach (List<GIElement>[] row in MgrGame.Instance.elements)
            foreach (List<GIElement> seat in row)
                if (seat.Count == 0) empty++;
        return empty;
    }

    // break honey|box0|box1|meadow|wood|ice|peanut|zhenzi|cutter [LIFE]: the piece beside the run
    // of 3 at (9,0)-(9,2) (the meadow under (9,1)), then its life, goal and score
    static void Break(List<string> a)
    {
        string kind = a[0];
        if (kind == "basket")
        {
            Basket();
            return;
        }
        // honey uses level 6, box1 level 8, and every other kind level 7.
        int level = kind == "honey" ? 6 : kind == "box1" ? 8 : 7;
        // Row 8 "1_3401234" empties (8,1) for the piece and keeps colour 3 at (8,2), so the swap
        // of (9,2) up still makes the run of three at (9,0)-(9,2) directly under the piece.
        string[] rows = Host.Rows("9:330123401", "8:1_3401234");
        Host.Level(level, rows, false);
        GIElement piece;
        switch (kind)
        {
            case "meadow":
                // The meadow goes on (9,1), inside the run itself, and lies under the tile that
                // Host.Tiles adds there afterwards.
                piece = Meadow(9, 1, 2);
                break;
            case "honey": piece = Host.Piece<GHoney>(8, 1, "honey"); break;
            case "zhenzi": piece = Host.Piece<GZhenzi>(8, 1, "zhenzi"); break;
            case "box0":
            case "box1":
                GColorBox box = Host.Piece<GColorBox>(8, 1, "box");
                box.cType = kind == "box0" ? 0 : 1;
                box.cIndex = 4;
                box.life = 1;
                piece = box;
                break;
            case "cutter":
                piece = Host.Piece<GGrassCutter>(8, 1, "cutter");
                // Besides the cutter with capacity 3, a one-life meadow is placed away from the
                // run at (8,6), and its fate is printed below.
                piece.gameObject.AddComponent<GTrGrassCutter>().capacity = 3;
                Meadow(8, 6, 1);
                break;
            default:
                GWoodIceSoil wis = Host.Piece<GWoodIceSoil>(8, 1, kind);
                // The default case takes wood, ice, peanut and any other name. wood gets type 0,
                // ice type 1, and everything else type 3.
                wis.type = kind == "wood" ? 0 : kind == "ice" ? 1 : 3;
                // A second argument sets the life explicitly and must parse as an int. Otherwise
                // peanut gets 4, wood 2 and the rest 1. For example, "break wood" gives life 2,
                // and "break ice 3" gives life 3.
                wis.life = a.Count > 1 ? int.Parse(a[1]) : kind == "peanut" ? 4 : kind == "wood" ? 2 : 1;
                wis.eleSprite = Host.Sprites(kind, 4);
                wis.gameObject.AddComponent<ElementMoveCtrl>();
                SpinePrefab("ElementSpine/GWoodIceSoil");
                piece = wis;
                break;
        }
        Host.Tiles(rows);
        Host.Play();
        Move(9, 2, GSeatPass.Up);
        Print("on (8,1)", Host.At(8, 1));
        Print("on (9,1)", Host.At(9, 1));
        // A destroyed piece compares equal to null, so this reports "destroyed"; otherwise it
        // shows whether the seat list still holds the piece.
        Print("piece", piece == null ? "destroyed" : "on board " + MgrGame.Instance.elements[piece.row][piece.column].Contains(piece));
        if (piece != null)
            Print("sprite shown", piece.GetComponent<SpriteRenderer>().enabled);
        // Only meadows and wood/ice pieces carry a life here, so each type prints its own.
        if (piece is GMeadow m) Print("life", m.life);
        if (piece is GWoodIceSoil w) Print("life", w.life);
        if (kind == "cutter")
        {
            Print("cutter progress", piece.GetComponent<GTrGrassCutter>().progress);
            Print("meadow on (8,6)", Host.At(8, 6).Contains("meadow"));
        }
        Print("honey gone flag", MgrGame.Instance.isHoneyDis);
        Print("goals", MrgGameTask.Instance.getTaskElementNumFlag[0] + "," + MrgGameTask.Instance.getTaskElementNumFlag[1]);
        Print("score", MrgGameTask.Instance.scoreProcess.score);
    }

    // break basket: a basket at (9,4) filled by runs beside it in three moves; its flowers break tiles
    static void Basket()
    {
        // Row 9 "3412_4201" empties (9,4) for the basket. The two swaps below make vertical runs
        // in columns 3 and 5, beside the basket: the 1 from (9,2) goes to (9,3) under the 1s at
        // (8,3) and (7,3), and the 2 from (9,6) goes to (9,5) under the 2s at (8,5) and (7,5).
        string[] rows = Host.Rows("5:012300123", "6:234034340", "7:401102012", "8:123102234", "9:3412_4201");
        Host.Level(7, rows);
        GFlower basket = Host.Piece<GFlower>(9, 4, "basket");
        basket.eleSprite = Host.Sprites("basket", 3);
        SpinePrefab("OtherElement/flowerBasket", typeof(FlowerBasketControl));
        SpinePrefab("BaseElementSpine/cFlower", typeof(CreateFlowerControl));
        Host.Play();
        Move(9, 2, GSeatPass.Right);
        // Besides the life, this checks that the basket's spine object exists and that its
        // FlowerBasketControl points back at this basket.
        Print("life", basket.life + ", spine " + (basket.fBObj != null && basket.fBObj.GetComponent<FlowerBasketControl>().element == basket));
        Move(9, 6, GSeatPass.Left);
        Print("life", basket.life);
        // On the starting board, the up swap puts 0 at (6,4) over the 0s at (7,4) and (8,4), a run
        // right above the basket. TouchMove is called directly, rather than through Move, so the
        // state can be read after 0.45 s instead of a full second.
        Print("move 6,4 Up", MgrGame.Instance.TouchMove(6, 4, GSeatPass.Up));
        Engine.Run(0.45f);
        Print("life", basket.life + ", flowers sent " + basket.createdFlower);
        Print("tiles the flowers broke", CountEmpty());
        Engine.Run(1f);
        Print("empty seats", CountEmpty());
        Print("moves left", MrgGameTask.Instance.totleCount);
    }

    // dwarf [LEVEL]: a dwarf under a meadow under the tile at (9,1); the run of 3 breaks both (level 4
    // has a dwarf goal, level 7 none)
    static void Dwarf(List<string> a)
    {
        string[] rows = RunBoard;
        // The level defaults to 4 when no argument is given.
        Host.Level(a.Count > 0 ? int.Parse(a[0]) : 4, rows, false);
        GDwarf dwarf = Host.Piece<GDwarf>(9, 1, "dwarf");
        // The dwarf's dwarfFrom list holds only the transform of its own seat.
        dwarf.dwarfFrom = new[] { Host.Seat(9, 1).transform };
        // The placement order leaves the dwarf at the bottom, the one-life meadow over it, and the
        // tile that Host.Tiles adds on top.
        Meadow(9, 1, 1);
        Host.Tiles(rows);
        Host.Play();
        Print("dwarfs", MgrGame.Instance.dwarfList.Count);
        // The engine is sampled at 0.2 s, then 0.8 s, then 2.8 s after the move, to catch the goal
        // count, then icons in flight, then after they land.
        MgrGame.Instance.TouchMove(9, 2, GSeatPass.Up);
        Engine.Run(0.2f);
        Print("dwarfs after the move", MgrGame.Instance.dwarfList.Count);
        Print("goal counted", MrgGameTask.Instance.getTaskElementNumFlag[0]);
        Print("dwarf animation", dwarf.animatorCtrl.animationName);
        Engine.Run(0.6f);
        Print("icons flying", MrgGameTask.Instance.uiObjMoveList.Count);
        Engine.Run(2f);
        Print("icons flying", MrgGameTask.Instance.uiObjMoveList.Count);
        Print("goal shown", MrgGameTask.Instance.taskText1.GetComponent<UnityEngine.UI.Text>().text);
        Print("dwarf", dwarf == null ? "gone" : "there");
        Spine.TrackEntry tooth = MgrGame.Instance.mouthSpine.toothAnim.state.GetCurrent(0);
        // GetCurrent(0) is null when track 0 of the tooth animation has no entry, which this
        // reports as "no tooth goal".
        Print("tooth grown to", tooth == null ? "no tooth goal" : "" + tooth.TrackTime);
    }

    // butterfly: butterflies at (5,6) and (7,7), a new one at (6,8); two moves that vanish in other columns
    static void Butterfly(List<string> a)
    {
        // Rows 5, 7 and 6 get '_' at (5,6), (7,7) and (6,8) for the butterflies. In row 9,
        // "330112441", swapping (9,5) up brings the 1 from (8,5) next to the 1s at (9,3) and
        // (9,4).
        Host.Level(7, Host.Rows("9:330112441", "5:012340_23", "7:4012340_2", "6:23401234_"));
        var flies = new List<GButterfly>();
        foreach (int[] at in new[] { new[] { 5, 6 }, new[] { 7, 7 }, new[] { 6, 8 } })
        {
            // Each butterfly is a plain GIElement piece with GButterfly added. Only the one in
            // column 8, at (6,8), is marked new.
            GButterfly fly = Host.Piece<GIElement>(at[0], at[1], "butterfly").gameObject.AddComponent<GButterfly>();
            fly.isNewFly = at[1] == 8;
            flies.Add(fly);
        }
        Host.Play();
        Move(9, 2, GSeatPass.Up);
        Print("butterflies", string.Join(" ", flies.ConvertAll(f => Pos(f.GetComponent<GIElement>()))));
        Print("new", string.Join(" ", flies.ConvertAll(f => f.isNewFly)));
        Move(9, 5, GSeatPass.Up);
        Print("butterflies", string.Join(" ", flies.ConvertAll(f => Pos(f.GetComponent<GIElement>()))));
    }

    // walls: a wall on (5,4) whose seat is open at the top and left; the rainbow effect's order
    static void Walls(List<string> a)
    {
        Host.Level(7, Host.Board);
        GSeat seat = Host.Seat(5, 4);
        // Opens the top and left of the seat under the wall before Play, so the wall sees these
        // flags when it is switched on.
        seat.propSeat.top = true;
        seat.propSeat.left = true;
        GWall wall = Host.Piece<GWall>(5, 4, "wall");
        string[] sides = { "top", "bottom", "left", "right" };
        // Four child objects, in the order top, bottom, left, right, are the wall's side pieces.
        wall.wallObj = new GameObject[4];
        for (int i = 0; i < 4; i++)
            wall.wallObj[i] = Host.Make(sides[i], wall.gameObject, typeof(SpriteRenderer));
        // The "effects" root is not passed through Later, so it and the rainbow effect are active,
        // and their components wake, as soon as they are made.
        GameObject effect = Host.Make("rainbow", Host.Make("effects", null), typeof(SpriteRenderer), typeof(SetBombRainbowEffectOrder));
        Host.Play();
        Engine.Step(0.02f);
        // Lists the sides that are still found as children of the wall. Trim removes only the
        // outer commas, so with top and left remaining, "top,,left," prints as "top,,left".
        Print("walls", string.Join(",", System.Array.ConvertAll(sides, s => wall.transform.Find(s) == null ? "" : s)).Trim(','));
        Print("on (5,4)", Host.At(5, 4));
        Renderer renderer = effect.GetComponent<Renderer>();
        Print("rainbow", renderer.sortingLayerName + " " + renderer.sortingOrder);
    }
}
