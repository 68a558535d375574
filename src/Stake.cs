/*
 * Each physics step, moves the stake between two points by an activation object's percentToEnd,
 * either linearly or eased. It then adds its rigidbody velocity to every child that has a
 * Rigidbody2D.
 */
using UnityEngine;

public class Stake : MonoBehaviour
{
    [Header("Movement")]
    public bool smoothstep;

    [Header("Activation")]
    public GameObject activationObject;
    public Vector2 unactivated;
    public Vector2 activated;

    Rigidbody2D rb;
    ButtonBehavior button;
    ToggleBehavior toggle;
    bool usingButton;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        ButtonBehavior buttonCheck;
        // ButtonBehavior takes priority; any other activation object must carry ToggleBehavior.
        if (activationObject.TryGetComponent<ButtonBehavior>(out buttonCheck))
        {
            button = activationObject.GetComponent<ButtonBehavior>();
            usingButton = true;
        } else
        {
            toggle = activationObject.GetComponent<ToggleBehavior>();
            usingButton = false;
        }
    }
    private void FixedUpdate()
    {
        if (!smoothstep)
        {
            if (usingButton)
            {
                // Lerp clamps its factor, so progress values outside 0 to 1 stay at the end
                // points.
                transform.position = Vector3.Lerp(unactivated, activated, button.percentToEnd);
            }
            else
            {
                transform.position = Vector3.Lerp(unactivated, activated, toggle.percentToEnd);
            }
        }
        else
        {
            if (usingButton)
            {
                transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, button.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, button.percentToEnd));
            }
            else
            {
                transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, toggle.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, toggle.percentToEnd));
            }
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Rigidbody2D check;
            if(transform.GetChild(i).gameObject.TryGetComponent<Rigidbody2D>(out check))
            {
                // The addition repeats every step, so a child gains the stake's velocity again on
                // each step rather than being set to it.
                check.velocity += rb.velocity;
            }
        }
    }
}
