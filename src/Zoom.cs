/*
 * Eases a camera's orthographic size toward a target 1.5 units smaller, or back to its starting
 * size, depending on the flag DoZoom sets.
 */
using UnityEngine;

public class Zoom : MonoBehaviour 
{
	public Camera cam;
	public bool zoom;

	public float startVal;
	public float closer;

	// Use this for initialization
	void Start () 
	{
		cam = GetComponent<Camera>();

		startVal = cam.orthographicSize;
		closer = startVal - 1.5f;

		zoom = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Unscaled delta time keeps the easing moving when Time.timeScale is low; each frame
        // closes that fraction of the remaining gap.
        if (zoom)
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, closer, Time.unscaledDeltaTime);
        else
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, startVal, Time.unscaledDeltaTime);
    }

	public void DoZoom(bool tf)
	{
		zoom = tf;
	}
}
