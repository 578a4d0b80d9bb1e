using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Chapter : ScriptableObject
{
    public List<AudioClip> Songs;
}
