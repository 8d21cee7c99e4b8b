/*
 * Scenario jobs for the task HUD, germs with their filth and puddles, the mouth's teeth, and one
 * small level won or lost. Each job builds a level with Host.Level, tiles included, and calls
 * Host.Play. It then drives time with Engine.Run or Engine.Step and prints MgrGame.Instance and
 * MrgGameTask.Instance state. Counter, Germs and Overlap turn that state into short strings or
 * flags for the printouts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Jobs
{
    static string Counter()
    {
        Text text = MrgGameTask.Instance.timeText.GetComponent<Text>();
        // Any colour other than exactly Color.red prints as "white".
        return text.text + (text.color == Color.red ? " red" : " white");
    }

    // hud moves|time|boss
    static void Hud(List<string> a)
    {
        // moves uses level 1, time uses level 3, and any other argument, boss included, uses level
        // 5.
        Host.Level(a[0] == "moves" ? 1 : a[0] == "time" ? 3 : 5, Host.Board);
        Host.Play();
        MrgGameTask task = MrgGameTask.Instance;
        Print("counter", Counter());
        Print("counter icon", task.countImage.sprite.name);
        Print("goals", task.taskText1.GetComponent<Text>().text + " " + task.taskText2.GetComponent<Text>().text);
        Print("goal icons", task.taskImage1.sprite.name + " " + (task.taskImage2.sprite == null ? "none" : task.taskImage2.sprite.name));
        // The second goal counts as shown while its text's anchored x is under 1000.
        Print("second goal shown", task.taskText2.GetComponent<RectTransform>().anchoredPosition.x < 1000);
        if (a[0] == "moves")
        {
            task.CountUpdate();
            Print("after a move", Counter());
            // Calls CountUpdate until the count is 5 or less. If it already starts there, nothing
            // more is counted.
            while (task.totleCount > 5)
                task.CountUpdate();
            Engine.Step(0.05f);
            // [^1] picks the last recorded sound, and the shake is read from the x scale of
            // timeBg.
            Print("at 5", Counter() + ", sound " + Host.Sounds().Split(',')[^1] + ", shake " + task.timeBg.transform.localScale.x);
        }
        if (a[0] == "time")
        {
            // The readings fall at 1.01 s, 20.51 s (1.01 + 19.5) and 32.51 s (20.51 + 12) after
            // Play.
            Engine.Run(1.01f);
            Print("after 1 s", Counter());
            Engine.Run(19.5f);
            Print("after 20 s", Counter() + ", sound " + Host.Sounds().Split(',')[^1]);
            Engine.Run(12f);
            Print("time up", MgrGame.Instance.isCounterOver + ", game over " + (Host.Find("Canvas/GameOverPanel(Clone)") != null));
            Print("game over panels", Object.FindCount<GameOverScene>());
        }
        if (a[0] == "boss")
            Print("boss", task.BossObj.name + " " + task.BossObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation.Name + " under " + task.BossObj.transform.parent.name);
    }

    static string Germs()
    {
        // Lists the germ count and then each skinIndex, with "hit" after germs that were hit. For
        // example, "2 [0, 1 hit]".
        var skins = new List<string>();
        foreach (GermSpineControl germ in MgrGame.Instance.germListInGame)
            skins.Add(germ.skinIndex + (germ.isHit ? " hit" : ""));
        return skins.Count + " [" + string.Join(", ", skins) + "]";
    }

    static bool Overlap()
    {
        List<GermSpineControl> germs = MgrGame.Instance.germListInGame;
        // Checks each pair once. Two germs overlap when their local positions are under 0.4 apart
        // on both x and y.
        for (int i = 0; i < germs.Count; i++)
            for (int j = i + 1; j < germs.Count; j++)
            {
                Vector3 d = germs[i].transform.localPosition - germs[j].transform.localPosition;
                if (Mathf.Abs(d.x) < 0.4f && Mathf.Abs(d.y) < 0.4f) return true;
            }
        return false;
    }

    // germs: a goal of 7 tiles of colour 1 (task 2); a run of three of them
    static void GermsJob(List<string> a)
    {
        // Swapping (9,2) up brings the 1 from (8,2) beside the 1s at (9,0) and (9,1), a run of
        // three of colour 1.
        Host.Level(1, Host.Rows("8:121401234", "9:110123401"));
        Host.Play();
        Print("germs", Germs());
        Print("overlap", Overlap());
        Print("skin", MgrGame.Instance.germListInGame[0].germAnim.initialSkinName);
        Engine.Run(9.1f);
        Print("filth after 9 s", MgrGame.Instance.germFilthListInGame.Count);
        // The first germ's object is kept so that after the explosions the job can check whether
        // the same object is active and back in the list.
        GameObject first = MgrGame.Instance.germListInGame[0].gameObject;
        MgrGame.Instance.TouchMove(9, 2, GSeatPass.Up);
        Engine.Run(0.2f);
        Print("germs after the move", Germs());
        Print("puddles", MgrGame.Instance.germFilthWaterListInGame.Count);
        Engine.Run(1f);
        Print("germs after the explosions", Germs());
        Print("first germ reused", first.activeSelf && MgrGame.Instance.germListInGame.Exists(g => g.gameObject == first));
        Print("overlap", Overlap());
        int most = 0, moving = 0;
        Transform germ = MgrGame.Instance.germListInGame[0].transform;
        // 2400 steps of 0.05 s make 120 s. Movement is counted only from step 1200 on, the last 60
        // s, so 600 moving frames print as 50%, using integer division.
        for (int i = 0; i < 2400; i++)
        {
            Vector3 was = germ.localPosition;
            Engine.Step(0.05f);
            moving += i >= 1200 && germ.localPosition != was ? 1 : 0;
            most = System.Math.Max(most, MgrGame.Instance.germFilthListInGame.Count);
        }
        Print("most filth", most);
        Print("frames a germ moved in the last 60 s", moving * 100 / 1200 + "%");
    }

    // filth: one filth of a germ: fading in, held while 7 or fewer remain, cleared
    static void Filth(List<string> a)
    {
        Host.Level(7, Host.Board);
        Host.Play();
        GermSpineControl germ = MgrGame.Instance.germP.GetComponent<GermSpineControl>();
        // This filth is added to the list, while the stray below is not. That shows what happens
        // to filth outside the list.
        GermFilthControl filth = Object.Instantiate(germ.filthP).GetComponent<GermFilthControl>();
        MgrGame.Instance.germFilthListInGame.Add(filth);
        GermFilthControl stray = Object.Instantiate(germ.filthP).GetComponent<GermFilthControl>();
        Engine.Run(0.5f);
        Print("stray", stray == null ? "destroyed" : "there");
        Engine.Run(0.6f);
        Print("faded in", filth.transform.localScale.x >= 0.55f);
        // Leaves only the tracked filth in the list, then again with eight more added, nine in
        // all.
        MgrGame.Instance.germFilthListInGame.RemoveAll(f => f != filth);
        Engine.Run(20f);
        Print("after 20 s with 1 left", filth == null ? "gone" : "held");
        for (int i = 0; i < 8; i++)
            MgrGame.Instance.germFilthListInGame.Add(Object.Instantiate(germ.filthP).GetComponent<GermFilthControl>());
        Engine.Run(21f);
        Print("after 20 s with 9", filth == null ? "gone" : "held");
        Print("filth left", MgrGame.Instance.germFilthListInGame.Count);
        // Iterates a copy so the loop stays valid if ClearFilth removes entries from the list.
        foreach (GermFilthControl f in MgrGame.Instance.germFilthListInGame.ToArray())
            f.ClearFilth(0.5f);
        Engine.Run(1.1f);
        Print("after ClearFilth", MgrGame.Instance.germFilthListInGame.Count + " in list, " + Object.FindCount<GermFilthControl>() + " left");
    }

    // puddle: seats only in rows 4-6, columns 1-7; two germs hit leave two puddles
    static void Puddle(List<string> a)
    {
        string[] rows = { ".........", ".........", ".........", ".........", ".1234012.", ".3401234.", ".0123401.", ".........", ".........", "........." };
        Host.Level(1, rows);
        Host.Play();
        // Two germ hits are expected to leave two puddles on the small board. Their seats are
        // printed, and then their count after 41 s.
        MgrGame.Instance.GermHit(1);
        MgrGame.Instance.GermHit(1);
        Engine.Step(0.02f);
        foreach (GFilthyWater water in MgrGame.Instance.germFilthWaterListInGame)
        {
            Vector3 pos = water.transform.position + new Vector3(-0.32f, 0.32f, 0);
            int row, column;
            GUtils.CalcIndex(ref pos, out row, out column);
            Print("puddle", "(" + row + "," + column + ")");
        }
        Engine.Run(41f);
        Print("puddles in list", MgrGame.Instance.germFilthWaterListInGame.Count);
        Print("puddles left", Object.FindCount<GFilthyWater>());
    }

    // teeth [quick]: a tooth goal of 10, grown ten times (quick: the fifth 0.05 s after the fourth),
    // then the shine
    static void Teeth(List<string> a)
    {
        Host.Level(4, Host.Board);
        Host.Play();
        MouthSpineCtrl mouth = MgrGame.Instance.mouthSpine;
        Spine.AnimationState state = mouth.toothAnim.state;
        // Prints the alpha of the slots ya3, ya1 and ya4 in the tooth skeleton data.
        Print("hidden teeth", string.Join(" ", new[] { "ya3", "ya1", "ya4" }.Select(s => s + "=" + state.Data.SkeletonData.FindSlot(s).a)));
        for (int i = 1; i <= 10; i++)
        {
            mouth.SetToothGrow();
            // Each grow normally gets 1.2 s. With quick, only the wait after the fourth is 0.05 s.
            Engine.Run(a.Contains("quick") && i == 4 ? 0.05f : 1.2f);
            Print("grow " + i, state.GetCurrent(0).Animation.Name + " " + state.GetCurrent(0).TrackTime);
        }
        mouth.DoTeethShine();
        Engine.Run(1.1f);
        Print("shine", state.GetCurrent(0).Animation.Name);
        Engine.Run(1f);
        Print("after the shine", state.GetCurrent(0).Animation.Name);
    }

    // level [lose]: level 2 (three tiles of colour 0 in 3 moves) won with one swap, or lost by
    // moving a drink bottle at (0,0) right, left and right
    static void Level(List<string> a)
    {
        // Row 0 empties (0,0) for the bottle. Swapping (9,2) up brings the 0 from (8,2) beside the
        // 0s at (9,0) and (9,1), the three tiles of the goal.
        Host.Level(2, Host.Rows("0:_12340123", "8:120401234", "9:001123401"));
        Host.Piece<GDrinkBottle>(0, 0, "bottle");
        // Coins are set to 100 before Play so the coin total printed after the win can be compared
        // with it.
        PlayerPrefs.SetInt("keyCoins", 100);
        Host.Play();
        Print("moves", Counter());
        Print("goal", MrgGameTask.Instance.taskText1.GetComponent<Text>().text);
        for (int i = 0; i < (a.Contains("lose") ? 3 : 1); i++)
        {
            if (a.Contains("lose"))
                Move(0, i % 2, i % 2 == 0 ? GSeatPass.Right : GSeatPass.Left);
            else
                Move(9, 2, GSeatPass.Up);
        }
        Engine.Run(2f);
        Print("moves left", Counter());
        Print("goal left", MrgGameTask.Instance.taskText1.GetComponent<Text>().text);
        Print("state", MgrGame.Instance.GameState);
        Print("score", MrgGameTask.Instance.scoreProcess.score);
        Print("game over panel", Host.Find("Canvas/GameOverPanel(Clone)") != null);
        GameObject win = Host.Find("Canvas/LevelCompleteCountPanel(Clone)");
        Print("win panel", win != null);
        if (win == null)
            return;
        // Three more seconds let the win panel show its stars before they are counted.
        Engine.Run(3f);
        Print("stars", StarsShown("Canvas/LevelCompleteCountPanel(Clone)/VideoDismissPanel/bgImage/"));
        Print("coins", PlayerPrefs.GetInt("keyCoins"));
        Print("teeth", MgrGame.Instance.mouthSpine.toothAnim.state.GetCurrent(0).Animation.Name);
    }
}
