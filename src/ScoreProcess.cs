using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level score: the broken pieces' singleScore added up, shown on the object's Text.
/// </summary>
public class ScoreProcess : MonoBehaviour
{
    [HideInInspector]
    public int score;

    public void InitScoreProcess()
    {
        score = 0;
        ShowScore();
    }

    public void AddScore(int add)
    {
        score += add;
        ShowScore();
    }

    void ShowScore()
    {
        Text text = GetComponent<Text>();
        if (text != null)
            text.text = score.ToString();
    }
}
