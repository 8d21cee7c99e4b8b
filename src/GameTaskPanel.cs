using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game power-up bar: Bg/ItemBack holds a slot per potion id, in id order, each with a Count text.
/// </summary>
public class GameTaskPanel : MonoBehaviour
{
    [HideInInspector]
    public bool bBoxOpening;

    public void initToolInfo()
    {
        Transform items = transform.Find("Bg/ItemBack");
        for (int i = 0; i < items.childCount; i++)
        {
            PotionModel pot = UIDatasMgr.GetInstance().GetPotionById(i + 1);
            Text count = items.GetChild(i).Find("Count").GetComponent<Text>();
            count.text = UIUserDatasMgr.GetPotionCountByName(pot.name).ToString();
        }
    }
}
