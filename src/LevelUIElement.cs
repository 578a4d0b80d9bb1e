using System.Collections.Generic;
using UnityEngine;

public class LevelUIElement : MonoBehaviour
{
    public List<Achievement> achievements;
    public GameObject Subtitle;
    public int ID;
}
