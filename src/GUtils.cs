using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Board helpers: seat geometry (10 rows from the top by 9 columns), passes, and how a piece leaves
/// the board (counted toward a goal and the score).
/// </summary>
public static class GUtils
{
    public const int Rows = 10;
    public const int Columns = 9;
    public const float CellSize = 0.7f;
    public const float Left = -2.8f;
    public const float Top = 3.15f;

    /// <summary>
    /// The seat nearest to pos; pos is moved onto the seat.
    /// </summary>
    public static void CalcIndex(ref Vector3 pos, out int row, out int column)
    {
        column = Mathf.RoundToInt((pos.x - Left) / CellSize);
        row = Mathf.RoundToInt((Top - pos.y) / CellSize);
        pos = new Vector3(Left + column * CellSize, Top - row * CellSize, pos.z);
    }

    public static Vector3 SeatPosition(int row, int column)
    {
        return new Vector3(Left + column * CellSize, Top - row * CellSize, 0f);
    }

    public static bool InBoard(int row, int column)
    {
        return row >= 0 && row < Rows && column >= 0 && column < Columns;
    }

    public static void NextSeat(GSeatPass dir, int row, int column, out int nextRow, out int nextColumn)
    {
        nextRow = row + (dir == GSeatPass.Down ? 1 : dir == GSeatPass.Up ? -1 : 0);
        nextColumn = column + (dir == GSeatPass.Right ? 1 : dir == GSeatPass.Left ? -1 : 0);
    }

    public static GSeatPass Opposite(GSeatPass dir)
    {
        switch (dir)
        {
            case GSeatPass.Up: return GSeatPass.Down;
            case GSeatPass.Down: return GSeatPass.Up;
            case GSeatPass.Left: return GSeatPass.Right;
            case GSeatPass.Right: return GSeatPass.Left;
        }
        return GSeatPass.None;
    }

    /// <summary>
    /// A piece can go from a seat with passes from to one with passes to in direction dir when the
    /// first is open that way and the second is open back.
    /// </summary>
    public static bool canBlankThrough(GSeatPass from, GSeatPass to, GSeatPass dir)
    {
        return (from & dir) != 0 && (to & Opposite(dir)) != 0;
    }

    public static Vector2 GetUiPos(Vector3 pos)
    {
        return new Vector2(pos.x, pos.y);
    }

    public static void SetActiveSafe(GameObject obj, bool active)
    {
        if (obj != null)
            obj.SetActive(active);
    }

    public static void ElementDestoryByVanish(GIElement element)
    {
        CountElement(element);
        Object.Destroy(element.gameObject);
    }

    public static void ElementDoScaleToDismiss(GIElement element)
    {
        CountElement(element);
        iTween.ScaleTo(element.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f));
        Object.Destroy(element.gameObject, 0.3f);
    }

    /// <summary>
    /// Plays the piece's clear animation on its spine prefab, if one is there, and removes it.
    /// </summary>
    public static void AddClearSpine(GIElement element)
    {
        CountElement(element);
        GameObject prefab = Resources.Load(element.GetSpineName(true), typeof(GameObject)) as GameObject;
        if (prefab != null)
        {
            GameObject spine = Object.Instantiate(prefab);
            spine.transform.position = element.transform.position;
            spine.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, element.GetClearAnimateName(true), false);
            Object.Destroy(spine, 1f);
        }
        Object.Destroy(element.gameObject);
    }

    /// <summary>
    /// Adds the piece's score, and counts it toward a goal of the level that still wants it: its
    /// icon flies to the goal, and a germ of that colour is hit.
    /// </summary>
    static void CountElement(GIElement element)
    {
        MrgGameTask task = MrgGameTask.Instance;
        task.scoreProcess.AddScore(element.singleScore);
        int taskId = element.GetTaskId();
        int taskIndex = -1;
        if (taskId == SaUIMgr.Current.lBaseData.taskId1)
            taskIndex = 0;
        else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
            taskIndex = 1;
        if (taskIndex == -1 || taskIndex >= task.needNum.Count || task.getTaskElementNumFlag[taskIndex] >= task.needNum[taskIndex])
            return;
        task.getTaskElementNumFlag[taskIndex] += 1;
        MgrGame.Instance.GermHit(MgrGame.Instance.germIndex[taskIndex]);

        GameObject eleUi = MgrGame.Instance.collectPool.GetObject();
        RectTransform rectTrans = eleUi.GetComponent<RectTransform>();
        rectTrans.SetParent(task.taskbg.rectTransform.parent, false);
        rectTrans.position = element.transform.position;
        eleUi.GetComponent<Image>().sprite = (taskIndex == 1 ? task.taskImage2 : task.taskImage1).sprite;
        eleUi.GetComponent<ElememtUi>().UiElementDoAnimate(taskIndex, 1);
    }
}
