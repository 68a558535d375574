/*
 * Moves the object every frame along a circle of the given radius, centred on its parent or on a
 * fixed world point, and spins it about z. The position comes from absolute game time, so
 * instances with the same speed stay in step no matter when they were enabled.
 */
using UnityEngine;

public class MoveInCircle : MonoBehaviour
{
    public float radius;
    public float speed;

    public float rotationSpeed;

    public Vector2 origin;

    public bool isInverted;

    public bool originAtParent;

    private float rotation;

    public bool collectible;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Inverted puts cosine on x, so the path starts on the right and turns counterclockwise.
        // Otherwise sine on x starts at the top and turns clockwise.
        if (isInverted)
        {
            if (originAtParent)
            {
                transform.position = (Vector2)transform.parent.position + new Vector2(Mathf.Cos(Time.time * speed) * radius, Mathf.Sin(Time.time * speed) * radius);
            }
            else
            {
                transform.position = origin + new Vector2(Mathf.Cos(Time.time * speed) * radius, Mathf.Sin(Time.time * speed) * radius);
            }
        }
        else
        {
            if (originAtParent)
            {
                transform.position = (Vector2)transform.parent.position + new Vector2(Mathf.Sin(Time.time * speed) * radius, Mathf.Cos(Time.time * speed) * radius);
            }
            else
            {
                transform.position = origin + new Vector2(Mathf.Sin(Time.time * speed) * radius, Mathf.Cos(Time.time * speed) * radius);
            }
        }

        // rotation grows by 120 per second and rotationSpeed scales it, so the spin is 120 ×
        // rotationSpeed degrees per second.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation * rotationSpeed));
        rotation += Time.deltaTime * 120;
    }
}
