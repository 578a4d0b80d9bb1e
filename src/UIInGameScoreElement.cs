using UnityEngine;
using UnityEngine.UI;

public class UIInGameScoreElement : MonoBehaviour
{
    public Text ScoreText;
    public Text TimeText;

    public void SetUp(int levelId, int score, string time)
    {
        ScoreText.text = score.ToString();
        TimeText.text = time;
    }
}
