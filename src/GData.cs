/// <summary>
/// The four areas above the mouth where germs are placed: centre (x, y) and half size (x, y).
/// </summary>
public static class GData
{
    public static float[,] germAreaPos = { { -1.6f, 4.6f }, { -0.55f, 4.6f }, { 0.55f, 4.6f }, { 1.6f, 4.6f } };
    public static float[,] germArea = { { 0.45f, 0.5f }, { 0.45f, 0.5f }, { 0.45f, 0.5f }, { 0.45f, 0.5f } };
}
