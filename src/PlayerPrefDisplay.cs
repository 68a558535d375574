/*
 * Drives one TextMeshPro label every frame in one of four modes chosen by formatType: a saved
 * float shown as a time, a saved string shown as a collectible count, a live run timer, or an FPS
 * counter. The timer and FPS modes keep updating their text while hidden. When toggled with the T
 * or F key, they fade only the alpha, over 0.3 s. Start must find an object named "Statistics
 * Manager", whose startTime sets the zero point for the timer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class PlayerPrefDisplay : MonoBehaviour
{
    public TypeOfPref typeOfPlayerPref;
    public string playerPref;
    public FormatType formatType;
    /// <summary>
    /// Seconds between FPS samples, so the shown rate changes at most once per interval.
    /// </summary>
    public float m_refreshTime = 0.25f;
    
    private TextMeshProUGUI textOutputted;
    private UsefulMethods usefulMethods;
    private StatisticsManager statisticsManager;
    private bool timeShown;
    private bool fpsShown;
    private float percentToEndTime;
    private float percentToEndFPS;
    private float currentTime;
    private float mostRecentUpdate;
    private int m_frameCounter;
    private float m_timeCounter;
    private float m_lastFramerate;

    void Start()
    {
        textOutputted = GetComponent<TextMeshProUGUI>();
        usefulMethods = new UsefulMethods();
        statisticsManager = GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>();
    }

    void Update()
    {
        if(formatType == FormatType.time)
        {
            if(typeOfPlayerPref == TypeOfPref.integer)
            {
                print("Can't format integer to time!");
            }
            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                textOutputted.text = FormatAsTime(PlayerPrefs.GetFloat(playerPref));
            }
            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                print("Can't format string to time!");
            }
        }
        else if (formatType == FormatType.collectible)
        {
            if(typeOfPlayerPref == TypeOfPref.integer)
            {
                print("Can't format integer to collectible!");
            }
            else if (typeOfPlayerPref == TypeOfPref.floatingPoint)
            {
                print("Can't format integer to collectible!");
            }
            else if (typeOfPlayerPref == TypeOfPref.stringOfText)
            {
                textOutputted.text = FormatAsCollectible(PlayerPrefs.GetString(playerPref));
            }
        }
        else if (formatType == FormatType.timeReadout)
        {
            if(Input.GetKeyDown(KeyCode.T))
            {
                // The T key toggles only while the scene given by
                // GetActiveSceneBuildIndexNotStatistics has a name starting with 'L'. Outside such
                // scenes the timer fades out.
                if(SceneManager.GetSceneByBuildIndex(usefulMethods.GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
                {
                    timeShown = !timeShown;
                }
            }
            
            // Elapsed seconds since the StatisticsManager's startTime. The text is refreshed even
            // while it is invisible.
            currentTime = (Time.time - statisticsManager.startTime);

            textOutputted.text = FormatAsTime(currentTime);

            if (timeShown && SceneManager.GetSceneByBuildIndex(usefulMethods.GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
            {
                // A rate of 1/0.3 per second takes the alpha from 0 to 1 in 0.3 s, and Clamp01
                // then keeps it in range.
                percentToEndTime += (1 / 0.3f) * Time.deltaTime;
            }
            else
            {
                percentToEndTime -= (1 / 0.3f) * Time.deltaTime;
            }

            percentToEndTime = Mathf.Clamp01(percentToEndTime);

            textOutputted.color = new Color(textOutputted.color.r, textOutputted.color.g, textOutputted.color.b, percentToEndTime);
        }
        else if (formatType == FormatType.fpsReadout)
        {

            if(Input.GetKeyDown(KeyCode.F))
            {
                fpsShown = !fpsShown;
            }

            // Adds up frames and time until m_refreshTime is reached. On the sampling frame it
            // computes frames / time and starts again, so 15 frames over 0.25 s gives 60.
            if (m_timeCounter < m_refreshTime)
            {
                m_timeCounter += Time.deltaTime;
                m_frameCounter++;
            }
            else
            {
                //This code will break if you set your m_refreshTime to 0, which makes no sense.
                m_lastFramerate = m_frameCounter / m_timeCounter;
                m_frameCounter = 0;
                m_timeCounter = 0.0f;
            }

            // Shows the last sampled rate rounded to a whole number. It reads 0 until the first
            // interval completes.
            textOutputted.text = Mathf.Round(m_lastFramerate).ToString();

            if (fpsShown)
            {
                percentToEndFPS += (1 / 0.3f) * Time.deltaTime;
            }
            else
            {
                percentToEndFPS -= (1 / 0.3f) * Time.deltaTime;
            }

            percentToEndFPS = Mathf.Clamp01(percentToEndFPS);

            textOutputted.color = new Color(textOutputted.color.r, textOutputted.color.g, textOutputted.color.b, percentToEndFPS);
            // The separate "FPS Text" object gets the same alpha, and it is looked up by name
            // every frame.
            GameObject.Find("FPS Text").GetComponent<TextMeshProUGUI>().color = new Color(textOutputted.color.r, textOutputted.color.g, textOutputted.color.b, percentToEndFPS);

        }
        else
        {
            // This branch is reached only for a formatType outside the four named values. In that
            // case the pref is shown unformatted, according to its type.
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
        // Any value of 3600 s (one hour) or more shows dashes, because the format has no hours
        // field.
        if(timeInSeconds >= 3600f)
        {
            return "--:--.--";
        }

        // Rounds to hundredths first, so 75.456 becomes 75.46 and is formatted as "1:15.46".
        timeInSeconds = Mathf.Round(timeInSeconds * 100) / 100;
        int minutes = (int)Mathf.Floor(timeInSeconds / 60);
        int seconds = (int)Mathf.Floor(timeInSeconds - (minutes * 60));
        string secondsToString = seconds.ToString();
        // Only one-digit values are padded, so 5 s becomes "05".
        if(secondsToString.Length == 1)
        {
            secondsToString = "0" + seconds.ToString();
        }

        int hundredths = Mathf.RoundToInt(((timeInSeconds - (minutes * 60) - seconds) * 100));
        string hundredthsToString = hundredths.ToString();
        if(hundredthsToString.Length == 1) 
        {
            hundredthsToString = "0" + hundredthsToString;
        }
        else if(hundredthsToString.Length == 3) 
        {
            hundredthsToString = "00";
        }
        
        return minutes.ToString() + ":" + secondsToString + "." + hundredthsToString;
    }

    public string FormatAsCollectible(string rawPlayerPref)
    {
        // Counts the '1' characters in the saved string. For example, "10110" gives "3", and an
        // empty string gives "0".
        int collectiblesGetAmount = 0;
        
        foreach(char item in rawPlayerPref)
        {
            if(item == '1')
            {
                collectiblesGetAmount++;
            }
        }

        return collectiblesGetAmount.ToString();
    }
 
    public enum TypeOfPref {integer, floatingPoint, stringOfText};
    /// <summary>
    /// Selects which Update branch runs. The timeReadout and fpsReadout modes ignore playerPref.
    /// </summary>
    public enum FormatType {time, collectible, timeReadout, fpsReadout};
}
