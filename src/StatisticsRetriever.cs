/*
 * Gives scene objects, such as UI buttons, a way to reach the persistent StatisticsManager: it
 * finds that manager by object name in Start, and each Local method forwards to the matching
 * manager method.
 */
using UnityEngine;


public class StatisticsRetriever : MonoBehaviour
{
    StatisticsManager statisticsManager;
    UsefulMethods usefulMethods;
    
    // Start is called before the first frame update
    void Start()
    {
        // statisticsManager stays null until this runs, so the Local methods must not be called
        // before Start; the object named "Statistics Manager" has to be loaded by then.
        statisticsManager = GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>();
        usefulMethods = new UsefulMethods();
    }

    
    /// <summary>
    /// Passes 4, so only chapters 1 to 4 get their time and collectibles reset, unlike Awake's 15.
    /// </summary>
    public void LocalResetAllPrefs() {
        //Used to pass info to statisticsManager
        statisticsManager.ResetAllPrefs(4);
    }
    public void LocalBeginTimer() {
        
        statisticsManager.BeginTimer();
    }

    public void LocalLockAllChapters() {
        
        statisticsManager.LockAllChapters();
    }

    public void LocalUnlockChapter(int chapter) {
        
        statisticsManager.UnlockChapter(chapter);
    }

    public void LocalEndTimerAndAttributeToChapter(int chapter) {
        
        statisticsManager.EndTimerAndAttributeToChapter(chapter);
    }

    public void LocalSetFloatPlayerPref(string playerPref, float value) {
        
        statisticsManager.SetFloatPlayerPref(playerPref,value);
    }

    public void LocalGetChapterCollectiblePlayerPref(int chapter) {
        
        statisticsManager.GetChapterCollectiblePlayerPref(chapter);
    }

    
}
