/// <summary>
/// Marks a field that per-instance parameters may override.
/// </summary>
public class InstanceParameterAttribute : System.Attribute
{
}
