// A plain stand-in for the BlurOptimized image effect from Unity's Standard Assets: a component that can be enabled and disabled; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
