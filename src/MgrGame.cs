using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level: the board (seats and the pieces on them, top piece first), the moves and what they
/// break, the germs, filth and puddles above it, and the way to the win or game-over panel.
/// </summary>
public class MgrGame : MonoBehaviour
{
    static MgrGame instance;

    public static MgrGame Instance
    {
        get { return instance; }
    }

    public GameObject elementLayer;
    public GameObject[] elementP;
    public LevelData levelData;
    public MouthSpineCtrl mouthSpine;
    public AudioClip uiClip;
    public GameObject germP;
    public GameObject filthWaterP;
    public GameObject collectP;
    public GameObject levelCompleteP;
    public GameObject gameOverP;

    [HideInInspector] public Transform[][] seats;
    [HideInInspector] public List<GIElement>[][] elements;
    [HideInInspector] public List<GITransfer> transferList = new List<GITransfer>();
    [HideInInspector] public GIElement exchangeTouch;
    [HideInInspector] public GIElement exchangeTo;
    [HideInInspector] public GSeatPass exchangeDir;
    [HideInInspector] public List<GDwarf> dwarfList = new List<GDwarf>();
    [HideInInspector] public List<GButterfly> butterflyList = new List<GButterfly>();
    [HideInInspector] public int tutorialStatus;
    [HideInInspector] public bool isElementVanished;
    [HideInInspector] public bool isHoneyDis;
    [HideInInspector] public bool flowerBreakTrans;
    [HideInInspector] public bool elementBreakTrans;

    [HideInInspector] public LogicState GameState = LogicState.Game;
    // bPaused: the board is still, waiting for a move. isGamePause: the player paused the game.
    // timePause: the clock is stopped.
    [HideInInspector] public bool bPaused = true;
    [HideInInspector] public bool isGamePause;
    [HideInInspector] public bool timePause;
    [HideInInspector] public bool isCounterOver;
    [HideInInspector] public List<GermSpineControl> germListInGame = new List<GermSpineControl>();
    [HideInInspector] public List<GermFilthControl> germFilthListInGame = new List<GermFilthControl>();
    [HideInInspector] public List<GFilthyWater> germFilthWaterListInGame = new List<GFilthyWater>();
    [HideInInspector] public GameObjectPool germPool;
    [HideInInspector] public GameObjectPool collectPool;
    [HideInInspector] public List<int> germIndex = new List<int>();

    List<GDwarf> dwarfsOnBoard = new List<GDwarf>();

    void Awake()
    {
        instance = this;
        seats = new Transform[GUtils.Rows][];
        elements = new List<GIElement>[GUtils.Rows][];
        for (int row = 0; row < GUtils.Rows; row++)
        {
            seats[row] = new Transform[GUtils.Columns];
            elements[row] = new List<GIElement>[GUtils.Columns];
            for (int column = 0; column < GUtils.Columns; column++)
                elements[row][column] = new List<GIElement>();
        }
        germPool = new GameObjectPool(germP);
        collectPool = new GameObjectPool(collectP);
    }

    void Start()
    {
        mouthSpine.InitMouthSpine();
        // After every Start of the scene, so that the goals of MrgGameTask are read.
        Invoke("StartLevel", 0f);
    }

    void StartLevel()
    {
        MrgGameTask task = MrgGameTask.Instance;
        germIndex = task.GetCreateGermIndex();
        List<int> germNums = task.GetCreateGermNum();
        for (int j = 0; j < germNums.Count; j++)
        {
            for (int i = 0; i < germNums[j]; i++)
                AddGerm(germIndex[j]);
        }
        if (task.isTimeCounter)
            task.Invoke("CountUpdate", 1f);
    }

    // ---- the board ----

    public void AddGElement(int row, int column, GIElement element)
    {
        List<GIElement> list = elements[row][column];
        element.row = row;
        element.column = column;
        element.seat = seats[row][column] != null ? seats[row][column].GetComponent<GISeat>() : null;
        if (list.Contains(element))
            return;
        int index = 0;
        while (index < list.Count && list[index].priority > element.priority)
            index++;
        list.Insert(index, element);
        GDwarf dwarf = element as GDwarf;
        if (dwarf != null && !dwarfsOnBoard.Contains(dwarf))
        {
            dwarfsOnBoard.Add(dwarf);
            dwarfList.Add(dwarf);
        }
        GButterfly butterfly = element.GetComponent<GButterfly>();
        if (butterfly != null && !butterflyList.Contains(butterfly))
            butterflyList.Add(butterfly);
    }

