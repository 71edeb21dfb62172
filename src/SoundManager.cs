using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound clips that sit at a Resources path. One AudioSource per path, kept on an object that
/// outlives scene loads, so that StopSound can stop the clip that PlaySound started.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    private static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
            }
            return instance;
        }
    }

    public static void PlaySound(string path)
    {
        AudioSource source;
        if (!Instance.sources.TryGetValue(path, out source))
        {
            source = Instance.gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            Instance.sources[path] = source;
        }
        source.Play();
    }

    public static void StopSound(string path)
    {
        AudioSource source;
        if (Instance.sources.TryGetValue(path, out source))
            source.Stop();
    }
}
