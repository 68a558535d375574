/*
 * Drives the screen fade and the scene changes behind it. state is sent to the Animator's
 * fadeState integer every frame, and CameraFollow reads it to time its zoom. The setters only
 * choose targetScene. ToTarget then quits or replaces the current scene with the target, leaving
 * the statistics scene loaded, so a setter must run before it. Shortcut keys in scenes named
 * Chapter… or starting with L pick a target and begin the fade out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeControl : MonoBehaviour
{
    /// <summary>
    /// Each value's integer position is what the Animator receives, so reordering the values
    /// changes which animation plays.
    /// </summary>
    public enum FadeState
    {
        fadingIn,
        notFading,
        fadingOut,
        fadingOutToTitle,
        credits,

        custom,
    }

    public FadeState state;
    public GameObject animationObject;

    //This is the target scene to change to
    private int targetScene;

    // Start is called before the first frame update
    void Start()
    {
        state = FadeState.fadingIn;
        animationObject.GetComponent<Animator>().SetInteger("fadeState", ((int)state));

        // Hides the cursor in any scene whose name starts with 'L' and shows it elsewhere.
        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }

        

        
    }

    private void Update()
    {
        animationObject.GetComponent<Animator>().SetInteger("fadeState", ((int)state));
        if (MusicManager.GetActiveSceneNotStatistics().name != "Chapter Select")
        {
            if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name.StartsWith("Chapter"))
            {
                if (Input.GetKeyDown(KeyCode.N))
                {
                    // Skipping with N writes to the statistics manager found by name, so that
                    // object must exist in a loaded scene or this line throws.
                    GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>().startTime = -3600;
                    GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>().timerInProgress = false;

                    SetExitToNext();
                    FadeOut();
                }

                if (Input.GetKeyDown(KeyCode.B))
                {
                    SetExitToPrevious();
                    FadeOut();
                }

                // Enter moves on like N but leaves the statistics untouched.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    SetExitToNext();
                    FadeOut();
                }
            }
        }

        //Live controls
        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
        {
            if (Input.GetKeyDown(KeyCode.N))
            {
                GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>().startTime = -3600;
                GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>().timerInProgress = false;

                SetExitToNext();
                FadeOut();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                SetExitToPrevious();
                FadeOut();
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                SetExitToThis();
                FadeOut();
            }
        }
    }

    //State setters

    public void FadeOut()
    {
        state = FadeState.fadingOut;
    }

    public void FadeIn()
    {
        state = FadeState.fadingIn;
    }



    //Starts the fade out to the title screen
    public void FadeOutToTitle()
    {
        state = FadeState.fadingOutToTitle;
    }

    //Starts the fade out to the credits
    public void FadeOutToCredits()
    {
        state = FadeState.credits;
    }

    //Setters and getters for exiting to specified scene, staying same or going to the next one in build

    public void NextScene()
    {
        // e.g. from build index 4, the target becomes 5.
        targetScene = GetActiveSceneBuildIndexNotStatistics() + 1;
    }

    public void ToTitleScreen()
    {
        // ToTitleScreen and ToCredits switch scenes at once, with no fade, unlike the setters that
        // wait for ToTarget.
        targetScene = SceneUtility.GetBuildIndexByScenePath("Title Screen");

        ToTarget();
    }

    public void ToCredits()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Credits");

        ToTarget();
    }

    public void SetExitToDemolition()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Demolition Simulator");
    }

    public void SetExitToThis()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics();
    }

    //Set exiting scene to the next scene in the build
    public void SetExitToNext()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics() + 1;
    }

    public void SetExitToPrevious()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics() - 1;
    }

    public void SetExitToQuit()
    {
        // -1 is the value ToTarget treats as quitting.
        targetScene = -1;
    }

    //This is used for the mid-chapter screen, so that then you can return to the place you left
    public void SetExitToSceneCameFrom()
    {
        // PlayerPrefs.GetInt returns 0 when sceneCameFrom was never stored.
        targetScene = PlayerPrefs.GetInt("sceneCameFrom");
    }

    public void SetExitToChapter1()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 1.1");
    }

    public void SetExitToChapter2()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 2.1");
    }

    public void SetExitToChapter3()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 3.1");
    }

    public void SetExitToChapter4()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 4.1");
    }

    public void SetExitToChapter(int chapter)
    {
        // e.g. chapter 3 gives "Level 3.1".
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level " + chapter + ".1");
    }

    public void SetExitToChapterSelect()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Chapter Select");
    }

    //Mainly for the UI in the title screen
    public void SetExitToNewestChapter()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath(PlayerPrefs.GetString("currentLevel"));
    }

    public void SetExitToChangelog()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Changelog");
    }

    public void SetExitToStatistics()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Statistics");
    }

    public void SetExitToSpecified(int buildIndexOfScene)
    {
        targetScene = buildIndexOfScene;
    }

    //Starts the fade out towards the target scene

    public void FadeOutToTarget()
    {
        // This does the same as FadeOut, and targetScene must already be set.
        state = FadeState.fadingOut;
    }

    public void ToTarget()
    {
        

        if (targetScene == -1)
        {
            // The player build quits, and the editor ignores this call.
            Application.Quit();
        }
        else
        {
            //Unload the current scene and load the target scene
            PlayerPrefs.SetInt("sceneCameFrom", GetActiveSceneBuildIndexNotStatistics());
            SceneManager.UnloadSceneAsync(GetActiveSceneBuildIndexNotStatistics());
            // The current scene unloads asynchronously while the target loads additively, so the
            // statistics scene stays loaded across the change.
            SceneManager.LoadScene(targetScene, LoadSceneMode.Additive);
        }
    }

    //Gets the build index of the active scene that isn't the statistics manager
    private int GetActiveSceneBuildIndexNotStatistics()
    {
        // Uses the same first-non-statistics search as UsefulMethods and MusicManager, returning 0
        // when nothing else is loaded.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene")
            {
                return SceneManager.GetSceneAt(i).buildIndex;
            }
        }

        return 0;
    }
}
