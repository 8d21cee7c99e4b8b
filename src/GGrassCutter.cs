/*
 * A board element whose Awake clears vanished and transed and disables removal by spade.
 */
using UnityEngine;

public class GGrassCutter : GIElement
{
    public GGrassCutter()
        : base()
    {

    }

    void Awake()
    {
        base.Awake();
        vanished = false;
        transed = false;
        canDisBySpade = false;
    }
}
