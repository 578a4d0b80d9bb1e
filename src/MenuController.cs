using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static Chapter LastChapter;
}
