using UnityEngine;

public class EnemyScore : MonoBehaviour
{
    [SerializeField]
    private int score;

    void Awake()
    {
        GetComponent<CharacterHP>().CharacterDied.AddListener(OnCharacterDied);
    }

    public void setScore(int newScore)
    {
        score = newScore;
    }

    private void OnCharacterDied()
    {
        PlayerPrefs.SetInt("currentscore", PlayerPrefs.GetInt("currentscore", 0) + score);
    }
}
