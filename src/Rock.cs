using UnityEngine;

/// <summary>
/// Bobs decor vertically around its start position at a random phase.
/// </summary>
public class Rock : MonoBehaviour
{
    public float time;
    public float sin;
    public float speed;
    public float str;

    public Vector2 start;
    // Start is called before the first frame update
    void Start()
    {
        // A random phase keeps several rocks from bobbing in sync.
        time = Random.Range(0f, 10f);
        start = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime * speed;
        sin = Mathf.Sin(time);
        transform.position = start + new Vector2(0, sin*str);
    }
}
