using UnityEngine;

public class AchievementScreen : MonoBehaviour
{
    public GameState lastState;

    void Awake()
    {
        GameConfig.SetupBackButton(GameState.Achievements, Back);
    }

    public void Back()
    {
        gameObject.SetActive(false);
        GameConfig.SetState(lastState);
    }
}
