/// <summary>
/// Which saved value changed, for SaUIMgr.refreshUI.
/// </summary>
public enum RefreshUIType
{
    Coins,
    Hearts
}
