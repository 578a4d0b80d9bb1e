/*
 * Copies damage settings serialized in the Inspector into public properties on Awake, so runtime
 * code can change a source's values without editing the serialized fields.
 */
using UnityEngine;

public class DamageSource : MonoBehaviour
{
	[SerializeField]
    int damage;
    [SerializeField]
    bool causesExplosion;
    [SerializeField]
    bool isDamageOverTime;

    public bool isLightning;

    public int Damage { get; set; }
    public bool CausesExplosion { get; set; }
    public bool IsDamageOverTime { get; set; }
    public bool IsEnabled { get; set; }

    /// <summary>
    /// This runs inside AddComponent, so values assigned to the properties right after AddComponent
    /// override what is copied here.
    /// </summary>
    void Awake()
    {
        IsEnabled = true;
        Damage = damage;
        CausesExplosion = causesExplosion;
        IsDamageOverTime = isDamageOverTime;
    }
}
