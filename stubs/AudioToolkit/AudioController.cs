// Stand-in for the audio toolkit: there is no sound device, so the controller keeps what plays.
using System.Collections.Generic;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            foreach (GameObject go in Player.world) if (go.GetComponent<T>() is T found) return found;
            return null;
        }
    }
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public static List<string> playing = new List<string>();
    public static string music;
    public float Volume = 1f;

    public static void Play(string audioID) { playing.Add(audioID); }
    public static void PlayMusic(string audioID) { music = audioID; }
    public static bool IsPlaying(string audioID) { return music == audioID || playing.Contains(audioID); }
}
