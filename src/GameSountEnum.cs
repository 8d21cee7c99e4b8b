/// <summary>
/// Indexes of SaUIMgr.gameSound.
/// </summary>
public enum GameSountEnum
{
    GEM_BOOM = 2,
    RED_TIP = 3,
    RED_STEP = 4
}
