/*
 * Keeps the camera on the average position of the followed objects, smoothing toward it and
 * clamping it inside a rectangle. It also animates the orthographic size: the view starts at
 * startingSize × multiplier and eases back to normal while the object named Fade is not fading
 * out. During a fade-out it grows back to the multiplied size. A static camera skips all movement
 * but still zooms.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [Header("Is Static?")]
    public bool staticCamera;


    [Header("Constraints")]  
    public float UpperLimit;
    public float LowerLimit;
    public float RightLimit;
    public float LeftLimit;

    [Header("Offsets")]
    public float XOffset;
    public float YOffset;
    public float ZOffset;

    [Header("Movement")]
    public GameObject[] objectsToFollow;
    public float largestDistance;
    public float currentDistance;

    public float smoothTime;
    public float maxSpeed;

    [Header("Starting Zoom")]
    public float multiplier;
    private Rigidbody2D rb;
    private float startingSize;
    public float speed;
    private float percent = 1f;
    private Vector3 velocity;

    // Start is called before the first frame update
    void Start()
    {
        if (!staticCamera)
        {
            rb = GetComponent<Rigidbody2D>();
            Vector2 average = Vector2.zero;
            foreach (GameObject point in objectsToFollow)
            {
                average = new Vector2(average.x + point.transform.position.x, average.y + point.transform.position.y);
            }
            // With an empty list the camera keeps its placed position, and this check avoids
            // dividing by zero.
            if (objectsToFollow.Length != 0)
            {
                average /= objectsToFollow.Length;
                transform.position = average;
            }
        }

        startingSize = Camera.main.orthographicSize;
        // e.g. a scene size of 5 with multiplier 1.5 starts the view at 7.5.
        Camera.main.orthographicSize = startingSize * multiplier;
    }

    // Update is called once per frame
    void Update()
    {
        if (!staticCamera)
        {
            Movement();
        }

        // The Fade object is looked up by name every frame. Outside a fade-out, percent falls from
        // 1 to 0 at speed per second, and SmoothStep eases the size from the multiplied size back
        // to startingSize.
        if (GameObject.Find("Fade").GetComponent<FadeControl>().state != FadeControl.FadeState.fadingOut)
        {
            if (percent != 0f)
            {
                percent = Mathf.MoveTowards(percent, 0f, speed * Time.deltaTime);
                Camera.main.orthographicSize = Mathf.SmoothStep(startingSize, (startingSize * multiplier), percent);
            }
        }
        else
        {
            // During a fade-out, percent climbs back to 1, zooming out again.
            percent = Mathf.MoveTowards(percent, 1f, speed * Time.deltaTime);
            Camera.main.orthographicSize = Mathf.SmoothStep(startingSize, (startingSize * multiplier), percent);
        }
    }

    void Movement()
    {
        if (objectsToFollow.Length != 0)
        {
            //Manages average of object positions, that's the vast majority of the below method
            #region objects Average
            Vector2 average = Vector2.zero;
            foreach (GameObject point in objectsToFollow)
            {
                average = new Vector2(average.x + point.transform.position.x, average.y + point.transform.position.y);
            }
            average /= objectsToFollow.Length;
            #endregion

            //Takes the offset average of the objects positions and smooths towards it, keeping the velocity from frame to frame
            // The smoothing speed is never capped; the maxSpeed field is left as set.
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(average.x + XOffset, average.y + YOffset, ZOffset), ref velocity, smoothTime, Mathf.Infinity, Time.deltaTime);

            //Constraints to keep it within an area
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, LeftLimit, RightLimit), Mathf.Clamp(transform.position.y, LowerLimit, UpperLimit), ZOffset);
        }
    }

    /// <summary>
    /// Compares every pair of followed objects with the view's diagonal. If a pair is farther apart
    /// than the diagonal, it sets the orthographic size to that distance. largestDistance keeps the
    /// last such pair found, not necessarily the greatest.
    /// </summary>
    void Expand()
    {
        float height = Camera.main.orthographicSize * 2;
        float width = height * Camera.main.aspect;

        float diag = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));

        foreach (GameObject pointOne in objectsToFollow)
        {
            foreach (GameObject pointTwo in objectsToFollow)
            {
                currentDistance = Vector2.Distance(pointOne.transform.position, pointTwo.transform.position);

                if (currentDistance > diag)
                {
                    largestDistance = currentDistance;
                    print("hrof");
                }
            }
        }

        if (largestDistance > diag)
        {
            Camera.main.orthographicSize = largestDistance;
        }
    }
}
