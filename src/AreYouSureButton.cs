/*
 * Shows and hides a confirmation button. ToggleButtonVisibility switches at once whether the
 * button can be clicked, while Update fades its label in or out over the button's own fade
 * duration. Start must run first, because it caches the Button and its label and sets the hidden
 * starting state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AreYouSureButton : MonoBehaviour
{
    public float duration;
    public GameObject buttonObject;
    
    private float percentToEnd;
    private bool visible = false;
    private Button button;
    private TextMeshProUGUI buttonText;
    private float alphaTarget;

    void Start()
    {
        button = buttonObject.GetComponent<Button>();
        buttonText = buttonObject.GetComponentInChildren<TextMeshProUGUI>();

        percentToEnd = 0;
        visible = false;
        buttonText.color = Color.clear;
        button.enabled = false;
        button.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(visible)
        {
            // Progress moves at 1 / fadeDuration per second, so a fadeDuration of 0.1 reaches full
            // in 0.1 s.
            percentToEnd += (1 / button.colors.fadeDuration) * Time.deltaTime;
        }
        else
        {
            percentToEnd -= (1 / button.colors.fadeDuration) * Time.deltaTime;
        }

        percentToEnd = Mathf.Clamp01(percentToEnd);
        
        // SmoothStep eases the alpha at both ends of the fade.
        buttonText.color = new Color(255, 255, 255, Mathf.SmoothStep(0, 1, percentToEnd));
    }

    public void ToggleButtonVisibility()
    {
        visible = !visible;

        if(visible)
        {
            button.enabled = true;
            button.interactable = true;
        }
        else
        {
            button.enabled = false;
            button.interactable = false;
        }
    }

    public void ChangeAreYouSureText()
    {
        // The target is looked up by name on each call, so the scene needs an object named "Are
        // You Sure" with a TextMeshPro child.
        GameObject.Find("Are You Sure").GetComponentInChildren<TextMeshProUGUI>().text = "Data Deleted";
    }
}
