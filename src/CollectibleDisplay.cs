/*
 * Writes one saved PlayerPrefs value into this object's TextMeshPro text every frame, reading it
 * as an int, float or string according to typeOfPlayerPref. With formatAsTime set, only float
 * prefs are shown, through FormatAsTime, as minutes:seconds.hundredths. The other types only log a
 * message.
 */
using UnityEngine;
using TMPro;

public class CollectibleDisplay : MonoBehaviour
{
    public TypeOfPref typeOfPlayerPref;
    public string playerPref;
    public bool formatAsTime;
    
    private TextMeshProUGUI textOutputted;
    private UsefulMethods usefulMethods;

    void Start()
    {
        textOutputted = GetComponent<TextMeshProUGUI>();
        usefulMethods = new UsefulMethods();
    }

    void Update()
    {
        if(formatAsTime)
        {
            if(typeOfPlayerPref == TypeOfPref.integer)
            {
                print("Can't format integer to time!");
            }
            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                // A stored value of exactly 3600 is shown as dashes instead of a time.
                if(PlayerPrefs.GetFloat(playerPref) == 3600f)
                {
                    textOutputted.text = "--:--.--";
                }
                else
                {
                    textOutputted.text = FormatAsTime(PlayerPrefs.GetFloat(playerPref));
                }
            }
            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                print("Can't format string to time!");
            }
        }
        else
        {
            if(typeOfPlayerPref == TypeOfPref.integer)
            {
                textOutputted.text = PlayerPrefs.GetInt(playerPref).ToString();
            }
            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                textOutputted.text = PlayerPrefs.GetFloat(playerPref).ToString();
            }
            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                textOutputted.text = PlayerPrefs.GetString(playerPref);
            }
        }
    }

    public string FormatAsTime(float timeInSeconds)
    {
        // Rounds to hundredths first so the split below works on a two-decimal value. For example,
        // 75.456 becomes 75.46, which gives 1 minute, 15 seconds and 46 hundredths, shown as
        // "1:15.46".
        timeInSeconds = Mathf.Round(timeInSeconds * 100) / 100;
        int minutes = (int)Mathf.Floor(timeInSeconds / 60);
        int seconds = (int)Mathf.Floor(timeInSeconds - (minutes * 60));
        string secondsToString = seconds.ToString();
        // Any seconds value that is not two digits gets a leading zero, so 5 becomes "05".
        if(secondsToString.Length != 2) 
        {
            secondsToString = "0" + seconds.ToString();
        }

        int hundredths = Mathf.RoundToInt(((timeInSeconds - (minutes * 60) - seconds) * 100));
        string hundredthsToString = hundredths.ToString();
        // Hundredths get the same padding: 7 becomes "07", so 5.07 seconds is shown as "0:05.07".
        if(hundredthsToString.Length != 2) 
        {
            hundredthsToString = "0" + hundredthsToString;
        }
        
        return minutes.ToString() + ":" + secondsToString + "." + hundredthsToString;
    }
 
    /// <summary>
    /// Chooses which PlayerPrefs getter reads playerPref in Update.
    /// </summary>
    public enum TypeOfPref {integer, floatingPoint, stringOfText};
}
