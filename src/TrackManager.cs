/*
 * Plays one music track, made by MusicManager from its track prefab. Each of the track's layers
 * loops on an AudioSource of its own, and every frame a layer is heard (volume 1) or silenced
 * (volume 0): a Scene layer while the current non-statistics scene is one of its layerScenes, a
 * Magnetism layer while the player named playerName is magnetized. All are silent while
 * settingMusic is 0. The track outlives scene changes until MusicManager stops it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public MusicTrack musicTrack;

    private List<AudioSource> layerSources = new List<AudioSource>();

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
            return layer.layerScenes.Contains(MusicManager.GetActiveSceneNotStatistics().name);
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
