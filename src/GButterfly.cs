using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A butterfly on a piece: after a vanish it rises a row; a new one waits a turn first.
/// </summary>
public class GButterfly : MonoBehaviour
{
    public bool isNewFly;
    [HideInInspector]
    public bool isRise;

    /// <summary>
    /// Changes seats with the piece in the row above, where there is a seat.
    /// </summary>
    public void RiseUp()
    {
        isRise = true;
        GIElement element = GetComponent<GIElement>();
        int row = element.row - 1;
        if (row < 0 || MgrGame.Instance.seats[row][element.column] == null)
            return;
        List<GIElement> above = MgrGame.Instance.elements[row][element.column];
        element.ChangeElemProcess(above.Count > 0 ? above[0] : null, element, false, GSeatPass.Up);
    }
}
