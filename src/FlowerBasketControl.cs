using UnityEngine;

/// <summary>
/// The basket's spine shown after a hit in place of its sprite; element is the basket.
/// </summary>
public class FlowerBasketControl : MonoBehaviour
{
    [HideInInspector]
    public GFlower element;

    void Start()
    {
        Spine.Unity.SkeletonAnimation anim = GetComponent<Spine.Unity.SkeletonAnimation>();
        if (anim != null && element != null)
            anim.state.SetAnimation(0, element.GetClearAnimateName(true), false);
    }
}
