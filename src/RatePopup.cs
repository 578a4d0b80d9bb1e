using UnityEngine;
using UnityEngine.Events;

public class RatePopup : MonoBehaviour
{
    private UnityAction onClose;

    public void Show(UnityAction action)
    {
        onClose = action;
        gameObject.SetActive(true);
    }

    // Button hook.
    public void Close()
    {
        gameObject.SetActive(false);
        onClose();
    }
}
