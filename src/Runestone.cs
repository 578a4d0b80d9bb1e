using UnityEngine;

public class Runestone : MonoBehaviour
{
    public static Runestone ActiveRunestone;
    public static Vector3 ActiveRunestonePos;

    public bool Default;

    void Awake()
    {
        // The level's starting stone is active from the start and not counted as a checkpoint.
        if (Default)
        {
            ActiveRunestone = this;
            ActiveRunestonePos = transform.position;
        }
    }

    public void Activate()
    {
        if (ActiveRunestone != this)
        {
            ActiveRunestone = this;
            ActiveRunestonePos = transform.position;
            Player.HowManyCheckpointsReached++;
            AchievementManager.INSTANCE.ReachedCheckpoint();
        }
    }

    public static void Reset()
    {
        ActiveRunestone = null;
    }
}
