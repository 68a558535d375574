/*
 * A toggle switch: flips on or off each time an object tagged Player enters its trigger.
 * percentToEnd, read by Stake and ShiftingPanel, moves toward 1 while on and toward 0 while off,
 * taking duration seconds for the whole way.
 */
using UnityEngine;

public class ToggleBehavior : MonoBehaviour
{
    public float duration;
    public float percentToEnd;

    private bool on;

    void Update()
    {
        if (on)
        {
            percentToEnd += (1 / duration) * Time.deltaTime;
        }
        else
        {
            percentToEnd -= (1 / duration) * Time.deltaTime;
        }

        percentToEnd = Mathf.Clamp01(percentToEnd);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            on = !on;
        }
    }
}
