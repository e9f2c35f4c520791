// Stand-in for the audio toolkit's AudioController: prints what plays and keeps ambience, paused categories and volumes.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public bool ambienceSoundEnabled;

    readonly HashSet<string> pausedCategories = new HashSet<string>();
    readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    float globalVolume = 1f;

    public static void Play(string audioID)
    {
        Instance.PlaySound(audioID);
    }

    /// <summary>
    /// Only logs the ID, whereas the toolkit's AudioController plays the audio item registered
    /// under it.
    /// </summary>
    public void PlaySound(string audioID)
    {
        Debug.Log("Audio: play " + audioID);
    }

    public static void PlayAmbienceSound(string audioID)
    {
        // Only sets the flag and logs; the toolkit starts playing the ambience item.
        Instance.ambienceSoundEnabled = true;
        Debug.Log("Audio: ambience " + audioID);
    }

    public static void PauseCategory(string category)
    {
        if (Instance.pausedCategories.Add(category))
            Debug.Log("Audio: pause " + category);
    }

    public static void UnpauseCategory(string category)
    {
        if (Instance.pausedCategories.Remove(category))
            Debug.Log("Audio: unpause " + category);
    }

    public static float GetCategoryVolume(string category)
    {
        return Instance.categoryVolumes.TryGetValue(category, out var volume) ? volume : 1f;
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        PrintVolume(category, GetCategoryVolume(category), volume);
        Instance.categoryVolumes[category] = volume;
    }

    public static float GetGlobalVolume()
    {
        return Instance.globalVolume;
    }

    public static void SetGlobalVolume(float volume)
    {
        PrintVolume("global", Instance.globalVolume, volume);
        Instance.globalVolume = volume;
    }

    /// <summary> Prints a change of a tenth or more, so a fade prints a few lines. </summary>
    static void PrintVolume(string category, float previous, float volume)
    {
        if (Mathf.Round(previous * 10f) != Mathf.Round(volume * 10f))
            Debug.Log("Audio: " + category + " volume " + volume.ToString("0.0", CultureInfo.InvariantCulture));
    }
}
