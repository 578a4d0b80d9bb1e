/*
 * Empty MonoBehaviour with no fields or logic, used only as a type on objects.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
}
