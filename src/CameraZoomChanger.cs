/*
 * Lets the mouse wheel zoom the main camera within limits set relative to its starting size, the
 * right mouse button drag the view, and R glide this object back to its start position.
 */
using UnityEngine;

public class CameraZoomChanger : MonoBehaviour
{

    public float sensitivity;
    public float speed;
    public float minMultiplier;
    public float maxMultiplier;

    public float slowSpeed;

    private float startZoom;
    private float targetSize;

    private void Awake()
    {
        startZoom = Camera.main.orthographicSize;
        targetSize = Camera.main.orthographicSize;
        startPos = transform.position;
    }

    void LateUpdate()
    {
        ScrollZoom();

        ClickDrag();
    }

    private Vector3 origin;
    private Vector3 difference;
    private Vector2 shrinking;
    private Vector3 startPos;
    private bool glidingBack = false;

    void ClickDrag()
    {
        // After R is pressed, glidingBack stays true, and each frame moves 10% of the remaining way
        // to startPos until it is within 0.5 on x and 0.2 on y.
        if (Input.GetKeyDown(KeyCode.R) || glidingBack == true)
		{
            transform.position = Vector3.Lerp(transform.position, startPos, 0.1f);

            if (Mathf.Abs(transform.position.x - startPos.x) <= 0.5f && Mathf.Abs(transform.position.y - startPos.y) <= 0.2f)
            {
                glidingBack = false;
            }
            else
            {
                glidingBack = true;
            }
		}
        else if (Input.GetMouseButtonDown(1))
        {
            origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(1))
        {
            // Moves the camera so the world point grabbed at the press stays under the cursor.
            difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Camera.main.transform.position;
            Camera.main.transform.position = origin - difference;
        }

        
    }

    void ScrollZoom()
    {
        // Each scroll step scales the target by 1 − delta × sensitivity, e.g. 0.1 on a size of 5
        // gives 4.5. The clamp runs before smoothing, so the camera never eases past the limits.
        targetSize -= Input.mouseScrollDelta.y * sensitivity * targetSize;
        targetSize = Mathf.Clamp(targetSize, startZoom * minMultiplier, startZoom * maxMultiplier);
        Camera.main.orthographicSize = Mathf.SmoothStep(Camera.main.orthographicSize, targetSize, speed);
    }
}
