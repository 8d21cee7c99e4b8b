using System;

/// <summary>
/// A direction on the board, or as flags the sides of a seat that pieces can pass.
/// Up is toward row 0.
/// </summary>
[Flags]
public enum GSeatPass
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 4,
    Right = 8,
    All = 15
}
