/*
 * A puddle that places itself at a random usable board seat, grows in, stays for 30 to 39 seconds,
 * then shrinks and fades away before destroying itself. A seat is usable when it and its
 * neighbouring seats exist inside the board and no puddle in the manager's list lies within 1.2
 * units of it on both axes. These steps run as a chain of Start, iTween completions and Invoke.
 */
using UnityEngine;
using Spine.Unity;

public class GFilthyWater : MonoBehaviour
{
    public Sprite[] filthWaterSprite;
    float time = 1.0f;
    // Use this for initialization
    void Start()
    {
       bool flagPostion = true;
       int row  = Random.Range(0, GUtils.Rows); //Random.Range  返回数是按照下限取值 上限不取值 范围是0到9
       int column = Random.Range(0, GUtils.Columns);


       // Random seats are drawn until one passes CheckPostionCanUse.
       while(flagPostion)
        {
            if (CheckPostionCanUse(row, column))
                flagPostion = false;
            else
            {
                row = Random.Range(0, GUtils.Rows);
                column = Random.Range(0, GUtils.Columns);
            }          
        }

        Vector3 pos = MgrGame.Instance.seats[row][column].position;   //得到的是棋盘Seat的位置
        // The puddle sits 0.32 units to the right of and below the seat's centre.
        Vector3 puddlePos = new Vector3(pos.x + 0.32f, pos.y - 0.32f, pos.z);
        transform.position = puddlePos;

        transform.parent = MgrGame.Instance.elementLayer.transform;

        int createRandIndex = Random.Range(0, 3);     //Random.Range 返回数是按照下限取值上限不取值 范围是0到2

        gameObject.GetComponent<SpriteRenderer>().sprite = filthWaterSprite[createRandIndex];

        // This small starting scale is what FilthyWaterFadeIn grows from.
        transform.localScale = new Vector3(0.25f, 0.25f, 0.5f);

        FilthyWaterFadeIn();
    }

    private bool CheckPostionCanUse(int row, int column)
    {
        if (MgrGame.Instance.seats[row][column] == null) return false;

        int _row = row;
        int _column = column;


        for (int i = 0; i < 5; i++)
        {
            // Checks the seats below and above, then the row above one column to the left and right
            // (the row offset of i 1 stays).
            if (i == 0)
                _row = row + 1;
            else if (i == 1)
                _row = row - 1;
            else if (i == 2)
                _column = column - 1;
            else if (i == 3)
                _column = column + 1;
            else if (i == 4)
            {
                _row = row - 1;
                _column = column + 1;
            }

            // A neighbour outside the board or with no seat rejects the seat, so seats on the
            // first or last row or column are never picked.
            if (_row < 0 || _row >= GUtils.Rows || _column < 0 || _column >= GUtils.Columns)
                return false;

            if (MgrGame.Instance.seats[_row][_column] == null)
                return false;
        }

        for (int i = 0; i < MgrGame.Instance.germFilthWaterListInGame.Count; i++)         //判断是否会与脏水生成脏水点重叠
        {
            Vector3 puddlePos = MgrGame.Instance.germFilthWaterListInGame[i].transform.position;
            Vector3 seatPos = MgrGame.Instance.seats[row][column].position;

            float x =  puddlePos.x - seatPos.x;
            float y = puddlePos.y - seatPos.y;
            float dis = 1.2f;

            x = x >= 0 ? x : -x;
            y = y >= 0 ? y : -y;

            // For example, a puddle 0.9 units right and 0.5 units up from the seat's centre
            // rejects the seat, while one 1.3 units to the right does not.
            if (x < dis && y < dis)
                return false;
        }

        return true;
    }

    void FilthyWaterFadeIn()
    {
        // The final scale is 0.6, 0.7 or 0.8, because the integer draw is 6, 7 or 8.
        float scaleRuntime = Random.Range(6, 9) / 10.0f;
        Vector3 scale = new Vector3(scaleRuntime, scaleRuntime, 1.0f);

        // iTween sends StartCounter to this object when the growth finishes.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", time, "easeType", "easeOutCubic", "loopType", "none", "oncomplete", "StartCounter"
             , "oncompletetarget", this.gameObject));
    }

    void StartCounter()
    {
        // The delay is a whole number of seconds from 30 to 39.
        float _time = Random.Range(30, 40);
        Invoke("FilthyWaterFadeOut", _time);
    }

    public void FilthyWaterFadeOut()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f,0f,0f), "time", time, "easeType", "easeOutCubic", "loopType", "none", "oncomplete", "DestoryFilthyWater"
             , "oncompletetarget", this.gameObject));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", time, "easeType", "easeOutCubic", "loopType", "none"));

        // The puddle leaves the list as soon as fading starts, so a new puddle may be placed near
        // it while it is still fading.
        RemoveFromList();
    }

    void RemoveFromList()
    {
        for (int i = 0; i < MgrGame.Instance.germFilthWaterListInGame.Count; i++)
        {
            // Only the first matching entry is removed.
            if (MgrGame.Instance.germFilthWaterListInGame[i] == this)
            {
                MgrGame.Instance.germFilthWaterListInGame.RemoveAt(i);
                break;
            }
        }
    }

    void DestoryFilthyWater()
    {
        Destroy(gameObject);
    }

}
