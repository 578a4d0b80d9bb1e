using System.Collections.Generic;
using UnityEngine;

public class AudioController : Singleton<AudioController>
{
    public AudioSource Source;
    public AudioClip MenuMusic;
    public List<AudioClip> Songs;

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
