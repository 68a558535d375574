/*
 * Play-mode tests advance the game with Engine.Run, holding keys for a number of frames and then
 * checking the player, the fade, the camera and the level mechanisms. Most tests start with
 * EnterLevel, which goes from the title to Level 1.1. The others use GameScene to build a scene of
 * their own from Box and Scenes helpers before Begin loads it. After a key that changes the scene,
 * the tests mostly run 40 more frames before reading SceneInPlay. ExampleTests instead feeds typed
 * lines to Program.Run and reads the printed positions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Registers the scenes, begins on the title screen and goes to Level 1.1, letting the given
    /// number of frames pass (3 by default); returns null when no object named Player exists by
    /// then.
    /// </summary>
    static PlayerMovement EnterLevel(int frames = 3)
    {
        Scenes.Register();
        Begin("Title Screen");
        Go("Level 1.1", frames);
        return GameObject.Find("Player")?.GetComponent<PlayerMovement>();
    }

    static string SceneInPlay => MusicManager.GetActiveSceneNotStatistics().name;

    /// <summary>
    /// The BoxCollider2D is added after any extra component types, then position and collider size
    /// are set in one tuple assignment; callers pass layer 0 when no special layer is needed.
    /// </summary>
    static GameObject Box(string name, Vector2 position, Vector2 size, int layer, params Type[] components)
    {
        GameObject box = new GameObject(name, components.Append(typeof(BoxCollider2D)).ToArray()) { layer = layer };
        (box.transform.position, box.GetComponent<BoxCollider2D>().size) = (position, size);
        return box;
    }

    /// <summary>
    /// R is expected to start a fade-out that, 40 frames later, has replaced the player with a new
    /// one. N leads to Chapter 1 Complete with the cursor shown, and B steps back twice, first to
    /// Level 1.1 and then to Chapter Select.
    /// </summary>
    [Fact]
    public void FadeKeysPickTheirScenesAndTheFadeOutEndsInTheSceneChange()
    {
        // The GameObject is kept so the check after the fade can see it destroyed, relying on a
        // destroyed object comparing equal to null, as in Unity.
        GameObject first = EnterLevel().gameObject;
        Assert.False(Cursor.visible);
        Assert.Equal(FadeControl.FadeState.fadingIn, GameObject.Find("Fade").GetComponent<FadeControl>().state);
        Engine.Run(1, KeyCode.R);
        Assert.Equal(FadeControl.FadeState.fadingOut, GameObject.Find("Fade").GetComponent<FadeControl>().state);
        Engine.Run(40);
        Assert.True(first == null && GameObject.Find("Player") != null);

        Engine.Run(1, KeyCode.N);
        Engine.Run(40);
        Assert.Equal("Chapter 1 Complete", SceneInPlay);
        Assert.True(Cursor.visible);
        Engine.Run(1, KeyCode.B);
        Engine.Run(40);
        Assert.Equal("Level 1.1", SceneInPlay);
        Engine.Run(1, KeyCode.B);
        Engine.Run(40);
        Assert.Equal("Chapter Select", SceneInPlay);
    }

    /// <summary>
    /// From the chapter-complete scene, SetExitToSceneCameFrom followed by FadeOutToTarget must
    /// lead back to Level 1.1, the scene that was left.
    /// </summary>
    [Fact]
    public void ExitsReturnToTheSceneLeftGoToTitleAndQuit()
    {
        EnterLevel();
        Engine.Run(1, KeyCode.N);
        Engine.Run(40);
        FadeControl fade = GameObject.Find("Fade").GetComponent<FadeControl>();
        fade.SetExitToSceneCameFrom();
        fade.FadeOutToTarget();
        Engine.Run(40);
        Assert.Equal("Level 1.1", SceneInPlay);

        Engine.Run(1, KeyCode.N);
        Engine.Run(40);
        // Return on the chapter-complete screen starts a fade-out. Clicking Title while it runs
        // must still end on the Title Screen, and Quit there must set Engine.quit after its fade.
        Engine.Run(1, KeyCode.Return);
        Assert.Equal(FadeControl.FadeState.fadingOut, GameObject.Find("Fade").GetComponent<FadeControl>().state);
        Click("Title");
        Engine.Run(40);
        Assert.Equal("Title Screen", SceneInPlay);
        Click("Quit");
        Engine.Run(40);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ThePlayerWalksTurnsAroundFastAndJumpsOnlyFromTheGround()
    {
        PlayerMovement player = EnterLevel();
        // Audio is switched on so that the move sound's volume can be checked above 0.5.
        PlayerPrefs.SetInt("settingAudioOn", 1);
        Engine.Run(10, KeyCode.RightArrow);
        // Ten frames of RightArrow bring virtualAxisX to 0.5, a rise of about 0.05 a frame.
        Assert.Equal(0.5f, player.virtualAxisX, 3);
        Engine.Run(10, KeyCode.RightArrow);
        Assert.True(player.moveSound.GetComponent<AudioSource>().volume > 0.5f);
        Engine.Run(5, KeyCode.LeftArrow);
        // After ten more frames to the right, five frames of LeftArrow must leave the axis at
        // 0.55. Turning around therefore changes it faster than starting to walk does.
        Assert.Equal(0.55f, player.virtualAxisX, 3);

        // Thirty idle frames let the player settle before Space is held for 16 frames; held
        // records the height reached then.
        Engine.Run(30);
        Engine.Run(16, KeyCode.Space);
        float held = player.transform.position.y;
        Assert.True(player.jumpSound.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1);
        float rising = player.body.velocity.y;
        // Space pressed again in the air must not add lift: two frames later the vertical speed is
        // below the speed measured one frame into the rise.
        Engine.Run(1, KeyCode.Space);
        Engine.Run(2);
        Assert.True(player.body.velocity.y < rising);
        Engine.Run(90);
        Assert.True(player.landSound.GetComponent<AudioSource>().isPlaying);
        // After landing (the land sound plays), a one-frame tap must leave the player, 15 frames
        // later, more than 0.2 below the height that 16 held frames reached. A longer press
        // therefore gives a higher jump.
        Engine.Run(1, KeyCode.Space);
        Engine.Run(15);
        Assert.True(player.transform.position.y < held - 0.2f);
    }

    [Fact]
    public void TheMagnetSticksToMetalUntilPressedAgainOrContactIsLost()
    {
        PlayerMovement player = EnterLevel();
        // Sixty frames of walking right are expected to bring the player against the level's metal
        // before X is pressed.
        Engine.Run(60, KeyCode.RightArrow);
        Engine.Run(1, KeyCode.X);
        Engine.Run(2);
        Assert.True(player.magnetized);
        // While stuck, gravityScale 0 and a mass of 1000000 keep the player in place, and 30 more
        // frames must not move it at all.
        Assert.Equal((0f, 1000000f), (player.body.gravityScale, player.body.mass));
        Assert.Equal(1, player.magnetAnimationsObject.GetComponent<Animator>().GetInteger("state"));
        Vector3 stuck = player.transform.position;
        Engine.Run(30);
        Assert.Equal(stuck, player.transform.position);

        // A second X releases the player and restores gravityScale and mass to 1.
        Engine.Run(1, KeyCode.X);
        Engine.Run(2);
        Assert.False(player.magnetized);
        Assert.Equal((1f, 1f), (player.body.gravityScale, player.body.mass));
        // Console output is captured so the lost-contact case can be searched for its "Tweaked
        // left" line.
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Engine.Run(1, KeyCode.X);
        // The Metal Block is moved out of reach one frame after X, so the player must end up not
        // magnetized.
        GameObject.Find("Metal Block").transform.position = new Vector3(30, 0.75f);
        Engine.Run(2);
        Assert.False(player.magnetized);
        Assert.Contains("Tweaked left", log.ToString());
        // Standard output is restored so later tests do not keep writing into this StringWriter.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    [Fact]
    public void AMagnetizedPlayerCreepsUpToAMetalCeiling()
    {
        PlayerMovement player = null;
        GameScene("Level 1.1", () =>
        {
            // The ceiling's centre is at 1.8 and its height is 1, so its underside is at 1.3.
            Box("Ceiling", new Vector2(0, 1.8f), new Vector2(4, 1), Scenes.MetalLayer);
            player = Scenes.Player(new GameObject("Players").transform, new Vector2(0, 0.5f), Scenes.LevelEnd(new Vector2(30, 0)));
        });
        Begin("Level 1.1", 2);
        Engine.Run(1, KeyCode.X);
        Engine.Run(30);
        Assert.True(player.magnetized);
        // The player starts at y 0.5, and y + 0.5 is taken as its top edge. That edge must creep
        // up to between 1.2 and 1.3, which is at the ceiling's underside.
        Assert.InRange(player.transform.position.y + 0.5f, 1.2f, 1.3f);
    }

    [Fact]
    public void AMagnetizedPlayerRidesADynamicObjectUntilItLeavesIt()
    {
        PlayerMovement player = null;
        GameScene("Level 1.1", () =>
        {
            Transform players = new GameObject("Players").transform;
            // A kinematic metal lift tagged Dynamic Object sits under the player; its top is at 0,
            // where the player stands.
            GameObject lift = Box("Lift", new Vector2(0, -0.5f), new Vector2(4, 1), Scenes.MetalLayer, typeof(Rigidbody2D));
            (lift.tag, lift.GetComponent<Rigidbody2D>().bodyType) = ("Dynamic Object", RigidbodyType2D.Kinematic);
            player = Scenes.Player(players, new Vector2(0, 0.5f), Scenes.LevelEnd(new Vector2(30, 0)));
        });
        Begin("Level 1.1", 5);
        // holder is the Players object that the player starts under and must return to after
        // release.
        Transform lift = GameObject.Find("Lift").transform, holder = GameObject.Find("Players").transform;
        Assert.Equal(holder, player.transform.parent);
        Engine.Run(1, KeyCode.X);
        Engine.Run(2);
        // The parent is checked on each of ten frames, so a re-parenting that undoes itself a
        // frame later would fail.
        for (int i = 0; i < 10; i++, Engine.Run(1)) Assert.Equal(lift, player.transform.parent);
        // The lift moves by (2, 3.5), so a child player at (0, 0.5) must move with it to (2, 4).
        lift.position = new Vector3(2, 3);
        Assert.Equal(new Vector3(2, 4), player.transform.position);

        // The lift is put back before release. After X and 10 frames of Space the player is
        // expected back under Players.
        lift.position = new Vector3(0, -0.5f);
        Engine.Run(1, KeyCode.X);
        Engine.Run(2);
        Engine.Run(10, KeyCode.Space);
        Assert.Equal(holder, player.transform.parent);
    }

    [Fact]
    public void SpikesBurstThePlayerIntoFragmentsAndItRespawns()
    {
        PlayerMovement player = EnterLevel();
        // From x 9.5, 25 frames of RightArrow are expected to reach the Spikes and burst the
        // player into a Fragments clone with four children, at least one moving faster than 1.
        player.transform.position = new Vector3(9.5f, 0.5f);
        Engine.Run(25, KeyCode.RightArrow);
        Transform fragments = GameObject.Find("Fragments(Clone)").transform, first = fragments.GetChild(0);
        Assert.Equal(4, fragments.childCount);
        Assert.Contains(Enumerable.Range(0, 4), i => fragments.GetChild(i).GetComponent<Rigidbody2D>().velocity.magnitude > 1);
        // The first fragment must survive spikes touched two frames after the burst. After 15
        // frames away it must be destroyed by them, so fragments are spared only for a short time
        // after bursting.
        first.position = GameObject.Find("Spikes").transform.position;
        Engine.Run(2);
        Assert.True(first != null);
        first.position = new Vector3(5, 3);
        Engine.Run(15);
        first.position = GameObject.Find("Spikes").transform.position;
        Engine.Run(2);
        Assert.True(first == null);

        // Forty frames later the player is back at (0, 0.5) with its collider enabled and can walk
        // again. The fragments are gone 150 frames after that.
        Engine.Run(40);
        Assert.Equal(0, player.transform.position.x, 3);
        Assert.Equal(0.5f, player.transform.position.y, 2);
        Assert.True(player.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(5, KeyCode.RightArrow);
        Assert.True(player.transform.position.x > 0);
        Engine.Run(150);
        Assert.True(fragments == null);

        // A launcher set to forming with spawnRadius 1 is cloned at (5, 3). After 30 frames each
        // of its four children must lie between 0.5 and 1.01 from its centre, and ResetFragments
        // puts all of them back on the centre.
        FragmentLauncher launcher = player.fragmentObject.GetComponent<FragmentLauncher>();
        (launcher.state, launcher.spawnRadius) = (FragmentLauncher.SynthesisState.forming, 1);
        Transform formed = UnityEngine.Object.Instantiate(player.fragmentObject, new Vector3(5, 3), Quaternion.identity).transform;
        Engine.Run(30);
        Assert.All(Enumerable.Range(0, 4), i => Assert.InRange(Vector2.Distance(formed.GetChild(i).position, formed.position), 0.5f, 1.01f));
        formed.GetComponent<FragmentLauncher>().ResetFragments();
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(new Vector3(5, 3), formed.GetChild(i).position));
    }

    [Fact]
    public void OneDieAllDieRestartsTheLevelAndWithoutRespawnThePlayerIsGone()
    {
        // Only one frame passes before oneDieAllDie is set on Players, and two more run before the
        // player is looked up.
        EnterLevel(1);
        GameObject.Find("Players").GetComponent<OneDieAllDie>().oneDieAllDie = true;
        Engine.Run(2);
        PlayerMovement player = GameObject.Find("Player").GetComponent<PlayerMovement>();
        // With the flag set, a death must reload Level 1.1 and destroy this player. A later player
        // with enableRespawn off must still be gone 40 frames after dying.
        player.Die();
        Engine.Run(45);
        Assert.True(player == null);
        Assert.Equal("Level 1.1", SceneInPlay);

        player = GameObject.Find("Player").GetComponent<PlayerMovement>();
        player.enableRespawn = false;
        player.Die();
        Engine.Run(40);
        Assert.True(player == null);
    }

    [Fact]
    public void ReachingTheLevelEndStopsThePlayerAndFadesToTheNextScene()
    {
        PlayerMovement player = EnterLevel();
        // From x 14, 20 frames of RightArrow reach the Level End and set its ending flag. Space
        // pressed after that must not lift the player off y 0.5, and the scene must change to
        // Chapter 1 Complete 35 frames later.
        player.transform.position = new Vector3(14, 0.5f);
        Engine.Run(20, KeyCode.RightArrow);
        Assert.True(GameObject.Find("Level End").GetComponent<LevelEnd>().ending);
        Engine.Run(1, KeyCode.Space);
        Engine.Run(5);
        Assert.Equal(0.5f, player.transform.position.y, 2);
        Engine.Run(30);
        Assert.Equal("Chapter 1 Complete", SceneInPlay);
    }

    [Fact]
    public void OnScreenButtonsDriveThePlayerInMobileMode()
    {
        // On Android the on-screen MobileButtons drive the player. Their handlers are called with
        // null because no event data is needed here.
        Application.platform = RuntimePlatform.Android;
        PlayerMovement player = EnterLevel();
        MobileButton Button(string name) => GameObject.Find(name).GetComponent<MobileButton>();
        Button("Right").OnPointerDown(null);
        Engine.Run(60);
        // Sixty frames of Right move the player to x 3.5.
        Assert.Equal(3.5f, player.transform.position.x, 2);
        // Magnet acts on each press: a press magnetizes, then after a release the next press
        // demagnetizes.
        Button("Magnet").OnPointerDown(null);
        Engine.Run(4);
        Assert.True(player.magnetized);
        Button("Magnet").OnPointerUp(null);
        Engine.Run(1);
        Button("Magnet").OnPointerDown(null);
        Engine.Run(4);
        Assert.False(player.magnetized);
        Button("Right").OnPointerUp(null);
        // Left and Jump held together must lift the player above y 1 while virtualAxisX turns
        // negative.
        Button("Left").OnPointerDown(null);
        Button("Jump").OnPointerDown(null);
        Engine.Run(20);
        Assert.True(player.transform.position.y > 1 && player.virtualAxisX < 0);
    }

    [Fact]
    public void ButtonsAndTogglesMoveStakesAndPanels()
    {
        GameScene("Level 1.1", () =>
        {
            // Both activators are 1x1 triggers with a half-second duration. The Stake moves from
            // unactivated (0, 5) to activated (4, 5) while the Button is pressed.
            ButtonBehavior button = Box("Button", new Vector2(0, 0), new Vector2(1, 1), 0, typeof(ButtonBehavior)).GetComponent<ButtonBehavior>();
            ToggleBehavior toggle = Box("Toggle", new Vector2(10, 0), new Vector2(1, 1), 0, typeof(ToggleBehavior)).GetComponent<ToggleBehavior>();
            (button.duration, toggle.duration, button.GetComponent<BoxCollider2D>().isTrigger, toggle.GetComponent<BoxCollider2D>().isTrigger) = (0.5f, 0.5f, true, true);
            Stake stake = new GameObject("Stake", typeof(Rigidbody2D), typeof(Stake)).GetComponent<Stake>();
            (stake.activationObject, stake.unactivated, stake.activated) = (button.gameObject, new Vector2(0, 5), new Vector2(4, 5));
            stake.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // Crate is a kinematic child of the stake, used later to check that the stake's motion
            // reaches what it carries.
            Add<Rigidbody2D>("Crate", stake.transform).bodyType = RigidbodyType2D.Kinematic;
            ShiftingPanel panel = Add<ShiftingPanel>("Panel");
            (panel.activationObject, panel.unactivated, panel.activated) = (toggle.gameObject, new Vector2(10, 5), new Vector2(10, 8));
            // Placed is a disabled Stake with a StakeValueSetter, used only at the end to store a
            // position and return to it.
            Stake placed = new GameObject("Placed", typeof(Stake), typeof(StakeValueSetter)).GetComponent<Stake>();
            placed.enabled = false;
            GameObject player = Box("Player", new Vector2(-5, 0), new Vector2(1, 1), 0, typeof(Rigidbody2D));
            (player.tag, player.GetComponent<Rigidbody2D>().bodyType) = ("Player", RigidbodyType2D.Kinematic);
        });
        Begin("Level 1.1");
        Transform player = GameObject.Find("Player").transform, stake = GameObject.Find("Stake").transform, panel = GameObject.Find("Panel").transform;
        player.position = Vector3.zero;
        // If a frame is 1/60 s, as the FPS readout test expects, 15 frames are half the 0.5 s
        // duration, so x should be near 2 on its way from 0 to 4.
        Engine.Run(15);
        Assert.InRange(stake.position.x, 1.5f, 2.5f);
        Engine.Run(20);
        Assert.Equal(new Vector3(4, 5), stake.position);
        // Leaving the button sends the stake back to (0, 5), so the button acts only while
        // pressed.
        player.position = new Vector3(-5, 0);
        Engine.Run(35);
        Assert.Equal(new Vector3(0, 5), stake.position);
        // A stake velocity of (1, 0) must give the Crate an x velocity of at least 2 within three
        // frames.
        stake.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        Engine.Run(3);
        Assert.True(GameObject.Find("Crate").GetComponent<Rigidbody2D>().velocity.x >= 2);

        // A five-frame visit flips the toggle: the panel goes to (10, 8) and stays there after the
        // player leaves, until the next visit returns it to (10, 5).
        player.position = new Vector3(10, 0);
        Engine.Run(5);
        player.position = new Vector3(-5, 0);
        Engine.Run(35);
        Assert.Equal(new Vector3(10, 8), panel.position);
        player.position = new Vector3(10, 0);
        Engine.Run(35);
        Assert.Equal(new Vector3(10, 5), panel.position);

        // setActivated stores the current position (7, 7) as activated, and goToActivated then
        // brings the object back there from the origin.
        StakeValueSetter setter = GameObject.Find("Placed").GetComponent<StakeValueSetter>();
        setter.transform.position = new Vector3(7, 7);
        setter.setActivated = true;
        Engine.Run(1);
        setter.transform.position = Vector3.zero;
        setter.goToActivated = true;
        Engine.Run(1);
        Assert.Equal(new Vector3(7, 7), setter.transform.position);
        Assert.Equal(new Vector2(7, 7), setter.GetComponent<Stake>().activated);
    }

    [Fact]
    public void TheCameraFollowsThePlayerWithinItsLimitsAndZoomsWithTheFade()
    {
        PlayerMovement player = EnterLevel();
        Camera camera = Camera.main;
        // The camera starts zoomed out, with a size of 7 to 7.5, and settles at 5 within 60
        // frames.
        Assert.InRange(camera.orthographicSize, 7f, 7.5f);
        Engine.Run(60);
        Assert.Equal(5, camera.orthographicSize, 2);
        // With the player at x 2.5 and XOffset 1, the camera must reach x 3.5, the player's x plus
        // the offset. Its y must be 2 rather than the player's 0.5.
        player.transform.position = new Vector3(2.5f, 0.5f);
        camera.GetComponent<CameraFollow>().XOffset = 1;
        Engine.Run(400);
        Assert.Equal((3.5f, 2f, -10f), ((float)Math.Round(camera.transform.position.x, 2), camera.transform.position.y, camera.transform.position.z));
        // With the player at x -2 the camera stays at 0, which acts as its left limit.
        player.transform.position = new Vector3(-2, 0.5f);
        Engine.Run(100);
        Assert.Equal(0, camera.transform.position.x, 3);

        // With staticCamera set, the camera must hold x 0 during R's fade-out although the player
        // is at 3, while its size grows above 5.5 again.
        camera.GetComponent<CameraFollow>().staticCamera = true;
        player.transform.position = new Vector3(3, 0.5f);
        Engine.Run(1, KeyCode.R);
        Engine.Run(20);
        Assert.Equal(0, camera.transform.position.x, 3);
        Assert.True(camera.orthographicSize > 5.5f);
    }

    [Fact]
    public void ClicksSpawnPlayersThatDoNotRespawnAndKillThem()
    {
        GameScene("Demolition Simulator", () =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            Box("Floor", new Vector2(0, -3.5f), new Vector2(20, 1), Scenes.GroundLayer);
            PlayerMovement template = Scenes.Player(new GameObject("Templates").transform, Vector2.zero, Scenes.LevelEnd(new Vector2(30, 0)));
            // The template is left inactive, so the Player-tagged objects found afterwards are
            // only the spawned copies.
            template.gameObject.SetActive(false);
            Add<PlayerSpawner>("Spawner").spawnables = new[] { template.gameObject };
        });
        Begin("Demolition Simulator");
        // A Mouse0 click at (960, 540) must spawn exactly one player, parented to the Spawner,
        // with enableRespawn off. A second click must kill it, leaving no Player-tagged object
        // after 60 frames.
        Input.mousePosition = new Vector3(960, 540);
        Engine.Run(1, KeyCode.Mouse0);
        Engine.Run(1);
        GameObject spawned = GameObject.FindGameObjectsWithTag("Player").Single();
        Assert.False(spawned.GetComponent<PlayerMovement>().enableRespawn);
        Assert.Equal(GameObject.Find("Spawner").transform, spawned.transform.parent);

        Engine.Run(1, KeyCode.Mouse0);
        Engine.Run(60);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }
}

public class ExampleTests : Play
{
    [Fact]
    public void TypedLinesPlayFromTheTitleScreenThroughTheLevelToTheChapterEnd()
    {
        string Lines(string line, int count) => string.Concat(Enumerable.Repeat(line + "\n", count));
        // The script clicks through the title and chapter menus, walks right with jumps and
        // presses X twice to stick to metal and let go.
        string input = "wait 5\nclick Play\nwait 40\nclick Chapter 1\nwait 40\n" + Lines("RightArrow", 60) + "Space\nwait 6\nX\nwait 30\nwait 10\nX\nwait 30\n"
            + "RightArrow Space\n" + Lines("RightArrow", 120) + "wait 90\n"
            + Lines("RightArrow", 45) + "RightArrow Space\n" + Lines("RightArrow", 75) + "RightArrow Space\n" + Lines("RightArrow", 60) + "wait 60\n";
        StringWriter output = new StringWriter();
        Program.Run(new StringReader(input), output);
        // The output is read as lines of the form [Scene] Player (x, y).
        string[] lines = output.ToString().Split(Environment.NewLine);

        Assert.Contains("[Chapter Select] ", lines);
        Assert.Equal(lines[68], lines[69]);
        Assert.True(float.Parse(lines[69].Split(", ")[1].TrimEnd(')')) > 1);
        Assert.Equal("[Level 1.1] Player (3.50, 0.50)", lines[71]);
        Assert.Contains(lines, l => l.StartsWith("[Level 1.1] Player (10."));
        // After reaching x 10 the player must later show at (0.00, 0.50), where a respawn puts it.
        Assert.Contains("[Level 1.1] Player (0.00, 0.50)", lines.SkipWhile(l => !l.Contains("(10.")));
        // The output ends with a newline, so the last element of the split is empty and the last
        // printed line is at ^2.
        Assert.Equal("[Chapter 1 Complete] ", lines[^2]);
        Assert.InRange(PlayerPrefs.GetFloat("ch1time"), 5, 15);
    }
}
