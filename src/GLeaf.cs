/*
 * A static element whose Awake clears vanished and transed and disables removal by spade.
 */
using UnityEngine;

public class GLeaf : GIElement
{
    public GLeaf()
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

    void Start()
    {
        base.Start();

    }

}
