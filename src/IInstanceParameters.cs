public interface IInstanceParameters
{
    float GetFloat(string name, float defaultValue);
    bool GetBool(string name, bool defaultValue);
    int GetInt(string name, int defaultValue);
}
