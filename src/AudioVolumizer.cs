/*
 * Drops one audio category to lowVolume at once and fades it back to 1 over fadeDuration, and
 * zeroes then restores the global volume, all through the static AudioController. Both category
 * methods first stop any running fade, which is the only coroutine this component runs.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Lowers a sound category and fades it back up; mutes everything while an ad plays audio.
/// </summary>
public class AudioVolumizer : MonoBehaviour
{
    public static AudioVolumizer instance;

    public float lowVolume = 0.3f;
    public float fadeDuration = 1f;

    static float volumeBeforeMute = 1f;

    void Awake()
    {
        instance = this;
    }

    public void SetVolumeLow(string category)
    {
        StopAllCoroutines();
        AudioController.SetCategoryVolume(category, lowVolume);
    }

    public void IncreaseVolume(string category)
    {
        StopAllCoroutines();
        StartCoroutine(FadeUp(category));
    }

    IEnumerator FadeUp(string category)
    {
        float start = AudioController.GetCategoryVolume(category);
        // Unscaled time keeps the fade running while Time.timeScale is 0.
        for (float time = 0f; time < fadeDuration; time += Time.unscaledDeltaTime)
        {
            AudioController.SetCategoryVolume(category, Mathf.Lerp(start, 1f, time / fadeDuration));
            yield return null;
        }
        AudioController.SetCategoryVolume(category, 1f);
    }

    public static void TemporaryMute()
    {
        // A second call before release saves 0 as the volume to restore.
        volumeBeforeMute = AudioController.GetGlobalVolume();
        AudioController.SetGlobalVolume(0f);
    }

    public static void TemporaryMuteRelease()
    {
        AudioController.SetGlobalVolume(volumeBeforeMute);
    }
}
