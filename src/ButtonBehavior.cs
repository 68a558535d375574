/*
 * A floor button: held while an object tagged Player is inside its trigger. percentToEnd, read by
 * Stake and ShiftingPanel, moves toward 1 while held and toward 0 otherwise, taking duration
 * seconds for the whole way.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{
    public float duration;
    public float percentToEnd;

    private int playersInside;

    void Update()
    {
        if (playersInside > 0)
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
            playersInside++;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            playersInside--;
        }
    }
}
