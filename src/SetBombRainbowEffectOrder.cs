/*
 * Puts this object's renderer in the element sorting layer at order 100 on Start.
 */
using UnityEngine;

public class SetBombRainbowEffectOrder : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<Renderer>().sortingLayerName = "element";
        gameObject.GetComponent<Renderer>().sortingOrder = 100;
    }
}
