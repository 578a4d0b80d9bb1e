/*
 * Button handler that clears all achievements through the AchievementManager singleton.
 */
using UnityEngine;

public class ResetAchievements : MonoBehaviour
{
    public void Pressed()
    {
        AchievementManager.INSTANCE.ResetAllAchievements();
    }
}
