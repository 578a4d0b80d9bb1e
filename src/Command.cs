/*
 * Enumerates four commands: turning, attacking, jumping and striking lightning.
 */
using UnityEngine;

using System.Security.Cryptography;

public enum Command
{
    Turn, Attack, Jump, StrikeLightning
}
