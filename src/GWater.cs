/*
 * A board water element with a direction, made non-vanishing, non-transed and spade-proof in
 * Awake.
 */
using UnityEngine;

public class GWater : GIElement
{

	public GSeatPass dir;
    public GWater()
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
