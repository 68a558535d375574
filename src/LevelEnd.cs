/*
 * Ends the level when an object tagged Player enters this object's trigger: ending stops player
 * control in PlayerMovement, and the child Fade's FadeControl fades out toward the next scene in
 * the build.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour
{
    public bool ending;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            ending = true;
            FadeControl fadeControl = transform.Find("Fade").GetComponent<FadeControl>();
            fadeControl.SetExitToNext();
            fadeControl.FadeOut();
        }
    }
}
