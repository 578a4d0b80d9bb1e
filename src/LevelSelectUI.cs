using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectUI : MonoBehaviour
{
    public static int CurrentLevelId;
    public static List<Level> LevelList = new List<Level>();

    public Text HeaderText;
}
