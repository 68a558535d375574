using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void AnObjectCirclesItsOriginAndSpins()
    {
        GameScene("Level 1.1", () =>
        {
            MoveInCircle circle = Add<MoveInCircle>("Saw");
            (circle.origin, circle.radius, circle.speed, circle.rotationSpeed) = (new Vector2(1, 1), 2, 1, 0.5f);
            MoveInCircle moon = Add<MoveInCircle>("Moon", circle.transform);
            (moon.originAtParent, moon.isInverted, moon.radius, moon.speed) = (true, true, 1, 2);
        });
        Begin("Level 1.1", 60);
        Transform saw = GameObject.Find("Saw").transform, moon = GameObject.Find("Moon").transform;
        Assert.Equal(1 + 2 * Mathf.Sin(1), saw.position.x, 3);
        Assert.Equal(1 + 2 * Mathf.Cos(1), saw.position.y, 3);
        Assert.Equal(Mathf.Cos(2), moon.position.x - saw.position.x, 3);
        Assert.Equal(Mathf.Sin(2), moon.position.y - saw.position.y, 3);
        Assert.Equal(0.5f * 120 * 58 / 60, saw.rotation.eulerAngles.z, 1);
    }

    static Camera MainCamera()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        return camera;
    }

    [Fact]
    public void TheFreeCameraZoomsWithinLimitsPansWithTheRightButtonAndGlidesBack()
    {
        GameScene("Demolition Simulator", () =>
        {
            CameraZoomChanger zoom = MainCamera().gameObject.AddComponent<CameraZoomChanger>();
            (zoom.sensitivity, zoom.speed, zoom.minMultiplier, zoom.maxMultiplier) = (0.1f, 1, 0.5f, 2);
        });
        Begin("Demolition Simulator");
        Input.mouseScrollDelta = new Vector2(0, 1);
        Engine.Run(1);
        Assert.Equal(4.5f, Camera.main.orthographicSize, 3);
        for (int i = 0; i < 20; i++)
        {
            Input.mouseScrollDelta = new Vector2(0, 3);
            Engine.Run(1);
        }
        Engine.Run(1);
        Assert.Equal(2.5f, Camera.main.orthographicSize, 3);

        Input.mousePosition = new Vector3(960, 540);
        Engine.Run(1, KeyCode.Mouse1);
        Input.mousePosition = new Vector3(1460, 540);
        Engine.Run(1, KeyCode.Mouse1);
        float moved = -500 * 2 * 2.5f / 1080;
        Assert.Equal(moved, Camera.main.transform.position.x, 3);

        Engine.Run(1, KeyCode.R);
        Assert.Equal(moved * 0.9f, Camera.main.transform.position.x, 3);
        Engine.Run(30);
        Assert.InRange(Camera.main.transform.position.x, -0.5f, 0);
    }

    static TrackLayer Layer(TrackLayer.EnableTrigger trigger, string scene) =>
        new TrackLayer { enableTrigger = trigger, layerScenes = new List<string> { scene }, playerName = "Player" };

    [Fact]
    public void EachSceneGetsItsTrackAndLayersFollowSceneAndMagnetism()
    {
        foreach (string scene in new[] { "Title Screen", "Chapter Select", "Level 1.1" }) GameScene(scene);
        StatisticsScene(() =>
        {
            MusicManager music = Add<MusicManager>("Music Manager");
            music.trackPrefab = Engine.Prefab("Track", typeof(TrackManager));
            music.musicTracks.Add(new MusicTrack { trackName = "Menu", trackScenes = new List<string> { "Title Screen" },
                trackLayers = new List<TrackLayer> { Layer(TrackLayer.EnableTrigger.Scene, "Title Screen"), Layer(TrackLayer.EnableTrigger.Scene, "Chapter Select") } });
            music.musicTracks.Add(new MusicTrack { trackName = "Level", trackScenes = new List<string> { "Level 1.1" },
                trackLayers = new List<TrackLayer> { Layer(TrackLayer.EnableTrigger.Magnetism, "") } });
        });
        Begin("Title Screen", 4);
        AudioSource[] Layers(string track) => GameObject.Find(track).GetComponents<AudioSource>();
        Assert.Equal(new[] { 1f, 0f }, Layers("Menu").Select(s => s.volume));
        Assert.True(Layers("Menu")[0].isPlaying && Layers("Menu")[0].loop);

        Go("Chapter Select");
        Assert.Equal(new[] { 0f, 1f }, Layers("Menu").Select(s => s.volume));
        PlayerPrefs.SetInt("settingMusic", 0);
        Engine.Run(1);
        Assert.Equal(new[] { 0f, 0f }, Layers("Menu").Select(s => s.volume));

        PlayerPrefs.SetInt("settingMusic", 1);
        Go("Level 1.1", 3);
        Assert.Null(GameObject.Find("Menu"));
        Assert.Equal(0f, Layers("Level")[0].volume);
        PlayerMovement player = Add<PlayerMovement>("Player");
        player.enabled = false;
        player.magnetized = true;
        Engine.Run(1);
        Assert.Equal(1f, Layers("Level")[0].volume);
    }

    [Fact]
    public void HelpersFindCornersRoundAndTheSceneInPlay()
    {
        GameScene("Title Screen", () =>
        {
            BoxCollider2D box = Add<BoxCollider2D>("Box");
            (box.size, box.offset, box.transform.position) = (new Vector2(2, 4), new Vector2(1, 0), new Vector3(3, 3));
        });
        StatisticsScene();
        Begin("Title Screen");
        UsefulMethods methods = new UsefulMethods();
        Assert.Equal(new Vector2(5, 1), methods.GetCorner(GameObject.Find("Box").GetComponent<BoxCollider2D>(), 1, -1));
        Assert.Equal(3.14f, methods.RoundToPlace(3.14159f, 2));
        Assert.Equal(0, methods.GASBINS());
        Assert.Equal("0.14.0.5.2", BuildConstants.version);
        Assert.Equal(BuildConstants.Platform.iOS, BuildConstants.platform);
    }
}
