/*
 * Builds the scene and prefab objects that the game code looks up, with the child paths it finds
 * them by. Reset starts a fresh engine, an inactive "Prefabs" root and an active Canvas and
 * SaUIMgr. Level then adds a level scene whose roots pass through Later into the pending list.
 * Between Level and Play, Piece, Seat and Tiles add to those pending roots, which they find by
 * name. Play switches them all on in build order and steps one frame. The panel builders create
 * prefab hierarchies, and the Open methods open them through SaUIMgr.Current.OpenPanel.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds what the scenes and prefabs would hold, with the names the code's Find
/// paths use. Objects are built inactive and switched on together, so that Awake sees the fields set,
/// as it does when Unity loads a scene.
/// </summary>
public static class Host
{
    /// <summary>
    /// The root that Prefab parents objects under, created inactive by each Reset. Components on
    /// its children therefore do not wake until a copy is made.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// The roots deactivated by Later, kept in build order until Play switches them on and empties
    /// the list.
    /// </summary>
    static List<GameObject> pending = new List<GameObject>();

    /// <summary>A fresh engine with the player's first-run data, and the UI root (Canvas, SaUIMgr).</summary>
    public static void Reset(int levelIndex = 1)
    {
        Engine.Reset();
        // Clears the previous run's roots so a later Play does not switch them on.
        pending.Clear();
        GGlobeVarible.Instance.levelIndex = levelIndex;
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // Canvas is made active at once, not through Later. GameObject.Find, which Hud uses to
        // locate it, only returns active objects.
        GameObject canvas = Make("Canvas", null, typeof(AudioSource));
        canvas.GetComponent<AudioSource>().Play();
        SaUIMgr ui = Make("SaUIMgr", null).AddComponent<SaUIMgr>();
        ui.buttonSound = Clip("button");
        ui.closeSound = Clip("close");
        ui.popSound = Clip("pop");
        ui.gameSound = new AudioClip[13];
        // Three indices taken from GameSountEnum get the names GEM_BOOM, RED_TIP and RED_STEP so
        // Sounds shows them by name. Every other index is named "sound" plus the index, for
        // example "sound7".
        for (int i = 0; i < ui.gameSound.Length; i++)
            ui.gameSound[i] = Clip(i == (int)GameSountEnum.GEM_BOOM ? "GEM_BOOM" : i == (int)GameSountEnum.RED_TIP ? "RED_TIP" : i == (int)GameSountEnum.RED_STEP ? "RED_STEP" : "sound" + i);
        ui.buyCoinsScenePanelP = CoinShopPrefab();
        ui.freeCoinsPanelP = Prefab("FreeCoinsPanel");
        ui.confirmPanelP = Prefab("ConfirmPanel");
        // The confirm panel prefab gets its component and a "coins" ArtText child.
        ConfirmPanel confirm = ui.confirmPanelP.AddComponent<ConfirmPanel>();
        confirm.coinsText = Make("coins", ui.confirmPanelP).AddComponent<ArtText>();
    }

    /// <summary>Switches on what was built, in the order it was built, and runs one frame.</summary>
    public static void Play()
    {
        foreach (GameObject go in pending)
            go.SetActive(true);
        pending.Clear();
        Engine.Step(0.02f);
    }

    /// <summary>A new object at a path under parent (a root when null); it waits for Play when asked.</summary>
    public static GameObject Make(string path, GameObject parent, params Type[] components)
    {
        GameObject go = null;
        // Walks the path one segment at a time. An existing child of that name under the current
        // parent is reused; otherwise a new object with a RectTransform is made and attached
        // without keeping its world position. So Make("timeBg/timeText", hud) reuses the timeBg
        // made before it. With a null parent, the first segment is always a new root object.
        foreach (string name in path.Split('/'))
        {
            Transform found = parent == null ? null : parent.transform.Find(name);
            go = found != null ? found.gameObject : new GameObject(name, typeof(RectTransform));
            if (parent != null && found == null)
                go.transform.SetParent(parent.transform, false);
            parent = go;
        }
        // Components go only on the last object of the path, even when that object was reused.
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Deactivates the object now and queues it for Play. Pieces added under it stay inactive as
    /// well until then.
    /// </summary>
    public static GameObject Later(GameObject go)
    {
        go.SetActive(false);
        pending.Add(go);
        return go;
    }

    /// <summary>
    /// Because Make reuses children that already exist, a name used again under the root since the
    /// last Reset returns the same object.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        return Make(name, prefabs);
    }

    static ArtText Art(string path, GameObject parent)
    {
        return Make(path, parent, typeof(ArtText)).GetComponent<ArtText>();
    }

    public static AudioClip Clip(string name)
    {
        // Only the name is set, and it is what Sounds and the printed sprite names read.
        return new AudioClip { name = name };
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static Sprite[] Sprites(string name, int count)
    {
        // Names run from name0 to name(count-1). For example, Sprites("meadow", 3) gives meadow0,
        // meadow1 and meadow2.
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
            sprites[i] = Sprite(name + i);
        return sprites;
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static string Sounds()
    {
        // The names of the clips recorded on SaUIMgr.Current's audio source, joined with commas.
        // Callers take the last one with Split(',')[^1]. An empty record gives "".
        return string.Join(",", SaUIMgr.Current.GetComponent<AudioSource>().played.ConvertAll(c => c.name));
    }

    // ---- the level scene ----

    /// <summary>
    /// The board rows, top first: '.' no seat, '_' an empty seat, a digit a tile of that colour.
    /// </summary>
    public static readonly string[] Board =
    {
        "012340123",
        "234012340",
        "401234012",
        "123401234",
        "340123401",
        "012340123",
        "234012340",
        "401234012",
        "123401234",
        "340123401"
    };

    public static string[] Rows(params string[] changes)
    {
        // Cloned so that changes never alter Board itself.
        string[] rows = (string[])Board.Clone();
        foreach (string change in changes)
        {
            // Each change is "row:text" and replaces the whole row. For example, "9:330123401"
            // replaces row 9. A later change to the same row wins, and a non-number before the
            // colon makes int.Parse throw.
            string[] parts = change.Split(':');
            rows[int.Parse(parts[0])] = parts[1];
        }
        return rows;
    }

    /// <summary>
    /// The game scene of a level: MgrGame, the mouth, the HUD, the seats and tiles of rows. Pieces
    /// added with Piece before Play lie under the tiles added after them.
    /// </summary>
    public static MgrGame Level(int levelIndex, string[] rows, bool tiles = true)
    {
        // Starts from Reset, so every call builds the whole scene again on a fresh engine.
        Reset(levelIndex);
        GameObject root = Later(new GameObject("MgrGame"));
        MgrGame game = root.AddComponent<MgrGame>();
        root.AddComponent<GTrButterFly>();
        game.levelData = root.AddComponent<LevelData>();
        game.uiClip = Clip("ui");
        game.elementP = new GameObject[6];
        // Six tile prefabs, element0 to element5, each with typeIndex i and the sprite "tile" plus
        // i.
        for (int i = 0; i < game.elementP.Length; i++)
        {
            GameObject tile = Prefab("element" + i);
            tile.AddComponent<SpriteRenderer>().sprite = Sprite("tile" + i);
            GElement element = tile.AddComponent<GElement>();
            element.typeIndex = i;
            element.eleSprite = Sprites("tile", 6);
            game.elementP[i] = tile;
        }
        game.germP = GermPrefab();
        game.filthWaterP = Prefab("FilthyWater");
        game.filthWaterP.AddComponent<SpriteRenderer>();
        game.filthWaterP.AddComponent<GFilthyWater>().filthWaterSprite = Sprites("water", 3);
        game.filthWaterP.transform.position = new Vector3(100, 100, 0);
        game.collectP = Prefab("collect");
        game.collectP.AddComponent<Image>();
        game.collectP.AddComponent<ElememtUi>().toothSprites = Sprites("tooth", 4);
        game.collectP.AddComponent<UiGameObjectMoveCtrl>();
        game.levelCompleteP = WinPrefab();
        game.gameOverP = GameOverPrefab();

        GameObject mouth = Later(new GameObject("mouth"));
        SkeletonAnimation teeth = mouth.AddComponent<SkeletonAnimation>();
        // Adds four animations, shengzhang1 to shengzhang4, to the mouth's skeleton data.
        for (int i = 1; i <= 4; i++)
            teeth.skeletonData.AddAnimation("shengzhang" + i, 1f, 0.25f, 0.5f, 0.75f, 1f);
        game.mouthSpine = mouth.AddComponent<MouthSpineCtrl>();

        // Hud has to run after Reset, because it finds Canvas by name and puts the task UI under
        // it.
        Hud();
        // The two layers pass through Later, which puts them in the pending list where Piece and
        // Seat search for them by name.
        GameObject seatLayer = Later(new GameObject("seatLayer"));
        game.elementLayer = Later(new GameObject("elementLayer"));
        for (int r = 0; r < rows.Length; r++)
        {
            for (int c = 0; c < rows[r].Length; c++)
            {
                // Only '.' leaves a seat out. '_' and digits each get a seat named like "seat5_4",
                // which Seat looks up.
                if (rows[r][c] == '.')
                    continue;
                GameObject seat = Make("seat" + r + "_" + c, seatLayer, typeof(GSeat));
                seat.transform.position = GUtils.SeatPosition(r, c);
            }
        }
        // With tiles false, the caller adds pieces first and calls Tiles itself afterwards, so the
        // tiles are built later and lie over those pieces.
        if (tiles)
            Tiles(rows);
        return game;
    }

    public static void Tiles(string[] rows)
    {
        for (int r = 0; r < rows.Length; r++)
        {
            for (int c = 0; c < rows[r].Length; c++)
            {
                // '.' and '_' make no tile.
                if (!char.IsDigit(rows[r][c]))
                    continue;
                GElement tile = Piece<GElement>(r, c, "tile");
                // The digit's character code minus '0' gives the colour, so '3' gives 3. It also
                // indexes the six-sprite array, so only digits 0 to 5 fit.
                tile.typeIndex = rows[r][c] - '0';
                tile.eleSprite = Sprites("tile", 6);
                tile.GetComponent<SpriteRenderer>().sprite = tile.eleSprite[tile.typeIndex];
            }
        }
    }

    /// <summary>A piece on the seat (row, column), with a sprite renderer, switched on by Play.</summary>
    public static T Piece<T>(int row, int column, string name) where T : Component
    {
        // The layer is found only in the pending list. After Play has cleared it, layer is null
        // and the piece becomes an active root object instead.
        GameObject layer = pending.Find(go => go.name == "elementLayer");
        // The name is the given name followed by row_column, for example "tile9_1", and the piece
        // is placed at that seat's position.
        GameObject piece = Make(name + row + "_" + column, layer, typeof(SpriteRenderer));
        piece.transform.position = GUtils.SeatPosition(row, column);
        return piece.AddComponent<T>();
    }

    public static GSeat Seat(int row, int column)
    {
        // Works only between Level and Play. Outside that window, seatLayer is not in the pending
        // list and the lookup hits null.
        return pending.Find(go => go.name == "seatLayer").transform.Find("seat" + row + "_" + column).GetComponent<GSeat>();
    }

    /// <summary>The pieces on a seat, top first, by name.</summary>
    public static string At(int row, int column)
    {
        // Reads the seat's piece list in its own order and drops the "(Clone)" suffix from copied
        // prefabs.
        return string.Join(",", MgrGame.Instance.elements[row][column].ConvertAll(e => e.name.Replace("(Clone)", "")));
    }

    static void Hud()
    {
        GameObject canvas = Find("Canvas");
        // TaskUi is created under the active Canvas but deactivated by Later, so MrgGameTask wakes
        // at Play with all the fields below already set.
        GameObject hud = Later(Make("TaskUi", canvas));
        MrgGameTask task = hud.AddComponent<MrgGameTask>();
        task.timeBg = Make("timeBg", hud, typeof(TimeAndCollectShakeCtrl));
        // timeBg is created first with its shake component, so this path reuses it and the Text
        // lands on the timeText child.
        task.timeText = Make("timeBg/timeText", hud, typeof(Text));
        task.taskTextBg1 = Make("taskTextBg1", hud);
        task.taskTextBg2 = Make("taskTextBg2", hud);
        task.taskTextBg2.transform.localPosition = new Vector3(2, 0, 0);
        task.taskText1 = Make("taskTextBg1/taskText1", hud, typeof(Text));
        task.taskText2 = Make("taskTextBg2/taskText2", hud, typeof(Text));
        // taskbg is created with its Image before the taskbg/taskImage paths below reuse it as
        // their parent.
        task.taskbg = Make("taskbg", hud, typeof(Image)).GetComponent<Image>();
        task.countImage = Make("countImage", hud, typeof(Image)).GetComponent<Image>();
        task.taskImage1 = Make("taskbg/taskImage1", hud, typeof(Image), typeof(TimeAndCollectShakeCtrl)).GetComponent<Image>();
        task.taskImage2 = Make("taskbg/taskImage2", hud, typeof(Image), typeof(TimeAndCollectShakeCtrl)).GetComponent<Image>();
        task.taskImage1.transform.position = new Vector3(-1, 6, 0);
        task.taskImage2.transform.position = new Vector3(1, 6, 0);
        task.taskFinish1 = Make("taskbg/taskFinish1", hud, typeof(Image)).GetComponent<Image>();
        task.taskFinish2 = Make("taskbg/taskFinish2", hud, typeof(Image)).GetComponent<Image>();
        task.countSprite = new[] { Sprite("moves"), Sprite("seconds") };
        task.scoreTextObj = Make("score", hud, typeof(Text), typeof(ScoreProcess));
        task.bossPs = new GameObject[6];
        // Six boss prefabs, boss0 to boss5, each with a SkeletonAnimation and a BossSpineControl.
        for (int i = 0; i < 6; i++)
        {
            task.bossPs[i] = Prefab("boss" + i);
            task.bossPs[i].AddComponent<SkeletonAnimation>();
            task.bossPs[i].AddComponent<BossSpineControl>();
        }
    }

    static GameObject GermPrefab()
    {
        GameObject germ = Prefab("germ");
        // The germ prefab's skeleton has a default animation duration of 0.5, and its filth prefab
        // carries twelve sprites.
        germ.AddComponent<SkeletonAnimation>().skeletonData.defaultDuration = 0.5f;
        GermSpineControl control = germ.AddComponent<GermSpineControl>();
        control.filthP = Prefab("filth");
        control.filthP.AddComponent<SpriteRenderer>();
        control.filthP.AddComponent<GermFilthControl>().filthSprite = Sprites("filth", 12);
        return germ;
    }

    // ---- panels ----

    public static GameObject GameOverPrefab()
    {
        GameObject panel = Prefab("GameOverPanel");
        GameOverScene scene = panel.AddComponent<GameOverScene>();
        // The two child transforms that the game over panel is given.
        scene.middlePanel = Make("middlePanel", panel).transform;
        scene.NativeMiddlePanel = Make("NativeMiddlePanel", panel).transform;
        return panel;
    }

    public static GameObject WinPrefab()
    {
        GameObject panel = Prefab("LevelCompleteCountPanel");
        GameLogicPanel logic = panel.AddComponent<GameLogicPanel>();
        // The same set of children is built under both layouts, BgPanel and
        // VideoDismissPanel/bgImage. The bottom buttons, the xx_jieshu images and both fly panels
        // start inactive, while the star images and the coin and stretch icons stay active.
        foreach (string layout in new[] { "BgPanel", "VideoDismissPanel/bgImage" })
        {
            GameObject root = Make(layout, panel);
            // Deactivating BottomPanel before its buttons is fine, because the next two calls
            // reuse it as their parent.
            Make("BottomPanel", root).SetActive(false);
            Make("BottomPanel/DoneButton", root).SetActive(false);
            Make("BottomPanel/NextButton", root).SetActive(false);
            for (int i = 1; i <= 3; i++)
            {
                Make("StartsBgPanel/StarImage" + i, root);
                Make("StartsBgPanel/xx_jieshu" + i, root).SetActive(false);
                Make("CoinsPanel/flyCoinsPanel/flyCoin" + i, root);
                Make("CoinsPanel/flyStrethPanel/flyStrech" + i, root);
            }
            // The fly panels already exist as parents of the fly icons built in the loop above.
            // These calls reuse them and switch them off.
            Make("CoinsPanel/flyCoinsPanel", root).SetActive(false);
            Make("CoinsPanel/flyStrethPanel", root).SetActive(false);
            Make("CoinsPanel/CoinImage", root).transform.localPosition = new Vector3(-1, 2, 0);
            Make("CoinsPanel/StrethImage", root).transform.localPosition = new Vector3(1, 2, 0);
        }
        foreach (string part in new[] { "box2", "BoxTransitionPanel", "FreeCoinImage", "getCoinsPanel" })
            Make("BgPanel/MiddlePanel/" + part, panel).SetActive(part != "box2" && part != "getCoinsPanel");
        logic.coinCountArtT = Art("BgPanel/coinCount", panel);
        logic.strethCountArtT = Art("BgPanel/strethCount", panel);
        logic.currentLevelArtT = Art("BgPanel/level", panel);
        logic.currentStageArtT = Art("BgPanel/stage", panel);
        logic.audioGetCoinsCountArtT = Art("BgPanel/MiddlePanel/getCoinsPanel/coins", panel);
        logic.coinCountArtT2 = Art("VideoDismissPanel/coinCount", panel);
        logic.strethCountArtT2 = Art("VideoDismissPanel/strethCount", panel);
        logic.currentLevelArtT2 = Art("VideoDismissPanel/level", panel);
        logic.currentStageArtT2 = Art("VideoDismissPanel/stage", panel);
        logic.uiClip = Clip("ui");
        logic.boxAniamton = Make("BgPanel/MiddlePanel/box", panel, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        return panel;
    }

    /// <summary>Opens the win panel under Canvas as the level does, and shows it.</summary>
    public static GameLogicPanel OpenWin(int stars)
    {
        // Builds the win prefab, opens it through SaUIMgr, and initialises the opened copy with
        // the star count.
        GameObject panel = SaUIMgr.Current.OpenPanel(WinPrefab());
        panel.GetComponent<GameLogicPanel>().InitPanel(stars);
        return panel.GetComponent<GameLogicPanel>();
    }

    public static GameObject CoinShopPrefab()
    {
        GameObject panel = Prefab("BuyCoinScenePanel");
        BuyCoinScenePanel shop = panel.AddComponent<BuyCoinScenePanel>();
        shop.freeCoinsButton = Make("popBox/freeCoins", panel);
        shop.watchButton = Make("popBox/watch", panel);
        Make("popBox/coinBgSp/coinIconSp", panel).transform.localPosition = new Vector3(0, 3, 0);
        for (int i = 0; i < 4; i++)
            Make("popBox/panel/contents/buy" + i + "/image", panel).transform.localPosition = new Vector3(0, -i, 0);
        shop.button0CoinsText = Art("popBox/panel/contents/buy0/coins", panel);
        shop.button0NeedMonyText = Art("popBox/panel/contents/buy0/money", panel);
        shop.button1CoinsText = Art("popBox/panel/contents/buy1/coins", panel);
        shop.button1NeedMonyText = Art("popBox/panel/contents/buy1/money", panel);
        shop.button2CoinsText = Art("popBox/panel/contents/buy2/coins", panel);
        shop.button2NeedMonyText = Art("popBox/panel/contents/buy2/money", panel);
        shop.button3CoinsText = Art("popBox/panel/contents/buy3/coins", panel);
        shop.button3NeedMonyText = Art("popBox/panel/contents/buy3/money", panel);
        shop.starAnimationPre = Prefab("coinFly");
        return panel;
    }

    public static BuyEnergyPanel OpenEnergy()
    {
        GameObject prefab = Prefab("BuyEnergyPanel");
        // Builds the energy panel prefab and opens it in one call, returning the component from
        // the opened copy.
        BuyEnergyPanel energy = prefab.AddComponent<BuyEnergyPanel>();
        energy.needCoinText = Art("BuyItemBg/buttonLayoutPanel/coins/needCoins", prefab);
        energy.fullEnergyButton = Make("BuyItemBg/buttonLayoutPanel/coins", prefab);
        energy.watchButton = Make("BuyItemBg/buttonLayoutPanel/watch", prefab);
        energy.currentenergyText = Art("commonTopUiPanel/commonBgLaout/energyBgSp/energyText", prefab);
        Make("commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon", prefab).transform.localPosition = new Vector3(0, 4, 0);
        energy.currentTimeText = Art("BuyItemBg/info/time", prefab);
        energy.infoPannel = Make("BuyItemBg/info", prefab);
        energy.fullEnergyTip = Make("BuyItemBg/fullTip", prefab);
        energy.starAnimationPre = Prefab("heartFly");
        return SaUIMgr.Current.OpenPanel(prefab).GetComponent<BuyEnergyPanel>();
    }

    public static BuyItemPanel OpenBuyItem(int price, string potion)
    {
        GameObject prefab = Prefab("BuyItemPanel");
        BuyItemPanel item = prefab.AddComponent<BuyItemPanel>();
        // The price text and the potion sprite are set on the prefab before it is opened.
        Make("BuyItemBg/Buy/Text", prefab, typeof(Text)).GetComponent<Text>().text = price.ToString();
        Make("BuyItemBg/Item/Panel/Image", prefab, typeof(Image)).GetComponent<Image>().sprite = Sprite(potion);
        return SaUIMgr.Current.OpenPanel(prefab).GetComponent<BuyItemPanel>();
    }

    /// <summary>The in-game power-up bar with its chest, as Canvas/GameTaskPanel(Clone).</summary>
    public static BoxOpenFinish OpenTaskPanel()
    {
        GameObject prefab = Prefab("GameTaskPanel");
        prefab.AddComponent<GameTaskPanel>();
        Make("guangSp", prefab).SetActive(false);
        Make("ToolIcon", prefab, typeof(SpriteRenderer)).SetActive(false);
        Make("baoXiangZheZhao/guangSp", prefab);
        Make("baoXiangZheZhao/ToolIcon", prefab, typeof(Image));
        Make("baoXiangZheZhao", prefab).SetActive(false);
        Make("baoxiang/B_1", prefab);
        for (int id = 1; id <= 3; id++)
        {
            // Three slots with id 1, 2 and 3 sit at x = id - 2, that is -1, 0 and 1, each with a
            // potion child and a Count text.
            GameObject slot = Make("Bg/ItemBack/slot" + id, prefab);
            slot.transform.localPosition = new Vector3(id - 2, -4, 0);
            Make("Panel/Potion" + id, slot);
            Make("Count", slot, typeof(Text));
        }
        BoxOpenFinish box = Make("baoxiang/box", prefab, typeof(BoxOpenFinish)).GetComponent<BoxOpenFinish>();
        // The chest is marked for the task panel and gets three potion icons.
        box.bTaskGetToolPanel = true;
        box.iconSprite = Sprites("potion", 3);
        GameObject panel = SaUIMgr.Current.OpenPanel(prefab);
        panel.GetComponent<GameTaskPanel>().initToolInfo();
        // GetComponentInChildren skips inactive objects by default. baoxiang and box are left
        // active, so the chest of the opened copy is found.
        return panel.GetComponentInChildren<BoxOpenFinish>();
    }
}
