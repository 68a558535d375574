/*
 * Menu and settings tests use GameScene with the Add, With, Text and Button helpers to attach the
 * game's components to small scenes. Begin then loads a scene, and the assertions read text,
 * colours and flags. PlayerPrefs values set before loading stand in for saved progress and
 * settings. Tests that move on with Go also declare a Title Screen and call StatisticsScene before
 * Begin. A few tests call components directly, such as the validators and FormatAsTime, without
 * running the game.
 */
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// GetComponentInChildren also looks at the named object itself, so a button's label is found
    /// through the button's name.
    /// </summary>
    static TextMeshProUGUI TextOf(string name) => GameObject.Find(name).GetComponentInChildren<TextMeshProUGUI>();

    [Fact]
    public void DeletingDataAsksForConfirmationFirst()
    {
        GameScene("Statistics", () =>
        {
            AreYouSureButton areYouSure = Add<AreYouSureButton>("Delete Data");
            areYouSure.buttonObject = Button("Are You Sure", areYouSure.ChangeAreYouSureText).gameObject;
            Button("Delete", areYouSure.ToggleButtonVisibility);
        });
        Begin("Statistics");
        Button confirm = GameObject.Find("Are You Sure").GetComponent<Button>();
        // The confirmation button starts non-interactable with a fully transparent label.
        Assert.False(confirm.interactable);
        Assert.Equal(0, TextOf("Are You Sure").color.a);

        Click("Delete");
        // After Delete the label is partly visible at 3 frames and opaque at 8. A click on the
        // confirmation button then shows Data Deleted.
        Engine.Run(3);
        Assert.True(confirm.enabled && confirm.interactable);
        Assert.InRange(TextOf("Are You Sure").color.a, 0.1f, 0.9f);
        Engine.Run(5);
        Assert.Equal(1, TextOf("Are You Sure").color.a);
        Click("Are You Sure");
        Assert.Equal("Data Deleted", TextOf("Are You Sure").text);

        // A second Delete fades the label out and disables the button within 6 frames.
        Click("Delete");
        Engine.Run(6);
        Assert.False(confirm.enabled);
        Assert.Equal(0, TextOf("Are You Sure").color.a);
    }

    [Fact]
    public void ChapterSelectGreysOutLockedChapters()
    {
        // Saved progress stands at chapter 2, so chapter 3 must show as locked: its button is
        // disabled and its label uses the locked textColor.
        PlayerPrefs.SetInt("currentChapter", 2);
        PlayerPrefs.SetString("currentLevel", "Level 2.1");
        GameScene("Chapter Select", () =>
        {
            Add<TextMeshProUGUI>("CHAPTER TEXT");
            Text<ChapterButton>("Chapter 2", typeof(Button)).chapterNumber = 2;
            Text<ChapterButton>("Chapter 3", typeof(Button)).chapterNumber = 3;
            ChapterButton continueButton = Text<ChapterButton>("Continue", typeof(Button));
            continueButton.continueButton = true;
            continueButton.chapterNumber = 1;
        });
        Begin("Chapter Select");
        ChapterButton locked = GameObject.Find("Chapter 3").GetComponent<ChapterButton>();

        Assert.True(GameObject.Find("Chapter 2").GetComponent<Button>().interactable);
        Assert.False(locked.GetComponent<Button>().enabled);
        Assert.Equal(locked.textColor, TextOf("Chapter 3").color);
        Assert.Equal("Level 2.1", TextOf("CHAPTER TEXT").text);
        Assert.True(GameObject.Find("Continue").GetComponent<Button>().interactable);

        // After currentLevel is deleted, Continue turns non-interactable within one frame and the
        // chapter text takes the locked colour. The buttons therefore reread the prefs while
        // running, not only at load.
        PlayerPrefs.DeleteKey("currentLevel");
        Engine.Run(1);
        Assert.False(GameObject.Find("Continue").GetComponent<Button>().interactable);
        Assert.Equal(locked.textColor, TextOf("CHAPTER TEXT").color);
    }

    [Fact]
    public void PrefsAreShownAsNumbersTimesAndCollectibleCounts()
    {
        // 75.5 seconds must show as 1:15.50. 3600 shows as --:--.-- in both displays, and the
        // collectible string with three '1' characters shows 3.
        PlayerPrefs.SetFloat("ch1time", 75.5f);
        PlayerPrefs.SetFloat("ch2time", 3600);
        PlayerPrefs.SetString("ch1collectibles", "0101100000");
        PlayerPrefs.SetInt("currentChapter", 4);
        GameScene("Statistics", () =>
        {
            CollectibleDisplay time = With<CollectibleDisplay>("Time 1", typeof(TextMeshProUGUI));
            (time.playerPref, time.typeOfPlayerPref, time.formatAsTime) = ("ch1time", CollectibleDisplay.TypeOfPref.floatingPoint, true);
            CollectibleDisplay unset = With<CollectibleDisplay>("Time 2", typeof(TextMeshProUGUI));
            (unset.playerPref, unset.typeOfPlayerPref, unset.formatAsTime) = ("ch2time", CollectibleDisplay.TypeOfPref.floatingPoint, true);
            CollectibleDisplay chapter = With<CollectibleDisplay>("Chapter", typeof(TextMeshProUGUI));
            chapter.playerPref = "currentChapter";
            PlayerPrefDisplay collectibles = With<PlayerPrefDisplay>("Collectibles", typeof(TextMeshProUGUI));
            (collectibles.playerPref, collectibles.typeOfPlayerPref, collectibles.formatType) = ("ch1collectibles", PlayerPrefDisplay.TypeOfPref.stringOfText, PlayerPrefDisplay.FormatType.collectible);
            PlayerPrefDisplay best = With<PlayerPrefDisplay>("Best", typeof(TextMeshProUGUI));
            (best.playerPref, best.typeOfPlayerPref) = ("ch2time", PlayerPrefDisplay.TypeOfPref.floatingPoint);
        });
        GameScene("Title Screen");
        StatisticsScene();
        Begin("Title Screen");
        Go("Statistics");

        Assert.Equal(new[] { "1:15.50", "--:--.--", "4", "3", "--:--.--" },
            new[] { "Time 1", "Time 2", "Chapter", "Collectibles", "Best" }.Select(n => TextOf(n).text));
        // 61.999 rounds to 62.00 before being split, so both display classes give 1:02.00 rather
        // than 1:01.100.
        Assert.Equal("0:09.05", new PlayerPrefDisplay().FormatAsTime(9.05f));
        Assert.Equal(new[] { "1:02.00", "1:02.00" }, new[] { new PlayerPrefDisplay().FormatAsTime(61.999f), new CollectibleDisplay().FormatAsTime(61.999f) });
    }

    [Fact]
    public void TheRunTimerAndFpsReadoutsShowAndHideWithTAndF()
    {
        GameScene("Title Screen");
        GameScene("Level 1.1", () =>
        {
            With<PlayerPrefDisplay>("Timer", typeof(TextMeshProUGUI)).formatType = PlayerPrefDisplay.FormatType.timeReadout;
            With<PlayerPrefDisplay>("FPS", typeof(TextMeshProUGUI)).formatType = PlayerPrefDisplay.FormatType.fpsReadout;
            Add<TextMeshProUGUI>("FPS Text");
        });
        StatisticsScene();
        Begin("Title Screen");
        // After 70 frames the timer already reads 0:01.xx although it is hidden at alpha 0, and
        // the FPS readout shows 60.
        Go("Level 1.1", 70);
        Assert.Equal(0, TextOf("Timer").color.a);
        Assert.StartsWith("0:01.", TextOf("Timer").text);
        Assert.Equal("60", TextOf("FPS").text);

        // T and F together bring both readouts to alpha 1 within 20 frames, and T alone hides the
        // timer again.
        Engine.Run(1, KeyCode.T, KeyCode.F);
        Engine.Run(20);
        Assert.Equal(1, TextOf("Timer").color.a);
        Assert.Equal(1, TextOf("FPS Text").color.a);
        Engine.Run(1, KeyCode.T);
        Engine.Run(20);
        Assert.Equal(0, TextOf("Timer").color.a);
    }

    [Fact]
    public void ASettingToggleShowsItsPrefAndAClickFlipsIt()
    {
        PlayerPrefs.SetInt("settingAudioOn", 1);
        GameScene("Settings", () =>
        {
            Setting setting = Add<Setting>("Audio");
            setting.pref = "settingAudioOn";
            // Each click flips isOn, and onValueChanged then calls ToggleToggle.
            setting.gameObject.AddComponent<Toggle>().onValueChanged.AddListener(on => setting.ToggleToggle());
        });
        Begin("Settings");
        Toggle toggle = GameObject.Find("Audio").GetComponent<Toggle>();
        Assert.True(toggle.isOn);

        toggle.OnPointerClick(null);
        Engine.Run(1);
        Assert.False(toggle.isOn);
        // The pref follows the toggle: 0 after the first click and 1 after the second. No frame
        // runs before the last check, so the click itself writes the pref.
        Assert.Equal(0, PlayerPrefs.GetInt("settingAudioOn"));
        toggle.OnPointerClick(null);
        Assert.Equal(1, PlayerPrefs.GetInt("settingAudioOn"));
    }

    [Fact]
    public void LightsAndPostProcessingFollowTheirSettings()
    {
        // Lighting off must disable the Light2D, and post-processing on must enable a Volume that
        // starts disabled.
        PlayerPrefs.SetInt("settingLighting", 0);
        PlayerPrefs.SetInt("settingPost", 1);
        GameScene("Level 1.1", () =>
        {
            EnableBasedOnSetting light = Add<EnableBasedOnSetting>("Light");
            light.gameObject.AddComponent<Light2D>();
            light.pref = "settingLighting";
            EnableBasedOnSetting volume = Add<EnableBasedOnSetting>("Volume");
            volume.gameObject.AddComponent<Volume>().enabled = false;
            (volume.pref, volume.componentType) = ("settingPost", EnableBasedOnSetting.ComponentType.volume);
        });
        Begin("Level 1.1");
        Assert.False(GameObject.Find("Light").GetComponent<Light2D>().enabled);
        Assert.True(GameObject.Find("Volume").GetComponent<Volume>().enabled);
    }

    [Fact]
    public void MobileControlsShowOnlyOnPhonesInMobileModeInLevels()
    {
        Application.platform = RuntimePlatform.Android;
        // Each scene has a fade and a Controls object, with the Buttons child that is shown only
        // on Android.
        foreach (string scene in new[] { "Title Screen", "Level 1.1", "Menu" }) GameScene(scene, () =>
        {
            Add<FadeControl>("Fade").animationObject = Add<Animator>("Fade Animation").gameObject;
            ToggleBasedOnPlatform controls = Add<ToggleBasedOnPlatform>("Controls");
            (controls.platforms, controls.enableOnPlatform) = (new List<RuntimePlatform> { RuntimePlatform.Android }, true);
            new GameObject("Buttons").transform.parent = controls.transform;
        });
        StatisticsScene();
        Begin("Title Screen");
        GameObject buttons() => GameObject.Find("Controls").transform.GetChild(0).gameObject;
        // Buttons stays inactive on the Title Screen and in Menu, and is active only in Level 1.1.
        Assert.False(buttons().activeSelf);
        Go("Menu");
        Assert.False(buttons().activeSelf);

        Go("Level 1.1");
        Assert.True(buttons().activeSelf);
        // Turning settingMobile off hides the buttons on the next frame. So does switching to
        // WindowsPlayer, even with the setting back on.
        PlayerPrefs.SetInt("settingMobile", 0);
        Engine.Run(1);
        Assert.False(buttons().activeSelf);
        Application.platform = RuntimePlatform.WindowsPlayer;
        PlayerPrefs.SetInt("settingMobile", 1);
        Engine.Run(1);
        Assert.False(buttons().activeSelf);
    }

    [Fact]
    public void AValidatorTakesDigitsAndLaysOutPhoneNumbers()
    {
        string text = "12";
        int pos = 0;
        // A digit is returned and a non-digit gives 0. Typing '7' at pos 0 into "12" leaves "127"
        // with pos 1, so the digit goes on the end and pos grows by one.
        Assert.Equal('7', new TMP_DigitValidator().Validate(ref text, ref pos, '7'));
        Assert.Equal((char)0, new TMP_DigitValidator().Validate(ref text, ref pos, 'x'));
        Assert.Equal(("127", 1), (text, pos));

        TMP_PhoneNumberValidator phone = new TMP_PhoneNumberValidator();
        text = "";
        // The 'a' is dropped and the ten digits are laid out as (123) 456-7890, with pos 14 at the
        // end of that text.
        foreach (char c in "123a4567890") phone.Validate(ref text, ref pos, c);
        Assert.Equal(("(123) 456-7890", 14), (text, pos));
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnError()
    {
        TMP_Dropdown withPlaceholder = null;
        GameScene("Sample", () =>
        {
            DropdownSample sample = Add<DropdownSample>("Sample");
            Set(sample, "text", Add<TextMeshProUGUI>("Result"));
            Set(sample, "dropdownWithoutPlaceholder", Add<TMP_Dropdown>("A"));
            Set(sample, "dropdownWithPlaceholder", withPlaceholder = Add<TMP_Dropdown>("B"));
            Button("Submit", sample.OnButtonClick);
            // A value of -1 on the placeholder dropdown counts as no selection, so Submit must
            // report the error. With values 2 and 0 it lists both, A's value first.
            withPlaceholder.value = -1;
        });
        Begin("Sample");
        Click("Submit");
        Assert.Equal("Error: Please make a selection", TextOf("Result").text);
        GameObject.Find("A").GetComponent<TMP_Dropdown>().value = 2;
        withPlaceholder.value = 0;
        Click("Submit");
        Assert.Equal("Selected values:\n2 - 0", TextOf("Result").text);
    }

    [Fact]
    public void TextAssetsAndDataComponentsRunInAScene()
    {
        GameScene("Credits", () =>
        {
            // The Credits text must come from its TextAsset. Pulse, Node and OneDieAllDie are
            // added but not checked, and MyBrush only has to be creatable.
            new GameObject("Credits", typeof(TextMeshProUGUI), typeof(TextInGame)).GetComponent<TextInGame>().textAsset = new TextAsset("Made by us");
            Add<Pulse>("Pulse").pulseSpeed = 2;
            Add<Node>("Node");
            Add<OneDieAllDie>("Holder");
        });
        Begin("Credits");
        Assert.Equal("Made by us", GameObject.Find("Credits").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(ScriptableObject.CreateInstance<MyBrush>());
    }

    [Fact]
    public void DraggingDoesNotScrollANoDragScrollRect()
    {
        GameScene("Changelog", () => Add<NoDragScrollRect>("Scroll").content = new GameObject("Content").transform);
        Begin("Changelog");
        NoDragScrollRect scroll = GameObject.Find("Scroll").GetComponent<NoDragScrollRect>();
        // The stub ScrollRect's OnDrag adds the 40-unit delta to the content. A content position
        // still at zero therefore shows that NoDragScrollRect handles the drag itself.
        PointerEventData drag = new PointerEventData { delta = new Vector2(0, 40) };
        scroll.OnBeginDrag(drag);
        scroll.OnDrag(drag);
        scroll.OnEndDrag(drag);
        Assert.Equal(Vector3.zero, scroll.content.position);
    }
}
