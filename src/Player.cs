using UnityEngine;

public class Player : Singleton<Player>
{
    public static int HowManyCheckpointsReached;
    public static bool HasDiedOnce;
}
