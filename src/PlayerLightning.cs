using UnityEngine;

public class PlayerLightning : MonoBehaviour
{
    public bool UsingLightningNow;
}
