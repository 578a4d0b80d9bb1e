/*
 * Records a boss kill for achievements using the attached EnemyType, logging an error if there is
 * none, then completes the current level.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{

	public void CompleteLevel()
    {
        if (GetComponent<EnemyType>())
        {
            AchievementManager.INSTANCE.BossKill(GetComponent<EnemyType>().GetMyType());
        }
        else
        {
            Debug.LogError("boss didn't have a EnemyType.cs attached");
        }

        Singleton<LevelManager>.Instance.CompleteLevel();
    }
}
