/*
 * ResetValhalla moves rect back to the stored pos; Awake and OnEnable both call SetValhalla.
 */
using UnityEngine;

public class ResetValhallaScreen : MonoBehaviour
{
    public RectTransform rect;
    public Vector3 pos;
    void Awake()
    {
        SetValhalla();
    }

    private void OnEnable()
    {
        SetValhalla();
    }

    void SetValhalla()
    {
    }

    public void ResetValhalla()
    {
        rect.anchoredPosition = pos;
    }
}
