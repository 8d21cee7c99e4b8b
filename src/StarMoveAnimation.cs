using UnityEngine;

/// <summary>
/// Added to a star image of the win panel: the star lands from three times its size.
/// </summary>
public class StarMoveAnimation : MonoBehaviour
{
    void Start()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = scale * 3f;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", scale, "time", 0.3f, "easeType", iTween.EaseType.easeInQuad));
    }
}
