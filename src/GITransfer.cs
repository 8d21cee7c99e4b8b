using UnityEngine;

/// <summary>
/// A rule of the transfer pass that follows each vanish; it registers itself on MgrGame.
/// Transfer returns true when it moved something.
/// </summary>
public abstract class GITransfer : MonoBehaviour
{
    protected void Awake()
    {
        MgrGame.Instance.transferList.Add(this);
    }

    public abstract bool Transfer();
}
