using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flower that a full basket sends out; flowerScript is the basket. It flies to a tile on top of
/// a seat of the board and breaks it as a hit does.
/// </summary>
public class CreateFlowerControl : MonoBehaviour
{
    [HideInInspector]
    public GFlower flowerScript;

    GElement target;

    void Start()
    {
        List<GElement> tiles = new List<GElement>();
        foreach (List<GIElement>[] row in MgrGame.Instance.elements)
        {
            foreach (List<GIElement> seat in row)
            {
                if (seat.Count > 0 && seat[0] is GElement)
                    tiles.Add((GElement)seat[0]);
            }
        }
        if (tiles.Count == 0)
        {
            Destroy(gameObject);
            return;
        }
        target = tiles[Random.Range(0, tiles.Count)];
        MgrGame.Instance.AddAnimate(new GAniMoveToPos(target.transform.position, gameObject, 0.2f, "easeInCubic"));
        Invoke("Land", 0.2f);
    }

    void Land()
    {
        if (target != null)
            target.BrokeEffectProcess(target);
        Destroy(gameObject);
    }
}
