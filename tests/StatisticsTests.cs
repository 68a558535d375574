/*
 * Checks how the statistics scene reacts to scene changes, launches, keys and buttons by reading
 * PlayerPrefs and manager fields afterwards. Each test registers its scenes, starts one with
 * Begin, and then moves on with Go, which swaps only the current scene and leaves the statistics
 * scene loaded. Tests share no data: each has its own PlayerPrefs file, and Application.platform
 * is set inside a test before the frames that should see it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StatisticsTests : Play
{
    [Fact]
    public void LaunchLoadsTheStatisticsSceneOnceAndFillsMissingPrefs()
    {
        GameScene("Title Screen");
        StatisticsScene();
        Begin("Title Screen");

        // The loader in the title screen is expected to add the statistics scene after it, so the
        // statistics scene sits at index 1.
        Assert.Equal(new[] { "Title Screen", "Statistics Manager Scene" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });
        Assert.Equal(3600f, PlayerPrefs.GetFloat("ch15time"));
        Assert.Equal("0000000000", PlayerPrefs.GetString("ch12collectibles"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentChapter"));
        Assert.Equal(new[] { 0, 1, 1, 1, 0 }, new[] { "settingAudioOn", "settingMusic", "settingLighting", "settingPost", "settingMobile" }.Select(PlayerPrefs.GetInt));

        // Returning to a scene that has its own loader must not load a second statistics scene;
        // two scenes means title screen plus statistics.
        Go("Title Screen");
        Assert.Equal(2, SceneManager.sceneCount);
    }

    [Fact]
    public void SavedProgressIsKeptAndAPhoneIsMobile()
    {
        // Values saved before launch must survive the fill of missing keys, while Android is
        // expected to force settingMobile to 1 and a frame rate of 60.
        PlayerPrefs.SetFloat("ch1time", 100);
        PlayerPrefs.SetFloat("ch2time", 200);
        PlayerPrefs.SetInt("currentChapter", 3);
        PlayerPrefs.SetInt("settingMusic", 0);
        Application.platform = RuntimePlatform.Android;
        GameScene("Title Screen");
        StatisticsScene();
        Begin("Title Screen");

        Assert.Equal(100f, PlayerPrefs.GetFloat("ch1time"));
        Assert.Equal(3, PlayerPrefs.GetInt("currentChapter"));
        Assert.Equal(0, PlayerPrefs.GetInt("settingMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("settingMobile"));
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void AChapterRunIsTimedFromItsFirstLevelToItsChapterScene()
    {
        foreach (string scene in new[] { "Title Screen", "Level 1.1", "Level 1.2", "Chapter 1 Complete", "Chapter 5 Complete" }) GameScene(scene);
        StatisticsScene();
        Begin("Title Screen");

        // Sixty frames on Level 1.1 and sixty on Level 1.2 make 120 frames, and the 1.9 to 2.1
        // range below means the timer runs from 1.1 through 1.2 at about 1/60 s per frame.
        Go("Level 1.1", 60);
        Go("Level 1.2", 60);
        Assert.True(Manager.timerInProgress);
        Assert.Equal("Level 1.2", PlayerPrefs.GetString("currentLevel"));
        Go("Chapter 1 Complete");
        float best = PlayerPrefs.GetFloat("ch1time");
        Assert.InRange(best, 1.9f, 2.1f);
        Assert.Equal(best, PlayerPrefs.GetFloat("finalTime"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentChapter"));
        Assert.Equal("Level 2.1", PlayerPrefs.GetString("currentLevel"));

        // The title screen is expected to stop the timer and put startTime at -3600.
        Go("Title Screen");
        Assert.False(Manager.timerInProgress);
        Assert.Equal(-3600, Manager.startTime);

        // A slower run of 200 frames must leave the best time unchanged, while finalTime records
        // this run at over three seconds.
        Go("Level 1.1", 200);
        Go("Chapter 1 Complete");
        Assert.Equal(best, PlayerPrefs.GetFloat("ch1time"));
        Assert.True(PlayerPrefs.GetFloat("finalTime") > 3);

        // Finishing chapter 5 leads to chapter 6 and "Coming Soon", and replaying chapter 1
        // afterwards must not lower currentChapter.
        Go("Chapter 5 Complete");
        Assert.Equal("Coming Soon", PlayerPrefs.GetString("currentLevel"));
        Assert.Equal(6, PlayerPrefs.GetInt("currentChapter"));
        Go("Chapter 1 Complete");
        Assert.Equal(6, PlayerPrefs.GetInt("currentChapter"));
    }

    [Fact]
    public void TheMobileKeyFlipsMobileModeOnlyOnPhonesAndTheWindowsEditor()
    {
        GameScene("Title Screen");
        StatisticsScene();
        Begin("Title Screen");

        // On the default platform M changes nothing. The empty frame after each platform change
        // lets the next M count as a fresh press.
        Engine.Run(1, KeyCode.M);
        Assert.Equal(0, PlayerPrefs.GetInt("settingMobile"));
        Application.platform = RuntimePlatform.WindowsEditor;
        Engine.Run(1);
        Engine.Run(1, KeyCode.M);
        Assert.Equal(1, PlayerPrefs.GetInt("settingMobile"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Engine.Run(1);
        Engine.Run(1, KeyCode.M);
        Assert.Equal(0, PlayerPrefs.GetInt("settingMobile"));
    }

    static readonly KeyCode[] konami = { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.B, KeyCode.A, KeyCode.Return };

    [Fact]
    public void TheKonamiCodeOnChapterSelectUnlocksEveryChapter()
    {
        GameScene("Title Screen");
        GameScene("Chapter Select");
        StatisticsScene();
        Begin("Chapter Select");
        // An empty frame follows each key, so repeated keys such as the two UpArrows register as
        // separate presses.
        void Type(int count) => konami.Take(count).ToList().ForEach(key => { Engine.Run(1, key); Engine.Run(1); });
        // Two keys on Chapter Select, then the full eleven on the title screen, are expected to
        // unlock nothing.
        Type(2);
        Go("Title Screen");
        Type(11);
        Assert.Equal(1, PlayerPrefs.GetInt("currentChapter"));

        Go("Chapter Select");
        // Ten keys stop short of Return, so chapter 1 stays, and the final Return is expected to
        // unlock chapter 15.
        Type(10);
        Assert.Equal(1, PlayerPrefs.GetInt("currentChapter"));
        Engine.Run(1, KeyCode.Return);
        Assert.Equal(15, PlayerPrefs.GetInt("currentChapter"));
    }

    [Fact]
    public void TheKonamiCodeOnMobileComesFromItsButtons()
    {
        Application.platform = RuntimePlatform.Android;
        MobileButton[] buttons = new MobileButton[7];
        GameScene("Chapter Select", () =>
        {
            KonamiMobile konamiMobile = Add<KonamiMobile>("Konami");
            string[] names = { "upButton", "downButton", "leftButton", "rightButton", "aButton", "bButton", "startButton" };
            // Set writes the component's fields by name, so buttons[i] follows the names order and
            // the sequence below reads up, up, down, down, left, right, left, right, b, a, start.
            for (int i = 0; i < 7; i++) Set(konamiMobile, names[i], buttons[i] = Add<MobileButton>(names[i]));
        });
        StatisticsScene();
        Begin("Chapter Select");

        foreach (int i in new[] { 0, 0, 1, 1, 2, 3, 2, 3, 5, 4, 6 })
        {
            // Each button is pressed and released with a frame after each step, as a tap would be.
            buttons[i].OnPointerDown(null);
            Engine.Run(1);
            buttons[i].OnPointerUp(null);
            Engine.Run(1);
        }
        Assert.Equal(15, PlayerPrefs.GetInt("currentChapter"));
    }

    [Fact]
    public void StatisticsScreenButtonsChangeProgress()
    {
        GameScene("Title Screen");
        GameScene("Statistics", () =>
        {
            StatisticsRetriever retriever = Add<StatisticsRetriever>("Retriever");
            Button("Unlock 3", () => retriever.LocalUnlockChapter(3));
            Button("Lock All", retriever.LocalLockAllChapters);
            Button("Reset", retriever.LocalResetAllPrefs);
            Button("Begin", retriever.LocalBeginTimer);
            Button("End 2", () => retriever.LocalEndTimerAndAttributeToChapter(2));
            Button("Set 5", () => retriever.LocalSetFloatPlayerPref("ch5time", 5));
        });
        StatisticsScene();
        Begin("Title Screen");
        Go("Statistics");

        Click("Unlock 3");
        Assert.Equal(3, PlayerPrefs.GetInt("currentChapter"));
        // Locking all chapters is expected to reset collectible strings to ten zeros as well.
        PlayerPrefs.SetString("ch2collectibles", "1111000000");
        Click("Lock All");
        Assert.Equal(1, PlayerPrefs.GetInt("currentChapter"));
        Assert.Equal("0000000000", PlayerPrefs.GetString("ch2collectibles"));

        Click("Begin");
        // Thirty frames at 1/60 s are about 0.5 s, which End 2 is expected to store as ch2time.
        Engine.Run(30);
        Click("End 2");
        Assert.InRange(PlayerPrefs.GetFloat("ch2time"), 0.49f, 0.51f);
        Click("Set 5");
        // After Reset, ch2time is back to 3600 while ch5time, set just before, still reads 5.
        Click("Reset");
        Assert.Equal(3600f, PlayerPrefs.GetFloat("ch2time"));
        Assert.Equal(5f, PlayerPrefs.GetFloat("ch5time"));
    }
}
