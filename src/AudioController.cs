using System.Collections.Generic;
using UnityEngine;

public class AudioController : Singleton<AudioController>
{
    public AudioSource Source;
    public AudioClip MenuMusic;
    public List<AudioClip> Songs;

    // The music plays on across scene loads, as GameConfig stays: the first controller is kept, a later scene's copy goes.
    void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    public static void PlayMenuMusic()
    {
        Instance.Source.clip = Instance.MenuMusic;
        Instance.Source.Play();
    }

    public static void PlaySong(string name)
    {
        Instance.Source.clip = Instance.Songs.Find(song => song.name == name);
        Instance.Source.Play();
    }

    public static string GetSongName(AudioClip clip)
    {
        return clip.name;
    }
}
