/*
 * Serializable record of a tile range with its animation speed and SpriteTile animation type.
 */
using UnityEngine;

using System;

using System.Security.Cryptography;

[System.Serializable]
public struct AnimatedTileRange
{
    public int Set;
    public int Tile;
    public int Range;
    
    public float Speed;
    public SpriteTile.AnimType Type;
}
