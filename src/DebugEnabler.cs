using UnityEngine;

public static class DebugEnabler
{
    public static void Initialize()
    {
        Debug.unityLogger.logEnabled = Debug.isDebugBuild;
    }
}
