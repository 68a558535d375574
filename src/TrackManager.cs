/*
 * Plays one music track, made by MusicManager from its track prefab. Each of the track's layers
 * loops on an AudioSource of its own, and every frame a layer is heard (volume 1) or silenced
 * (volume 0): a Scene layer while the last scene in play that the track lists is one of its
 * layerScenes, so a scene that no track lists keeps the mix it came with; a Magnetism layer while
 * the player named playerName is magnetized. All are silent while settingMusic is 0. The track
 * outlives scene changes until MusicManager stops it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public MusicTrack musicTrack;

    private List<AudioSource> layerSources = new List<AudioSource>();
    private string sceneInPlay;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // musicTrack is set after Instantiate, so the layers are made here rather than in Awake.
    void Start()
    {
        foreach (TrackLayer layer in musicTrack.trackLayers)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = layer.layerTrack;
            source.loop = true;
            source.volume = 0;
            source.Play();
            layerSources.Add(source);
        }
    }

    void Update()
    {
        string scene = MusicManager.GetActiveSceneNotStatistics().name;
        if (musicTrack.trackScenes.Contains(scene))
        {
            sceneInPlay = scene;
        }

        for (int i = 0; i < layerSources.Count; i++)
        {
            layerSources[i].volume = LayerHeard(musicTrack.trackLayers[i]) ? 1 : 0;
        }
    }

    bool LayerHeard(TrackLayer layer)
    {
        if (PlayerPrefs.GetInt("settingMusic") == 0)
        {
            return false;
        }

        if (layer.enableTrigger == TrackLayer.EnableTrigger.Scene)
        {
            return layer.layerScenes.Contains(sceneInPlay);
        }

        GameObject player = GameObject.Find(layer.playerName);
        return player != null && player.GetComponent<PlayerMovement>().magnetized;
    }

    public void Stop()
    {
        foreach (AudioSource source in layerSources)
        {
            source.Stop();
        }

        Destroy(gameObject);
    }
}