    public void MoveElement(GIElement element, int row, int column)
    {
        elements[element.row][element.column].Remove(element);
        AddGElement(row, column, element);
    }

    public GSeatProperty GetSeatProperty(int row, int column)
    {
        return seats[row][column].GetComponent<GISeat>().propSeat;
    }

    public void AddAnimate(GAniMoveToPos animate)
    {
        animate.Play();
    }

    /// <summary>
    /// An exposed dwarf shows itself for a moment, then its tooth is collected.
    /// </summary>
    public void AddCollectAnimate()
    {
        Invoke("CollectProcess", 0.5f);
    }

    void CollectProcess()
    {
        foreach (GDwarf dwarf in dwarfsOnBoard.ToArray())
        {
            if (dwarf != null && !dwarfList.Contains(dwarf))
            {
                dwarfsOnBoard.Remove(dwarf);
                dwarf.CollectTooth();
            }
        }
    }

    /// <summary>
    /// A grass cutter on the board that still has room, or null.
    /// </summary>
    public GTrGrassCutter GrassCutterProcess(GElement element)
    {
        foreach (GITransfer transfer in transferList)
        {
            GTrGrassCutter cutter = transfer as GTrGrassCutter;
            if (cutter != null && cutter.HasRoom())
                return cutter;
        }
        return null;
    }

    /// <summary>
    /// The touch input: a drag from a seat in a direction. The top piece of the seat moves when the
    /// target seat has a piece that can be swapped; a drink bottle also moves into a seat with none,
    /// where its seat passes allow. Returns whether the piece changed seat.
    /// </summary>
    public bool TouchMove(int row, int column, GSeatPass dir)
    {
        int cRow, cColumn;
        GUtils.NextSeat(dir, row, column, out cRow, out cColumn);
        if (GameState != LogicState.Game || !bPaused || !GUtils.InBoard(cRow, cColumn) || seats[cRow][cColumn] == null)
            return false;
        List<GIElement> from = elements[row][column], to = elements[cRow][cColumn];
        if (from.Count == 0 || from[0].GetMoveElement() == null)
            return false;
        GIElement piece = from[0].GetMoveElement();
        if (piece.milk == null && (to.Count == 0 || to[0].GetMoveElement() == null))
            return false;
        exchangeDir = dir;
        piece.TouchMoveProcess(piece, dir, cRow, cColumn);
        return piece.row == cRow && piece.column == cColumn;
    }

    /// <summary>
    /// Resolves a move once the swap has played: a swap that breaks nothing and had no drink bottle
    /// in it goes back uncounted; else the move counts, and pass after pass runs of three or more
    /// tiles and what bombs blast break, then transfers, drops and new tiles, while anything
    /// breaks or moves or flowers are out.
    /// </summary>
    public void BeginVanish()
    {
        bPaused = false;
        isHoneyDis = false;
        foreach (GButterfly butterfly in butterflyList)
        {
            if (butterfly != null)
                butterfly.isRise = false;
        }
        Invoke("FirstPass", 0.2f);
    }

    static bool IsChanged(GIElement element)
    {
        return element != null && element.milk != null && element.milk.isChange;
    }

    void FirstPass()
    {
        List<GIElement> hits = FindHits();
        if (hits.Count == 0 && !IsChanged(exchangeTouch) && !IsChanged(exchangeTo))
        {
            exchangeTo.ChangeElemProcess(exchangeTouch, exchangeTo, false, exchangeDir);
            Invoke("MoveEnd", 0.2f);
            return;
        }
        if (!MrgGameTask.Instance.isTimeCounter)
            MrgGameTask.Instance.CountUpdate();
        VanishPass(hits);
    }

    void NextPass()
    {
        VanishPass(FindHits());
    }

    void VanishPass(List<GIElement> hits)
    {
        flowerBreakTrans = false;
        elementBreakTrans = false;
        foreach (GIElement hit in hits)
        {
            if (hit != null)
                hit.BrokeEffectProcess(hit);
        }
        CheckDwarfs();
        isElementVanished = hits.Count > 0;
        bool moved = RunTransfers();
        moved = DropAndFill() || moved;
        if (isElementVanished || moved || flowerBreakTrans)
            Invoke("NextPass", 0.3f);
        else
            MoveEnd();
    }

    GElement TileAt(int row, int column)
    {
        foreach (GIElement element in elements[row][column])
        {
            if (element.gElement != null)
                return element.gElement;
        }
        return null;
    }

