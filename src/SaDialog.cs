using UnityEngine;

/// <summary>
/// Base of the pop-up panels. Subclasses hide these hooks with their own and chain in through base.
/// </summary>
public class SaDialog : MonoBehaviour
{
    protected void Start()
    {
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }
}
