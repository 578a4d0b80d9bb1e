using UnityEngine;

public class HideOnAndroid : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(false);
    }
}
