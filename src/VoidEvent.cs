using UnityEngine.Events;

[System.Serializable]
public class VoidEvent : UnityEvent
{
}
