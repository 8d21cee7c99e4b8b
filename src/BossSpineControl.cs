using UnityEngine;
using Spine.Unity;

/// <summary>
/// The boss beside the goals of a bottle level.
/// </summary>
public class BossSpineControl : MonoBehaviour
{
    public void InitBoss()
    {
        SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
        anim.state.SetAnimation(0, "idle", true);
    }
}
