using UnityEngine;

/// <summary>
/// The grass cutter's transfer: broken tiles fly into it while it has room; once full, the next
/// transfer pass clears the meadows in its row and empties it.
/// </summary>
public class GTrGrassCutter : GITransfer
{
    public int capacity = 5;
    [HideInInspector]
    public int progress;

    public bool HasRoom()
    {
        return progress < capacity;
    }

    /// <summary>
    /// One more tile; it lands after time.
    /// </summary>
    public void SetProgress(float time)
    {
        progress += 1;
    }

    public override bool Transfer()
    {
        if (progress < capacity)
            return false;
        progress = 0;
        int row = GetComponent<GIElement>().row;
        for (int column = 0; column < GUtils.Columns; column++)
        {
            foreach (GIElement element in MgrGame.Instance.elements[row][column].ToArray())
            {
                if (element is GMeadow)
                    element.BrokeEffectProcess(element);
            }
        }
        return true;
    }
}
