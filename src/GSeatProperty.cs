using System;

/// <summary>
/// Seat data: the sides pieces can pass (SeatPass), and the sides (top, bottom, left, right) that
/// have no wall.
/// </summary>
[Serializable]
public class GSeatProperty
{
    public GSeatPass SeatPass = GSeatPass.All;
    public bool top;
    public bool bottom;
    public bool left;
    public bool right;
}
