/*
 * A board seat type that adds nothing to GISeat.
 */
using UnityEngine;

public class GSeat : GISeat
{
    public GSeat()
        : base()
    {

    }
}
