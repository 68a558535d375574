/*
 * Turns four touch buttons into static values that other scripts read without a reference: an axis
 * of -1, 0 or 1, jump held and jump just pressed as 1 or 0, and magnet just pressed.
 */
using UnityEngine;

public class MobileControlsController : MonoBehaviour
{

    public static float rawMobileAxis;
    public static float mobileJump;
    public static float mobileJumpPressedThisFrame;
    public static bool mobileMagnet;

    public MobileButton mobileLeftButton;
    public MobileButton mobileRightButton;
    public MobileButton mobileJumpButton;
    public MobileButton mobileMagnetButton;

    private void Update()
    {
        // Holding both directions, or neither, cancels out to 0.
        if (mobileLeftButton.pressed && !mobileRightButton.pressed)
        {
            rawMobileAxis = -1;
        }
        else if (mobileRightButton.pressed && !mobileLeftButton.pressed)
        {
            rawMobileAxis = 1;
        }
        else
        {
            rawMobileAxis = 0;
        }

        if (mobileJumpButton.pressed)
        {
            mobileJump = 1;
        }
        else
        {
            mobileJump = 0;
        }

        // This copies the button's one-frame flag, so it is seen only if this Update runs in the
        // frame the flag is set.
        if (mobileJumpButton.pressedThisFrame)
        {
            mobileJumpPressedThisFrame = 1;
        }
        else
        {
            mobileJumpPressedThisFrame = 0;
        }

        // The magnet fires only on the first frame of a press, not while the button is held.
        if (mobileMagnetButton.pressedThisFrame)
        {
            mobileMagnet = true;
        }
        else
        {
            mobileMagnet = false;
        }
    }
}
