/*
 * Blocks player control while this object is enabled and releases it on disable; ReverseLogic
 * swaps the two signals.
 */
using UnityEngine;

public class BlockInputWhenActive : MonoBehaviour
{
    public bool ReverseLogic;
    private PlayerDispatcher Dispatcher;

    public void OnEnable()
    {
        Dispatcher = Singleton<Player>.Instance.GetComponent<PlayerDispatcher>();
        Dispatcher.ControlBlockToggled.Invoke(!ReverseLogic);
    }

    public void OnDisable()
    {
        Dispatcher.ControlBlockToggled.Invoke(ReverseLogic);
    }
}
