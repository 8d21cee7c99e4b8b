using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a dropping piece through the seats it passes.
/// </summary>
public class ElementMoveCtrl : MonoBehaviour
{
    public float seatTime = 0.1f;

    public void InitMove(List<Vector2> posInfo, bool isDoorTrans)
    {
        Vector2 last = posInfo[posInfo.Count - 1];
        Vector3 target = MgrGame.Instance.seats[(int)last.x][(int)last.y].position;
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", seatTime * posInfo.Count, "easeType", iTween.EaseType.linear));
    }
}
