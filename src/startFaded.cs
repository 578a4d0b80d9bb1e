/*
 * On enable, fades any attached Image to full alpha over 0.5 unscaled seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class startFaded : MonoBehaviour
{
    void OnEnable()
    {
        if (GetComponent<Image>())
            GetComponent<Image>().CrossFadeAlpha(1, 0.5f, true);
    }
}
