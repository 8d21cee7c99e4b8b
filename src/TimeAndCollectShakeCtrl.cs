using UnityEngine;

/// <summary>
/// The shake of the counter or a goal icon: a quick swell and back.
/// </summary>
public class TimeAndCollectShakeCtrl : MonoBehaviour
{
    public void PlayShakeAnimation()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", 0.1f, "oncomplete", "ShakeBack"));
    }

    void ShakeBack()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1f));
    }
}
