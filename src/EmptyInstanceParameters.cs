using UnityEngine;

public class EmptyInstanceParameters : MonoBehaviour, IInstanceParameters
{
    public float GetFloat(string name, float defaultValue)
    {
        return defaultValue;
    }

    public bool GetBool(string name, bool defaultValue)
    {
        return defaultValue;
    }

    public int GetInt(string name, int defaultValue)
    {
        return defaultValue;
    }
}
