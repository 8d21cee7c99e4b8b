/// <summary>
/// Values shared between scenes: levelIndex is the global number (from 1) of the level being played.
/// </summary>
public class GGlobeVarible
{
    static GGlobeVarible instance = new GGlobeVarible();

    public static GGlobeVarible Instance
    {
        get { return instance; }
    }

    public int levelIndex = 1;
}
