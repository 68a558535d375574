/*
 * Locks or unlocks a chapter button every frame by comparing the saved currentChapter with
 * chapterNumber. A continue button also copies the saved currentLevel into the object named
 * "CHAPTER TEXT", and it needs that key to exist. Components are fetched again on each Update
 * rather than cached.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChapterButton : MonoBehaviour
{

    public int chapterNumber;
    public bool continueButton;

    public Color textColor = new Color(255, 255, 255, 100);
    private Button button;
    private TextMeshProUGUI buttonText;

    void Update()
    {
        button = GetComponent<Button>();
        buttonText = button.GetComponentInChildren<TextMeshProUGUI>();

        if(continueButton)
        {
            GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().text = PlayerPrefs.GetString("currentLevel");
            // A missing currentChapter reads as 0, so chapterNumber 1 stays locked until progress
            // is saved. With currentChapter 2 and chapterNumber 3 the button is locked.
            if(PlayerPrefs.GetInt("currentChapter") < chapterNumber || !PlayerPrefs.HasKey("currentLevel"))
            {
                button.enabled = false;
                button.interactable = false;
                buttonText.color = textColor;
                GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().color = textColor;
            }
            else
            {
                button.enabled = true;
                button.interactable = true;
                // Unlocked text uses a fixed dark grey of 80/255 in each channel.
                buttonText.color = new Color(80f / 255f, 80f / 255f, 80f / 255f);
                GameObject.Find("CHAPTER TEXT").GetComponent<TextMeshProUGUI>().color = new Color(80f / 255f, 80f / 255f, 80f / 255f);
            }
        }
        else
        {
            if(PlayerPrefs.GetInt("currentChapter") < chapterNumber)
            {
                button.enabled = false;
                button.interactable = false;
                buttonText.color = textColor;
            }
            else
            {
                button.enabled = true;
                button.interactable = true;
                buttonText.color = new Color(80f / 255f, 80f / 255f, 80f / 255f);
            }
        }
    }
}
