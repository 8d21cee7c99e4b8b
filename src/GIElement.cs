using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the board's pieces. A piece placed in the scene registers itself on MgrGame at the seat
/// of its position; the flags tell how the board treats it.
/// </summary>
public class GIElement : MonoBehaviour
{
    [HideInInspector] public int row;
    [HideInInspector] public int column;
    [HideInInspector] public GISeat seat;
    [HideInInspector] public GDrinkBottle milk;
    [HideInInspector] public GElement gElement;
    [HideInInspector] public GAnimatorCtrl animatorCtrl;

    // Whether it breaks when hit, drops into empty seats, can be swapped, can be removed by the
    // spade or changed by magic, and lets pieces pass over grass.
    [HideInInspector] public bool vanished = true;
    [HideInInspector] public bool transed = true;
    [HideInInspector] public bool exchanged;
    [HideInInspector] public bool canDisBySpade = true;
    [HideInInspector] public bool canChangeByMabic;
    [HideInInspector] public bool isCrossGrass;
    // Higher priority lies nearer the top of its seat.
    [HideInInspector] public int priority;

    public bool isLock;
    public int collectIndex;
    [HideInInspector] public int singleScore;

    protected void Awake()
    {
        milk = GetComponent<GDrinkBottle>();
        gElement = GetComponent<GElement>();
        animatorCtrl = new GAnimatorCtrl();
        Vector3 pos = transform.position;
        GUtils.CalcIndex(ref pos, out row, out column);
        if (!GUtils.InBoard(row, column) || MgrGame.Instance.seats[row][column] == null)
            return;
        seat = MgrGame.Instance.seats[row][column].GetComponent<GISeat>();
        if (transform.parent != null)
            MgrGame.Instance.AddGElement(row, column, this);
    }

    protected void Start()
    {
    }

    public void ResetObjPos()
    {
        transform.position = MgrGame.Instance.seats[row][column].position;
    }

    public void DeleteElement()
    {
        MgrGame.Instance.elements[row][column].Remove(this);
    }

    public void RemoveEleDelayTime(float time)
    {
        Destroy(gameObject, time);
    }

    /// <summary>
    /// The piece that moves when this seat is part of a swap, or null.
    /// </summary>
    public virtual GIElement GetMoveElement()
    {
        return exchanged ? this : null;
    }

    public GIElement GetVanishElement()
    {
        return gElement;
    }

    /// <summary>
    /// A bomb among the two swapped pieces is set off (its bombElem is the other piece).
    /// </summary>
    public bool moveBombProcess(GIElement moveToElement, GIElement moveTouchElement)
    {
        bool isBomb = false;
        if (moveToElement != null && moveToElement.gElement != null && moveToElement.gElement.cBombIndex > 0)
        {
            moveToElement.gElement.bombElem = moveTouchElement;
            isBomb = true;
        }
        if (moveTouchElement != null && moveTouchElement.gElement != null && moveTouchElement.gElement.cBombIndex > 0)
        {
            moveTouchElement.gElement.bombElem = moveToElement;
            isBomb = true;
        }
        return isBomb;
    }

    /// <summary>
    /// Marks the tile swapped in: in a run of four or more it stays as a bomb.
    /// </summary>
    public void BombLevelUp()
    {
        if (gElement != null)
            gElement.isTouched = true;
    }

    /// <summary>
    /// moveTouchElement goes to the seat in direction dir and moveToElement, if any, comes to its seat.
    /// </summary>
    public void ChangeElemProcess(GIElement moveToElement, GIElement moveTouchElement, bool isBomb, GSeatPass dir)
    {
        MgrGame mgr = MgrGame.Instance;
        int fromRow = moveTouchElement.row, fromColumn = moveTouchElement.column, toRow, toColumn;
        GUtils.NextSeat(dir, fromRow, fromColumn, out toRow, out toColumn);
        mgr.MoveElement(moveTouchElement, toRow, toColumn);
        mgr.AddAnimate(new GAniMoveToPos(mgr.seats[toRow][toColumn].position, moveTouchElement.gameObject, 0.2f, "linear"));
        if (moveToElement != null)
        {
            mgr.MoveElement(moveToElement, fromRow, fromColumn);
            mgr.AddAnimate(new GAniMoveToPos(mgr.seats[fromRow][fromColumn].position, moveToElement.gameObject, 0.2f, "linear"));
        }
    }

    /// <summary>
    /// Plays the effect prefab at path (under Resources) on the piece.
    /// </summary>
    public void AddLifeChangeAnimation(string path, GIElement element)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        if (prefab == null)
            return;
        GameObject effect = Instantiate(prefab);
        effect.transform.position = element.transform.position;
        Destroy(effect, 1f);
    }

    public virtual void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
    {
    }

    public virtual void BrokeEffectProcess(GIElement element)
    {
    }

    /// <summary>
    /// The goal this piece counts for; -1 for none.
    /// </summary>
    public virtual int GetTaskId()
    {
        return -1;
    }

    public virtual int GetTaskUiIconId()
    {
        return -1;
    }

    public virtual string GetSpineName(bool isTop)
    {
        return "ElementSpine/" + GetType().Name;
    }

    public virtual string GetClearAnimateName(bool isTop)
    {
        return "clear";
    }

    /// <summary>
    /// The piece drops through the seats in posInfo (row, column) in time.
    /// </summary>
    public virtual void AddEnterSpine(GIElement elem, float time, List<Vector2> posInfo, bool isDoorTrans)
    {
        Vector2 last = posInfo[posInfo.Count - 1];
        MgrGame.Instance.AddAnimate(new GAniMoveToPos(MgrGame.Instance.seats[(int)last.x][(int)last.y].position, gameObject, time, "linear"));
    }
}
