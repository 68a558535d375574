/*
 * Moves the panel between two points by the progress of an activation object. It uses that
 * object's ButtonBehavior if it has one and its ToggleBehavior otherwise.
 */
using UnityEngine;

public class ShiftingPanel : MonoBehaviour
{
    [Header("Activation")]
    public GameObject activationObject;
    public Vector2 unactivated;
    public Vector2 activated;

    ButtonBehavior button;
    ToggleBehavior toggle;
    bool usingButton;

    void Start()
    {
        ButtonBehavior buttonCheck;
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

    private void LateUpdate()
    {
        if (usingButton)
        {
            // SmoothStep eases each axis separately, and a percentToEnd of 0.5 gives the midpoint;
            // assigning a Vector2 sets z to 0.
            transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, button.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, button.percentToEnd));
        }
        else
        {
            transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, toggle.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, toggle.percentToEnd));
        }
    }
}
