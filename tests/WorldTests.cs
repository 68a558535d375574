/*
 * Checks in-level behaviour and helper methods: circular motion, the free camera, music per scene,
 * and small utility results. Each test builds a scene whose components are configured with tuple
 * assignments, runs a number of frames, and compares transforms, audio volumes or return values
 * with numbers worked out from those settings.
 */
using System.Linq;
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
        // After 60 frames, speed 1 puts the saw at angle 1 around (1,1) with radius 2, and the
        // inverted moon, with speed 2 and radius 1, sits at angle 2 around the saw.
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
        // One scroll step with sensitivity 0.1 is expected to give size 4.5. Twenty large steps
        // then reach the lower limit of 2.5, which with minMultiplier 0.5 fits a starting size of
        // 5.
        Input.mouseScrollDelta = new Vector2(0, 1);
        Engine.Run(1);
        Assert.Equal(4.5f, Camera.main.orthographicSize, 3);
        for (int i = 0; i < 20; i++)
        {
            Input.mouseScrollDelta = new Vector2(0, 3);
            Engine.Run(1);
        }
        Assert.Equal(2.5f, Camera.main.orthographicSize, 3);

        Input.mousePosition = new Vector3(960, 540);
        Engine.Run(1, KeyCode.Mouse1);
        Input.mousePosition = new Vector3(1460, 540);
        Engine.Run(1, KeyCode.Mouse1);
        // A 500 pixel drag with the right button covers 500 × 2 × 2.5 / 1080 ≈ 2.31 world units on
        // a 1080 pixel high screen, and the camera moves opposite the drag.
        float moved = -500 * 2 * 2.5f / 1080;
        Assert.Equal(moved, Camera.main.transform.position.x, 3);

        // R is expected to shrink the offset by 0.9 each frame, so after 31 frames it is about
        // -2.31 × 0.9^31 ≈ -0.09.
        Engine.Run(1, KeyCode.R);
        Assert.Equal(moved * 0.9f, Camera.main.transform.position.x, 3);
        Engine.Run(30);
        Assert.InRange(Camera.main.transform.position.x, -0.5f, 0);
    }

    [Fact]
    public void EachSceneGetsItsTrackAndLayersFollowSceneAndMagnetism()
    {
        Scenes.Register();
        GameScene("Statistics");
        Begin("Title Screen", 4);
        AudioSource melody = GameObject.Find("Menu Theme").GetComponent<AudioSource>();
        Assert.True(melody.isPlaying && melody.loop && melody.volume == 1);
        Go("Statistics");
        PlayerPrefs.SetInt("settingMusic", 0);
        Engine.Run(1);
        Assert.Equal(0, melody.volume);
        PlayerPrefs.SetInt("settingMusic", 1);
        Engine.Run(1);
        Assert.Equal(1, melody.volume);
        Go("Level 1.1", 3);
        // The menu theme object is destroyed when a level loads, so Unity's null check on it
        // holds.
        Assert.True(melody == null);
        AudioSource[] layers = GameObject.Find("Chapter 1 Theme").GetComponents<AudioSource>();
        Assert.Equal(new[] { 1f, 0f }, layers.Select(s => s.volume));
        // Holding right for 60 frames and then pressing X is expected to bring the second layer up
        // to full volume.
        Engine.Run(60, KeyCode.RightArrow);
        Engine.Run(1, KeyCode.X);
        Engine.Run(3);
        Assert.Equal(new[] { 1f, 1f }, layers.Select(s => s.volume));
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
        // The box centre is (3,3) plus offset (1,0), which is (4,3). Half of size (2,4) is (1,2),
        // so corner (1,-1) is (5,1).
        Assert.Equal(new Vector2(5, 1), methods.GetCorner(GameObject.Find("Box").GetComponent<BoxCollider2D>(), 1, -1));
        Assert.Equal(3.14f, methods.RoundToPlace(3.14159f, 2));
        Assert.Equal(0, methods.GetActiveSceneBuildIndexNotStatistics());
        Assert.Equal("0.14.0.5.2", BuildConstants.version);
        Assert.Equal(BuildConstants.Platform.iOS, BuildConstants.platform);
    }
}
