using UnityEngine;

/// <summary>
/// A piece's move to a position over a time with an ease, played through MgrGame.AddAnimate.
/// </summary>
public class GAniMoveToPos
{
    Vector3 pos;
    GameObject obj;
    float time;
    string easeType;

    public GAniMoveToPos(Vector3 pos, GameObject obj, float time, string easeType)
    {
        this.pos = pos;
        this.obj = obj;
        this.time = time;
        this.easeType = easeType;
    }

    public void Play()
    {
        iTween.MoveTo(obj, iTween.Hash("position", pos, "time", time, "easeType", easeType));
    }
}