    List<GIElement> FindHits()
    {
        List<GIElement> hits = new List<GIElement>();
        for (int row = 0; row < GUtils.Rows; row++)
        {
            for (int column = 0; column < GUtils.Columns; column++)
            {
                GElement bomb = TileAt(row, column);
                if (bomb != null && bomb.cBombIndex > 0 && bomb.bombElem != null)
                    AddHit(hits, bomb);
            }
        }
        foreach (List<GElement> run in FindRuns())
        {
            GElement keep = null;
            if (run.Count >= 4)
                keep = run.Find(tile => tile.isTouched && tile.cBombIndex == 0);
            foreach (GElement tile in run)
            {
                if (tile == keep)
                    continue;
                AddHit(hits, tile);
                List<GIElement> list = elements[tile.row][tile.column];
                for (int i = list.IndexOf(tile) + 1; i < list.Count; i++)
                    AddHit(hits, list[i]);
                for (int d = 0; d < 4; d++)
                {
                    int r = tile.row + (d == 0 ? -1 : d == 1 ? 1 : 0), c = tile.column + (d == 2 ? -1 : d == 3 ? 1 : 0);
                    if (GUtils.InBoard(r, c) && elements[r][c].Count > 0 && elements[r][c][0].gElement == null)
                        AddHit(hits, elements[r][c][0]);
                }
            }
            if (keep != null && !hits.Contains(keep))
            {
                keep.cBombIndex = 1;
                keep.isTouched = false;
            }
        }
        // Every bomb that breaks blasts its 3x3 square: every piece on each of its seats.
        for (int i = 0; i < hits.Count; i++)
        {
            GElement bomb = hits[i] as GElement;
            if (bomb == null || bomb.cBombIndex <= 0)
                continue;
            for (int r = bomb.row - 1; r <= bomb.row + 1; r++)
            {
                for (int c = bomb.column - 1; c <= bomb.column + 1; c++)
                {
                    if (GUtils.InBoard(r, c))
                        elements[r][c].ForEach(element => AddHit(hits, element));
                }
            }
        }
        return hits;
    }

    static void AddHit(List<GIElement> hits, GIElement element)
    {
        if (!hits.Contains(element))
            hits.Add(element);
    }

    List<List<GElement>> FindRuns()
    {
        List<List<GElement>> runs = new List<List<GElement>>();
        for (int line = 0; line < 2; line++)
        {
            int outer = line == 0 ? GUtils.Rows : GUtils.Columns, inner = line == 0 ? GUtils.Columns : GUtils.Rows;
            for (int a = 0; a < outer; a++)
            {
                List<GElement> run = new List<GElement>();
                for (int b = 0; b <= inner; b++)
                {
                    GElement tile = b == inner ? null : (line == 0 ? TileAt(a, b) : TileAt(b, a));
                    if (tile != null && run.Count > 0 && run[0].typeIndex == tile.typeIndex)
                    {
                        run.Add(tile);
                        continue;
                    }
                    if (run.Count >= 3)
                        runs.Add(run);
                    run = new List<GElement>();
                    if (tile != null)
                        run.Add(tile);
                }
            }
        }
        return runs;
    }

    void CheckDwarfs()
    {
        foreach (GDwarf dwarf in dwarfList.ToArray())
            dwarf.CheckDwarfExpose();
    }

    bool RunTransfers()
    {
        transferList.RemoveAll(transfer => transfer == null);
        List<GITransfer> order = transferList.FindAll(transfer => transfer is GTrButterFly);
        order.AddRange(transferList.FindAll(transfer => !(transfer is GTrButterFly)));
        bool moved = false;
        foreach (GITransfer transfer in order)
            moved = transfer.Transfer() || moved;
        CheckDwarfs();
        return moved;
    }

    // Meadows, dwarfs and walls lie on a seat without filling it.
    static bool Fills(GIElement element)
    {
        return !(element is GMeadow || element is GDwarf || element is GWall);
    }

    bool IsEmpty(int row, int column)
    {
        return !elements[row][column].Exists(Fills);
    }

    bool DropAndFill()
    {
        bool moved = false;
        for (int column = 0; column < GUtils.Columns; column++)
        {
            for (int row = GUtils.Rows - 1; row >= 0; row--)
            {
                if (seats[row][column] == null || !IsEmpty(row, column))
                    continue;
                for (int up = row - 1; up >= 0; up--)
                {
                    if (seats[up][column] == null || IsEmpty(up, column))
                        continue;
                    List<GIElement> movers = elements[up][column].FindAll(Fills);
                    if (movers.Exists(element => !element.transed))
                        break;
                    List<Vector2> posInfo = new List<Vector2>();
                    for (int r = up + 1; r <= row; r++)
                        posInfo.Add(new Vector2(r, column));
                    foreach (GIElement element in movers)
                    {
                        MoveElement(element, row, column);
                        element.AddEnterSpine(element, 0.1f * (row - up), posInfo, false);
                    }
                    moved = true;
                    break;
                }
            }
            for (int row = 0; row < GUtils.Rows; row++)
            {
                if (seats[row][column] == null)
                    continue;
                if (!IsEmpty(row, column))
                    break;
                CreateElement(row, column);
                moved = true;
            }
        }
        return moved;
    }

