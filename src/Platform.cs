using UnityEngine;

public class Platform : MonoBehaviour
{
}
