/*
 * Keeps the game's saved progress and settings in PlayerPrefs, and times each chapter run. Awake
 * writes defaults for missing keys and sets the mobile flag from the platform. Every frame,
 * ChapterListener reads the scene returned by GetActiveSceneBuildIndexNotStatistics: a "Level N.1"
 * scene starts the timer, a chapter scene ends it, records a best time and unlocks the next
 * chapter, and the title screen resets it. While the Chapter Select scene is active, the Konami
 * coroutine waits for a fixed button sequence and then writes 15 to currentChapter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.InputSystem;


public class StatisticsManager : MonoBehaviour
{
    // This is a class that manages the statistics of the game.


    public float startTime;
    /// <summary>
    /// Set only by BeginTimer and cleared by SetTimeBack or EndTimerAndAttributeToChapter, so a run
    /// is timed once even though ChapterListener runs every frame.
    /// </summary>
    public bool timerInProgress;

    /// <summary>
    /// Input actions are assigned in the inspector and read only while enabled, which OnEnable and
    /// OnDisable handle as a pair.
    /// </summary>
    public InputAction mobileToggle;

    /// <summary>
    /// These are read as floats and compared with exactly 1, 0 and -1 in Konami, so partial stick
    /// values never count as a step.
    /// </summary>
    public InputAction horizontal;
    public InputAction vertical;

    public InputAction b;
    public InputAction a;

    public InputAction start;

    
    /// <summary>
    /// Stops Update from starting a second Konami coroutine each frame; it stays true after the
    /// sequence finishes, so the coroutine does not restart until Chapter Select is left.
    /// </summary>
    private bool konamiRunning;


    void OnEnable() {
        mobileToggle.Enable();

        horizontal.Enable();
        vertical.Enable();

        b.Enable();
        a.Enable();

        start.Enable();
        
    }

    void OnDisable() {
        mobileToggle.Disable();

        horizontal.Disable();
        vertical.Disable();

        b.Disable();
        a.Disable();

        start.Disable();

    }


    /// <summary>
    /// Keys are only written here when missing, except settingMobile, which is overwritten on every
    /// launch from the platform.
    /// </summary>
    void Awake()
    {
        

        // A missing best time for either of the first two chapters is taken as a fresh install,
        // and all progress for 15 chapters is reset.
        if (!PlayerPrefs.HasKey("ch1time") || !PlayerPrefs.HasKey("ch2time")) {
            ResetAllPrefs(15);
        }
        
        // Any earlier toggle from Update is lost on restart because the platform decides the value
        // again here.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            PlayerPrefs.SetInt("settingMobile", 1);
        } else {
            PlayerPrefs.SetInt("settingMobile", 0);
        }


        // Covers chapters 1 to 12; each chapter gets a string of ten '0' characters, one per
        // collectible.
        for (int i = 1; i < 13 ; i++) {
            if (!PlayerPrefs.HasKey("ch" + i + "collectibles")) {
                PlayerPrefs.SetString("ch" + i + "collectibles", "0000000000");
            }
            
        }

        if (!PlayerPrefs.HasKey("settingAudioOn")) {
            PlayerPrefs.SetInt("settingAudioOn", 0);
            print("Set PlayerPref settingAudioOn to 0");
        }

        if (!PlayerPrefs.HasKey("settingMusic")) {
            PlayerPrefs.SetInt("settingMusic", 1);
            print("Set PlayerPref settingMusic to 1");
        }

        if (!PlayerPrefs.HasKey("settingLighting")) {
            PlayerPrefs.SetInt("settingLighting", 1);
            print("Set PlayerPref settingLighting to " + PlayerPrefs.GetInt("settingLighting"));
        }
        if (!PlayerPrefs.HasKey("settingPost")) {
            PlayerPrefs.SetInt("settingPost", 1);
            print("Set PlayerPref settingPost to " + PlayerPrefs.GetInt("settingPost"));
        }

        // A connected joystick hides the mouse cursor for the session.
        if (Input.GetJoystickNames().Length > 0) {
            Cursor.visible = false;
        }

        if (PlayerPrefs.GetInt("settingMobile") == 1) {
            Application.targetFrameRate = 60;
        }

        

        
    }

    void Update() {

        ChapterListener();


        // The toggle only takes effect on iOS, Android or in the Windows editor; elsewhere the key
        // press is ignored.
        if (mobileToggle.WasPressedThisFrame()) {

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {

                
                if (PlayerPrefs.GetInt("settingMobile") == 1) {
                    PlayerPrefs.SetInt("settingMobile", 0);
                } else {
                    PlayerPrefs.SetInt("settingMobile", 1);
                }
            }
        }


        // Leaving Chapter Select clears konamiRunning, so returning later starts a new sequence
        // from the first step.
        if (MusicManager.GetActiveSceneNotStatistics().name == "Chapter Select") {
            if (!konamiRunning) {
                StartCoroutine (Konami());
            }
        } else {
            StopAllCoroutines();
            konamiRunning = false;
        }
    }

    /// <summary>
    /// Runs every frame, so the unlock and currentLevel writes repeat while a chapter scene stays
    /// active; only the timer guards itself with timerInProgress.
    /// </summary>
    public void ChapterListener() {

        string sceneName = SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name;

        // A nine-character name such as "Level 3.1" has '1' at index 8, so only the first level of
        // each chapter starts the timer.
        if (sceneName.Length == 9) {
            if (sceneName.Substring(0, 6) == "Level ") {
                if (sceneName[8] == '1') {
                    if (!timerInProgress) {
                        BeginTimer();
                    }
                }
            }
        } 

        if (sceneName == "Title Screen") {
            SetTimeBack();
        }

        if (sceneName.StartsWith("Chapter")
            && sceneName != "Chapter Select"){

            // For a name such as "Chapter 2 ...", index 8 holds the digit right after "Chapter ",
            // so '2' - '0' gives 2; only one digit is read.
            int ch = sceneName[8] - '0'; //Get chapter number as index from sceneName

            if (timerInProgress) {
                EndTimerAndAttributeToChapter(ch);
                print("Ended Timer and attributed to chapter" + ch);
            }
            
        

            // After chapter 2 this raises currentChapter to 3 (never lowering it) and sets currentLevel
            // to "Level 3.1"; after chapter 5 the value "Level 6.1" is replaced with "Coming Soon".
            UnlockChapter(Mathf.Max(ch + 1, PlayerPrefs.GetInt("currentChapter")));
            PlayerPrefs.SetString("currentLevel", "Level " + (ch + 1) + ".1");

            if (PlayerPrefs.GetString("currentLevel") == "Level 6.1") {
                PlayerPrefs.SetString("currentLevel", "Coming Soon");
            }
            

        }

        // Every level scene records itself as the current level, including ones already handled
        // above.
        if (sceneName.StartsWith("Level")) {
            PlayerPrefs.SetString("currentLevel", sceneName);
        }

        
    }

    /// <summary>
    /// Each best time starts at 3600 seconds, so any first completion under an hour replaces it.
    /// </summary>
    public void ResetAllPrefs(int chapters) {

        for (int i = 1; i < chapters + 1; i++) {
            SetFloatPlayerPref("ch" + i + "time", 3600f);
            SetStringPlayerPref("ch" + i + "collectibles", "0000000000");
        }

        PlayerPrefs.DeleteKey("currentLevel");
        PlayerPrefs.SetInt("currentChapter", 1);
        
    }

    /// <summary>
    /// Time.time is seconds since startup, so the elapsed time is measured against it in
    /// EndTimerAndAttributeToChapter.
    /// </summary>
    public void BeginTimer() {

        startTime = Time.time;
        timerInProgress = true;

        print("Began Timer");




    }

    /// <summary>
    /// Puts the timer back to idle so the next "Level N.1" scene can start it again.
    /// </summary>
    public void SetTimeBack() {
        startTime = -3600;
        timerInProgress = false;
    }
    

    /// <summary>
    /// Example: startTime 100 and Time.time 400 give 300 seconds; finalTime is always saved, and
    /// the chapter's best only when 300 is below the stored value.
    /// </summary>
    public void EndTimerAndAttributeToChapter(int chapter) {

        float finalTime = Time.time - startTime;

        PlayerPrefs.SetFloat("finalTime", finalTime);

        print("Set PlayerPref \"finalTime\" to " + finalTime);

        if (finalTime < PlayerPrefs.GetFloat("ch" + chapter + "time")) {
            PlayerPrefs.SetFloat("ch" + chapter + "time", finalTime);
            print("Set PlayerPref \"ch" + chapter + "time\" to \"" + finalTime + "\"");
        } else {
            print("Did not set PlayerPref \"ch" + chapter + "time\" to \"" + finalTime + "\" because it was greater than the old time: \"" +  PlayerPrefs.GetFloat("ch" + chapter + "time") + "\"");
        }

        timerInProgress = false;

    }

    /// <summary>
    /// Sets progress back to chapter 1 and clears collectibles for chapters 1 to 12, but leaves the
    /// best times untouched.
    /// </summary>
    public void LockAllChapters() {
        PlayerPrefs.SetInt("currentChapter", 1);

        print("Locked all Chapters except Chapter 1");


        

        for (int i = 1; i < 13; i++) {
            PlayerPrefs.SetString("ch" + i + "collectibles", "0000000000");
        }
    }

    /// <summary>
    /// Overwrites currentChapter rather than taking the larger value, so passing a lower number
    /// lowers the saved progress.
    /// </summary>
    public void UnlockChapter(int chapter) {
        PlayerPrefs.SetInt("currentChapter", chapter);
        print("Unlocked Chapter " + chapter);
    }

    public void SetFloatPlayerPref(string playerPref, float value) {
        PlayerPrefs.SetFloat(playerPref,value);
        print("Set PlayerPref \"" + playerPref + "\" to \"" + value + "\"");
    }

    public void SetStringPlayerPref(string playerPref, string value) {
        PlayerPrefs.SetString(playerPref,value);
        print("Set PlayerPref \"" + playerPref + "\" to \"" + value + "\"");
    }

    /// <summary>
    /// Returns the ten-character collectible string written by Awake, ResetAllPrefs or
    /// LockAllChapters.
    /// </summary>
    public string GetChapterCollectiblePlayerPref(int chapter) {
        return PlayerPrefs.GetString("ch" + chapter + "collectibles");
    }


    /// <summary>
    /// Returns the build index of the first loaded scene not named "Statistics Manager Scene", or 0
    /// when every loaded scene has that name.
    /// </summary>
    public int GetActiveSceneBuildIndexNotStatistics() {
        
            for (int i = 0; i < SceneManager.sceneCount; i++) {
                if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene") {
                    return SceneManager.GetSceneAt(i).buildIndex;
                }
            }
            return 0;
    }

    /// <summary>
    /// Each step waits for a press and then a release, so holding a direction counts once; the
    /// final start press needs no release.
    /// </summary>
    public IEnumerator Konami() {

        konamiRunning = true;
        

        // The branch is chosen once when the coroutine starts, so switching mobile mode part-way
        // through does not change which inputs are read.
        if (PlayerPrefs.GetInt("settingMobile") == 0) {
            print("nonmobilekonami");
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 1); //1
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 1); //2
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => vertical.ReadValue<float>() == -1); //3
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => vertical.ReadValue<float>() == -1); //4
            yield return new WaitUntil(() => vertical.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == -1); //5
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 1); //6
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == -1); //7
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 1); //8
            yield return new WaitUntil(() => horizontal.ReadValue<float>() == 0); 
            yield return new WaitUntil(() => b.ReadValue<float>() == 1); //b
            yield return new WaitUntil(() => b.ReadValue<float>() == 0);
            yield return new WaitUntil(() => a.ReadValue<float>() == 1); //a
            yield return new WaitUntil(() => a.ReadValue<float>() == 0);
            yield return new WaitUntil(() => start.ReadValue<float>() == 1); //start

            
            // 15 matches the chapter count used by Awake's reset.
            PlayerPrefs.SetInt("currentChapter", 15); // UNLOCKED
            print("Unlocked all Chapters");
        } else {
            // The same sequence is read from the static KonamiMobile flags instead of the input
            // actions.
            yield return new WaitUntil(() => KonamiMobile.up); //1
            yield return new WaitUntil(() => KonamiMobile.up == false);
            yield return new WaitUntil(() => KonamiMobile.up); //2
            yield return new WaitUntil(() => KonamiMobile.up == false);
            yield return new WaitUntil(() => KonamiMobile.down); //3
            yield return new WaitUntil(() => KonamiMobile.down == false);
            yield return new WaitUntil(() => KonamiMobile.down); //4
            yield return new WaitUntil(() => KonamiMobile.down == false);
            yield return new WaitUntil(() => KonamiMobile.left); //5
            yield return new WaitUntil(() => KonamiMobile.left == false);
            yield return new WaitUntil(() => KonamiMobile.right); //6
            yield return new WaitUntil(() => KonamiMobile.right == false);
            yield return new WaitUntil(() => KonamiMobile.left); //7
            yield return new WaitUntil(() => KonamiMobile.left == false);
            yield return new WaitUntil(() => KonamiMobile.right); //8
            yield return new WaitUntil(() => KonamiMobile.right == false);
            yield return new WaitUntil(() => KonamiMobile.b); //b
            yield return new WaitUntil(() => KonamiMobile.b == false);
            yield return new WaitUntil(() => KonamiMobile.a); //a
            yield return new WaitUntil(() => KonamiMobile.a == false);
            yield return new WaitUntil(() => KonamiMobile.start); //start
            
            PlayerPrefs.SetInt("currentChapter", 15); // UNLOCKED
            print("Unlocked all Chapters");
        
        }
        
    }


}
