using System;
using UnityEngine;

/// <summary>
/// Moves a UI object toward its target one step each time MrgGameTask calls it; on arrival it
/// leaves MrgGameTask.uiObjMoveList and calls arrive.
/// </summary>
public class UiGameObjectMoveCtrl : MonoBehaviour
{
    public float step = 1f;
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public Action arrive;

    public void MoveUiGameObjProcess()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        if (transform.position == target.position)
        {
            MrgGameTask.Instance.RemoveUiObjFromList(this);
            if (arrive != null)
                arrive();
        }
    }
}
