using UnityEngine;

/// <summary>
/// A number drawn with the art font; text is the string it shows.
/// </summary>
public class ArtText : MonoBehaviour
{
    public string text = "";
}
