/// <summary>
/// The reward confirm panel that SaUIMgr.SetConfirmPanel opens; closing it calls closeCall.
/// </summary>
public class ConfirmPanel : SaDialog
{
    public ArtText coinsText;
    public int type;
    public CloseCallFun closeCall;

    public void OnClose()
    {
        SaUIMgr.Current.PlayCloseSound();
        if (closeCall != null)
        {
            closeCall.Invoke();
        }
        Destroy(gameObject);
    }
}
