using UnityEngine;

public static class Utils
{
    /// <summary>
    /// A screen squarer than 1.4 (height over width) is a tablet's.
    /// </summary>
    public static bool IsIpad()
    {
        return (float)Screen.height / Screen.width < 1.4f;
    }
}
