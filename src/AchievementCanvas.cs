using UnityEngine;

public class AchievementCanvas : MonoBehaviour
{
}
