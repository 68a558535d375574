/*
 * Plays one music track per scene. When the loaded non-statistics scene changes, it finds the
 * track whose scene list names that scene. If that track differs from the one playing, it stops
 * the old track object and spawns a new TrackManager from the prefab, which holds the track data.
 * A scene that no track lists leaves the current music playing. MusicTrack and TrackLayer are
 * serialized data describing tracks and their layers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    public List<MusicTrack> musicTracks;
    public GameObject trackPrefab;

    private Scene currentScene;
    private TrackManager currentTrack;

    // Start is called before the first frame update
    void Start()
    {
        currentScene = GetActiveSceneNotStatistics();
        UpdateTrack();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentScene != GetActiveSceneNotStatistics())
        {
            currentScene = GetActiveSceneNotStatistics();
            UpdateTrack();
        }
    }

    void UpdateTrack()
    {
        MusicTrack toSwitch = null;

        // The break leaves only the inner loop, so when several tracks list the same scene, the
        // last one in the list wins.
        foreach (MusicTrack track in musicTracks)
        {
            foreach (string scene in track.trackScenes)
            {
                if (scene == currentScene.name)
                {
                    toSwitch = track;
                    break;
                }
            }
        }

        if (toSwitch != null)
        {
            if (currentTrack == null || toSwitch != currentTrack.musicTrack)
            {
                PlayTrack(toSwitch);
            }
        }
    }

    void PlayTrack(MusicTrack track)
    {
        if (currentTrack != null)
        {
            currentTrack.Stop();
        }

        currentTrack = Instantiate(trackPrefab).GetComponent<TrackManager>();
        currentTrack.name = track.trackName;
        currentTrack.musicTrack = track;
    }

    /// <summary>
    /// Returns the first loaded scene whose name isn't the statistics scene, falling back to build
    /// index 0.
    /// </summary>
    public static Scene GetActiveSceneNotStatistics()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene")
            {
                return SceneManager.GetSceneAt(i);
            }
        }

        return SceneManager.GetSceneByBuildIndex(0);
    }
}

[System.Serializable]
public class MusicTrack
{
    public string trackName;
    public List<string> trackScenes;
    public List<TrackLayer> trackLayers;
    public AudioMixer defaultMixer;
}

[System.Serializable]
public class TrackLayer
{
	public string layerName;
	public AudioClip layerTrack;
	public enum EnableTrigger { Scene, Magnetism };
	public EnableTrigger enableTrigger;
    public List<string> layerScenes;
    public string playerName;
}
