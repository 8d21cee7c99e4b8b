using UnityEngine;

/// <summary>
/// A seat of the board; it registers itself on MgrGame at the row and column of its position.
/// </summary>
public class GISeat : MonoBehaviour
{
    public GSeatProperty propSeat = new GSeatProperty();

    protected void Awake()
    {
        Vector3 pos = transform.position;
        int row, column;
        GUtils.CalcIndex(ref pos, out row, out column);
        MgrGame.Instance.seats[row][column] = transform;
    }
}
