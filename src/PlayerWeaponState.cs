/*
 * Lists a player weapon's states: unavailable, available, thrown or returning.
 */
using UnityEngine;

public enum PlayerWeaponState
{
    Unavailable, Available, Thrown, Returning
}
