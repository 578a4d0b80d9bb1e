using UnityEngine.Events;

[System.Serializable]
public class BoolEvent : UnityEvent<bool>
{
}
