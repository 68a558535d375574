/*
 * Tracks whether an on-screen UI button is held, using pointer down and up events, and sets
 * pressedThisFrame for exactly one Update when a hold begins.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public bool pressed;
    public bool pressedThisFrame;
    
    private bool pressedLastFrame;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    private void Update()
    {
        // This is true only on the first frame after an unpressed one.
        if (pressedLastFrame == false && pressed == true)
        {
            pressedThisFrame = true;
        }
        else
        {
            pressedThisFrame = false;
        }

        pressedLastFrame = pressed;
    }
}
