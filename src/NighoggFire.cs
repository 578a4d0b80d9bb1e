using UnityEngine;

public class NighoggFire : MonoBehaviour
{
    public void Explode()
    {
        Destroy(gameObject);
    }
}
