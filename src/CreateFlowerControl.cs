using UnityEngine;

/// <summary>
/// A flower that a full basket sends out; flowerScript is the basket.
/// </summary>
public class CreateFlowerControl : MonoBehaviour
{
    [HideInInspector]
    public GFlower flowerScript;
}