    /// <summary>
    /// A new tile, its colour drawn from LevelData.createElementId by cEleProbability (any colour
    /// of elementP when the level gives none).
    /// </summary>
    void CreateElement(int row, int column)
    {
        int id = Random.Range(0, elementP.Length);
        if (levelData != null && levelData.createElementId.Length > 0)
        {
            float total = 0;
            foreach (float p in levelData.cEleProbability)
                total += p;
            float roll = Random.Range(0f, total);
            id = levelData.createElementId[levelData.createElementId.Length - 1];
            for (int i = 0; i < levelData.cEleProbability.Length; i++)
            {
                roll -= levelData.cEleProbability[i];
                if (roll < 0)
                {
                    id = levelData.createElementId[i];
                    break;
                }
            }
        }
        GameObject obj = Instantiate(elementP[id]);
        obj.transform.SetParent(elementLayer.transform, false);
        GElement element = obj.GetComponent<GElement>();
        AddGElement(row, column, element);
        element.InitElement(id);
        obj.transform.position += new Vector3(0, GUtils.CellSize, 0);
        AddAnimate(new GAniMoveToPos(seats[row][column].position, obj, 0.1f, "linear"));
    }

    // ---- the level ----

    void MoveEnd()
    {
        if (exchangeTo != null && exchangeTo.gElement != null)
            exchangeTo.gElement.isTouched = false;
        foreach (GIElement piece in new[] { exchangeTouch, exchangeTo })
        {
            if (piece != null && piece.milk != null)
                piece.milk.isChange = false;
        }
        exchangeTouch = null;
        exchangeTo = null;
        bPaused = true;
        MrgGameTask task = MrgGameTask.Instance;
        // A time level that ran out during the move asks again now that the board is still.
        if (task.totleCount == 0)
            task.CountUpdate();
        if (GameState != LogicState.Game)
            return;
        if (task.IsTaskComplete())
        {
            GameState = LogicState.Win;
            mouthSpine.DoTeethShine();
            foreach (GermFilthControl filth in germFilthListInGame.ToArray())
                filth.ClearFilth(0.5f);
            Invoke("ShowWinPanel", 1.5f);
        }
        else if (!task.isTimeCounter && task.totleCount == 0)
        {
            PopAddCounter();
        }
    }

    void ShowWinPanel()
    {
        // A cleared level earns at least one star; each score threshold reached adds one.
        int score = MrgGameTask.Instance.scoreProcess.score;
        int stars = 0;
        foreach (int need in SaUIMgr.Current.lBaseData.stars)
        {
            if (score >= need)
                stars++;
        }
        if (stars == 0)
            stars = 1;
        SaUIMgr.Current.OpenPanel(levelCompleteP).GetComponent<GameLogicPanel>().InitPanel(stars);
    }

    /// <summary>
    /// The time or the moves ran out with goals open: the level is lost.
    /// </summary>
    public void PopAddCounter()
    {
        GameState = LogicState.Lose;
        SaUIMgr.Current.OpenPanel(gameOverP);
    }

    void AddGerm(int skin)
    {
        GermSpineControl germ = germPool.GetObject().GetComponent<GermSpineControl>();
        germ.InitGermSpine(skin);
        germListInGame.Add(germ);
    }

    /// <summary>
    /// After a germ's explosion: a new germ of its skin while the goal still wants more.
    /// </summary>
    public void RefreshGermProcess(int skin)
    {
        if (GameState == LogicState.Game && MrgGameTask.Instance.CanAddGerm(skin))
            AddGerm(skin);
    }

    /// <summary>
    /// A goal piece of a germ's colour was collected: one germ of that skin explodes and leaves a
    /// puddle on the board.
    /// </summary>
    public void GermHit(int skin)
    {
        foreach (GermSpineControl germ in germListInGame)
        {
            if (germ.skinIndex == skin && !germ.isHit)
            {
                germ.isHit = true;
                germ.GermBombProcess();
                GameObject water = Instantiate(filthWaterP);
                germFilthWaterListInGame.Add(water.GetComponent<GFilthyWater>());
                return;
            }
        }
    }
}
