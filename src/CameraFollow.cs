/*
 * Smoothly moves the camera toward the player plus an offset each frame, clamped to X and Y
 * bounds. The target drops lower as the player climbs above startY, scaled by extraYStrength.
 * While centerOnThor or onBoss is set, the horizontal part of the offset eases to zero; otherwise
 * the offset eases back to the value saved in Start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Vector2 offset = Vector2.zero;
    private Vector2 centered;

    [SerializeField]
    private float speed = 1f;
    private Vector2 SavedOffset;
    public Vector2 extraYOffset;
    public float startY;
    public float maxYOffset;
    public float extraYStrength;
    private Transform playerTransform;

    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;

    private Vector3 TargetPosition
    {
        get
        {
            // This is the fraction of the way from startY to maxYOffset the player has climbed,
            // floored at zero but not capped. With the Start values, a player at y 14.19 gives
            // 0.5, which moves the target down by half of extraYStrength.
            float maxOffsetRange = maxYOffset - startY;
            float playerHeightInRange = Singleton<Player>.Instance.transform.position.y - startY;
            float percentOfRangeY = playerHeightInRange / maxOffsetRange;
            if (percentOfRangeY < 0)
            {
                percentOfRangeY = 0;
            }
            extraYOffset = Vector2.down * extraYStrength * percentOfRangeY;

            Vector3 target = playerTransform.position + (Vector3)offset + (Vector3)extraYOffset;            
            target.z = transform.position.z;

            return target;
        }
    }
    private bool centerOnThor = false;
    public bool onBoss;
    public int levelId;

    void Awake()
    {       
        playerTransform = Singleton<Player>.Instance.transform;
    }

    private void OnBoss()
    {
        onBoss = true;
    }

	void Start ()
    {
        transform.position = getInitialTargetPosition();
       
        centered = new Vector2(0, offset.y);
        SavedOffset = offset;
        startY = 3.38f;
        maxYOffset = 25f;
       
	}
    public void setCameraStrength(float val)
    {
        extraYStrength = val;
    }

    public void UpdateRange(int mapSize)
    {
        // With aspect 16/9 this is 12, so a mapSize of 100 gives MinX 12 and MaxX 87.
        float cameraHalfWidth = 6.75f * this.GetComponent<Camera>().aspect;
        MaxX = mapSize - cameraHalfWidth - 1;
        MinX = cameraHalfWidth;    
    }

    void Update()
    {
        // Each frame covers a fraction speed*deltaTime of the remaining distance before clamping.
        // The offset easing below only changes the target on the next frame.
        Vector3 adjustedPosition = Vector3.Lerp(transform.position, TargetPosition, speed * Time.deltaTime);
        adjustedPosition.x = Mathf.Clamp(adjustedPosition.x, MinX, MaxX);
        adjustedPosition.y = Mathf.Clamp(adjustedPosition.y, MinY, MaxY);
        transform.position = adjustedPosition;
      

       if(centerOnThor || onBoss)
        {
            offset = Vector2.Lerp(offset, centered, Time.deltaTime);
        }
        else
        {
            offset = Vector2.Lerp(offset, SavedOffset, Time.deltaTime);
        }
    }  

    private Vector3 getInitialTargetPosition ()
    {
        Vector3 target = playerTransform.position + (Vector3) offset;
        target.z = transform.position.z;
        return target;
    }

    public void CenterOnThor(bool tf)
    {
        centerOnThor = tf;
    }
}
