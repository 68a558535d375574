// The engine's part of the example: the build's scenes, made in code as the game's scene files would hold them.
// Art and sound are blank placeholders; the animations are their events alone.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer numbers for the colliders below. Player and MetalInteraction take them as bit masks,
    /// so 1 &lt;&lt; GroundLayer is 64 and 1 &lt;&lt; MetalLayer is 128.
    /// </summary>
    public const int GroundLayer = 6, MetalLayer = 7, PlayerLayer = 8;

    /// <summary>The build list, in order: each level's previous and next scene exist.</summary>
    public static void Register()
    {
        // The order of these calls sets the build indices 0 to 4. Program loads index 0, the title
        // screen, and LevelEnd's exit to the next scene takes Level 1.1 at index 3 on to Chapter 1
        // Complete at index 4. Inserting a scene between them changes where the level leads.
        Engine.AddScene("Title Screen", TitleScreen);
        Engine.AddScene("Statistics Manager Scene", StatisticsManagerScene);
        Engine.AddScene("Chapter Select", ChapterSelect);
        Engine.AddScene("Level 1.1", Level);
        Engine.AddScene("Chapter 1 Complete", ChapterComplete);
    }

    /// <summary>
    /// The constructor adds the components before parent and position are set, so position is in
    /// world space and the object lands there under any parent. While a scene is being built its
    /// objects are not yet live, so their Awake waits until the build has finished.
    /// </summary>
    static GameObject Object(string name, Vector2 position, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The layer set here decides which LayerMask the collider falls into, and so whether players
    /// stand on it.
    /// </summary>
    static BoxCollider2D Box(string name, Vector2 position, Vector2 size, int layer, Transform parent = null)
    {
        BoxCollider2D box = Object(name, position, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.size = size;
        box.gameObject.layer = layer;
        return box;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI tmp = Object(name, Vector2.zero, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// The label child is named "NAME Text". GameObject.Find with the plain name, as Program's
    /// click command uses, therefore reaches the button and not its label. Extra components such as
    /// ChapterButton are added before the Button.
    /// </summary>
    static Button Button(string name, UnityAction onClick, params Type[] components)
    {
        Button button = Object(name, Vector2.zero, null, components).AddComponent<Button>();
        Text(name + " Text", button.transform, name);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>The fade; its animations end by calling ToTarget, ToTitleScreen or ToCredits.</summary>
    static FadeControl Fade(Transform parent = null)
    {
        // Each event pairs a value of the animator's fadeState parameter, taken from
        // FadeControl.FadeState, with the FadeControl method that the doc comment names, at 0.5.
        GameObject fade = Object("Fade", Vector2.zero, parent, typeof(FadeControl), typeof(Animator));
        Animator animator = fade.GetComponent<Animator>();
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.fadingOut, "ToTarget", 0.5f);
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.fadingOutToTitle, "ToTitleScreen", 0.5f);
        animator.AddEvent("fadeState", (int)FadeControl.FadeState.credits, "ToCredits", 0.5f);
        FadeControl control = fade.GetComponent<FadeControl>();
        // The fade animates its own Animator, so FadeControl is pointed at its own object.
        control.animationObject = fade;
        return control;
    }

    static FadeControl Menu()
    {
        // The result is dropped because the GameObject constructor already puts the object into
        // the scene being built.
        new GameObject("Statistics Manager Scene Loader", typeof(StatisticsManagerSceneLoader));
        return Fade();
    }

    static void TitleScreen()
    {
        FadeControl fade = Menu();
        // Each button chooses its exit before FadeOut starts, the same order LevelEnd uses with
        // SetExitToNext.
        Button("Play", () => { fade.SetExitToChapterSelect(); fade.FadeOut(); });
        Button("Quit", () => { fade.SetExitToQuit(); fade.FadeOut(); });
    }

    public static void StatisticsManagerScene()
    {
        StatisticsManager manager = new GameObject("Statistics Manager", typeof(StatisticsManager)).GetComponent<StatisticsManager>();
        // M toggles mobile mode. The arrows, B, A and Return are the keyboard side of the seven
        // inputs that KonamiMobile supplies as on-screen buttons.
        manager.mobileToggle.AddBinding(KeyCode.M);
        manager.horizontal.AddAxisBinding(KeyCode.LeftArrow, KeyCode.RightArrow);
        manager.vertical.AddAxisBinding(KeyCode.DownArrow, KeyCode.UpArrow);
        manager.b.AddBinding(KeyCode.B);
        manager.a.AddBinding(KeyCode.A);
        manager.start.AddBinding(KeyCode.Return);

        MusicManager music = new GameObject("Music Manager", typeof(MusicManager)).GetComponent<MusicManager>();
        // The track template is a prefab outside every loaded scene, so its own TrackManager never
        // starts or updates. Only the copies that MusicManager makes from it play.
        music.trackPrefab = Engine.Prefab("Track", typeof(TrackManager));
        music.musicTracks.Add(new MusicTrack
        {
            trackName = "Menu Theme",
            trackScenes = new List<string> { "Title Screen", "Chapter Select" },
            trackLayers = new List<TrackLayer> { new TrackLayer { layerName = "Melody", layerTrack = new AudioClip(), layerScenes = new List<string> { "Title Screen", "Chapter Select" } } },
        });
        // In Level 1.1 the Drums layer plays, and the Magnet layer follows the magnetized state of
        // the object named Player, which is the name Player() gives its GameObject. In Chapter 1
        // Complete the track still claims the scene, but Drums lists only Level 1.1 and no Player
        // exists, so both layers go silent.
        music.musicTracks.Add(new MusicTrack
        {
            trackName = "Chapter 1 Theme",
            trackScenes = new List<string> { "Level 1.1", "Chapter 1 Complete" },
            trackLayers = new List<TrackLayer>
            {
                new TrackLayer { layerName = "Drums", layerTrack = new AudioClip(), layerScenes = new List<string> { "Level 1.1" } },
                new TrackLayer { layerName = "Magnet", layerTrack = new AudioClip(), enableTrigger = TrackLayer.EnableTrigger.Magnetism, playerName = "Player" },
            },
        });
    }

    static void ChapterSelect()
    {
        FadeControl fade = Menu();
        Text("CHAPTER TEXT", null);
        Button("Chapter 1", () => { fade.SetExitToChapter(1); fade.FadeOut(); }, typeof(ChapterButton)).GetComponent<ChapterButton>().chapterNumber = 1;
        Button("Chapter 2", () => { fade.SetExitToChapter(2); fade.FadeOut(); }, typeof(ChapterButton)).GetComponent<ChapterButton>().chapterNumber = 2;
        ChapterButton continueButton = Button("Continue", () => { fade.SetExitToNewestChapter(); fade.FadeOut(); }, typeof(ChapterButton)).GetComponent<ChapterButton>();
        continueButton.continueButton = true;
        continueButton.chapterNumber = 1;
        // Back passes FadeOutToTitle itself and sets no exit, because the fadingOutToTitle event
        // leads straight to ToTitleScreen.
        Button("Back", fade.FadeOutToTitle);
    }

    static void ChapterComplete()
    {
        FadeControl fade = Menu();
        // Shows the finalTime preference as a floating-point value.
        PlayerPrefDisplay time = Text("Final Time", null).gameObject.AddComponent<PlayerPrefDisplay>();
        time.playerPref = "finalTime";
        time.typeOfPlayerPref = PlayerPrefDisplay.TypeOfPref.floatingPoint;
        Button("Title", fade.FadeOutToTitle);
    }

    /// <summary>A floor between two walls, a metal block, spikes, and the level end at x = 15.</summary>
    static void Level()
    {
        new GameObject("Statistics Manager Scene Loader", typeof(StatisticsManagerSceneLoader));
        // The floor spans x from -10 to 30 with its top at y 0. The walls stand at x -4 to -3 and
        // 18 to 19, four units high. The metal block rises 1.5 between x 4 and 5. The player
        // starts at x 0 with its bottom on the floor, so it must get past the block and the spikes
        // at x 10.5 to 11.5 to reach the end at x 15 to 16.
        Box("Floor", new Vector2(10, -0.5f), new Vector2(40, 1), GroundLayer);
        Box("Left Wall", new Vector2(-3.5f, 2), new Vector2(1, 4), GroundLayer);
        Box("Right Wall", new Vector2(18.5f, 2), new Vector2(1, 4), GroundLayer);
        Box("Metal Block", new Vector2(4.5f, 0.75f), new Vector2(1, 1.5f), MetalLayer);
        // The spikes use layer 0, outside both ground masks, and they are a trigger tagged Hazard,
        // so players pass into them rather than stand on them.
        BoxCollider2D spikes = Box("Spikes", new Vector2(11, 0.25f), new Vector2(1, 0.5f), 0);
        spikes.isTrigger = true;
        spikes.gameObject.tag = "Hazard";
        GameObject end = LevelEnd(new Vector2(15.5f, 1.5f));
        // The player becomes a child of this holder, which carries OneDieAllDie.
        Transform players = new GameObject("Players", typeof(OneDieAllDie)).transform;
        PlayerMovement player = Player(players, new Vector2(0, 0.5f), end);

        GameObject camera = Object("Main Camera", new Vector2(0, 0), null, typeof(Camera), typeof(CameraFollow));
        camera.tag = "MainCamera";
        CameraFollow follow = camera.GetComponent<CameraFollow>();
        follow.objectsToFollow = new[] { player.gameObject };
        (follow.LeftLimit, follow.RightLimit, follow.LowerLimit, follow.UpperLimit) = (0, 10, 2, 6);
        (follow.ZOffset, follow.smoothTime, follow.multiplier, follow.speed) = (-10, 0.2f, 1.5f, 1);

        PlayerPrefDisplay timer = Text("Run Timer", null).gameObject.AddComponent<PlayerPrefDisplay>();
        timer.formatType = PlayerPrefDisplay.FormatType.timeReadout;

        // The four mobile buttons are descendants of this object, so switching it on or off by
        // platform reaches all of them through activeInHierarchy.
        ToggleBasedOnPlatform mobile = new GameObject("Mobile Controls", typeof(ToggleBasedOnPlatform)).GetComponent<ToggleBasedOnPlatform>();
        mobile.platforms = new List<RuntimePlatform> { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer };
        mobile.enableOnPlatform = true;
        MobileControlsController controls = Object("Buttons", Vector2.zero, mobile.transform, typeof(MobileControlsController)).GetComponent<MobileControlsController>();
        // This local helper shadows the MobileButton type name inside the method. Each button it
        // makes becomes a child of Buttons.
        MobileButton MobileButton(string name) => Object(name, Vector2.zero, controls.transform, typeof(MobileButton)).GetComponent<MobileButton>();
        controls.mobileLeftButton = MobileButton("Left");
        controls.mobileRightButton = MobileButton("Right");
        controls.mobileJumpButton = MobileButton("Jump");
        controls.mobileMagnetButton = MobileButton("Magnet");
    }

    /// <summary>The level end's trigger, with the level's fade as its child.</summary>
    public static GameObject LevelEnd(Vector2 position)
    {
        // Layer 0 keeps the trigger out of the ground masks. At the position Level passes, it
        // covers x 15 to 16 and y 0 to 3.
        BoxCollider2D end = Box("Level End", position, new Vector2(1, 3), 0);
        end.isTrigger = true;
        end.gameObject.AddComponent<LevelEnd>();
        // LevelEnd finds its fade with transform.Find("Fade"), which matches a direct child by
        // name, so the fade must stay a direct child named Fade.
        Fade(end.transform);
        return end.gameObject;
    }

    /// <summary>
    /// A player: arrows walk, Space jumps, X magnetizes. Its respawn animation calls Respawning, Respawn and
    /// DoneRespawning; its death bursts it into the fragments prefab.
    /// </summary>
    public static PlayerMovement Player(Transform holder, Vector2 position, GameObject levelEnd)
    {
        GameObject go = Box("Player", position, new Vector2(1, 1), PlayerLayer, holder).gameObject;
        // The Player tag is what ButtonBehavior, ToggleBehavior, LevelEnd and Program's position
        // report look for.
        go.tag = "Player";
        go.AddComponent<Rigidbody2D>();
        Animator respawn = go.AddComponent<Animator>();
        // The three events fire in this order, at 0, 0.5 and 1, while respawning is true.
        respawn.AddEvent("respawning", true, "Respawning", 0);
        respawn.AddEvent("respawning", true, "Respawn", 0.5f);
        respawn.AddEvent("respawning", true, "DoneRespawning", 1);
        PlayerMovement player = go.AddComponent<PlayerMovement>();
        MetalInteraction metal = go.AddComponent<MetalInteraction>();
        (metal.metal, metal.metalDistanceCheck, metal.ceilingDistanceCheck) = (1 << MetalLayer, 0.1f, 0.5f);

        // Both ground and metal count as ground, so the player can stand on the block and on the
        // walls as well as on the floor.
        player.ground = new LayerMask[] { 1 << GroundLayer, 1 << MetalLayer };
        (player.walkSpeed, player.jumpSpeed, player.groundCheckDistance, player.ceilingCheckDistance, player.ceilingIncrement) = (5, 10, 0.1f, 0.1f, 0.05f);
        player.horizontalAxis = "Horizontal";
        player.horizontalMovement.AddAxisBinding(KeyCode.LeftArrow, KeyCode.RightArrow);
        player.jumpAction.AddBinding(KeyCode.Space);
        player.magnetizeAction.AddBinding(KeyCode.X);
        // PlayerMovement gets the level end so that its ending flag can stop player control.
        player.levelEndController = levelEnd;
        // Each of these children is made at the player's position and then parented to the player,
        // leaving a local offset of zero, so it moves with the player.
        player.magnetAnimationsObject = Object("Magnet Animations", position, go.transform, typeof(Animator));
        player.jumpSound = Object("Jump Sound", position, go.transform, typeof(AudioSource));
        player.landSound = Object("Land Sound", position, go.transform, typeof(AudioSource));
        player.moveSound = Object("Move Sound", position, go.transform, typeof(AudioSource));
        player.moveSoundFade = 0.2f;

        // Engine.Prefab keeps the fragments outside every scene, and each call to Player builds
        // its own set.
        GameObject fragments = Engine.Prefab("Fragments", typeof(FragmentLauncher));
        FragmentLauncher launcher = fragments.GetComponent<FragmentLauncher>();
        launcher.state = FragmentLauncher.SynthesisState.destroying;
        (launcher.xDirectionMin, launcher.xDirectionMax, launcher.yDirectionMin, launcher.yDirectionMax) = (-1, 1, 0.5f, 1);
        (launcher.speedMin, launcher.speedMax, launcher.despawnTime) = (3, 6, 1);
        for (int i = 0; i < 4; i++)
        {
            // Box first puts each fragment into the scene being built, then parents it under the
            // prefab, which takes it out of the scene's roots. Integer i / 2 together with i % 2
            // places the four squares: i = 0 gives (-0.25, -0.25), 1 gives (0.25, -0.25), 2 gives
            // (-0.25, 0.25) and 3 gives (0.25, 0.25).
            GameObject fragment = Box("Fragment", new Vector2(i % 2 - 0.5f, i / 2 - 0.5f) / 2, new Vector2(0.25f, 0.25f), 9, fragments.transform).gameObject;
            fragment.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            fragment.AddComponent<FragmentBehavior>();
            fragment.AddComponent<Animator>();
        }
        player.fragmentObject = fragments;
        return player;
    }
}
