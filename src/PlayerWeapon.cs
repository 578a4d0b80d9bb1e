using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    public PlayerWeaponState State;
}
