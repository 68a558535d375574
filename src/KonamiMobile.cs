/*
 * Turns seven on-screen buttons into static flags that StatisticsManager's Konami sequence reads in
 * mobile mode: each flag is true while its button is held.
 */
using UnityEngine;

public class KonamiMobile : MonoBehaviour
{
    public static bool up;
    public static bool down;
    public static bool left;
    public static bool right;
    public static bool a;
    public static bool b;
    public static bool start;

    public MobileButton upButton;
    public MobileButton downButton;
    public MobileButton leftButton;
    public MobileButton rightButton;
    public MobileButton aButton;
    public MobileButton bButton;
    public MobileButton startButton;

    private void Update()
    {
        up = upButton.pressed;
        down = downButton.pressed;
        left = leftButton.pressed;
        right = rightButton.pressed;
        a = aButton.pressed;
        b = bButton.pressed;
        start = startButton.pressed;
    }
}
