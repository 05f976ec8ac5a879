using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background music: audioBG[0] is the menu music, audioBG[1] chapter 1's. Music stays silent
/// while the stored music value is 1, re-read every frame as UISound does with sound.
/// </summary>
public class BGmusic : MonoBehaviour
{
    public static BGmusic Instance;
    public AudioSource[] audioBG;
    Coroutine[] fades;

    void Awake()
    {
        Instance = this;
        fades = new Coroutine[audioBG.Length];
    }

    void Update()
    {
        bool mute = PlayerPrefs.GetInt(KeySave.music) == 1;
        for (int i = 0; i < audioBG.Length; i++)
        {
            audioBG[i].mute = mute;
        }
    }

    public void PlayMainMusic()
    {
        FadeSoundOn(audioBG[0], 1f, 0f, 0.5f);
    }

    public void PlayChapter1Music()
    {
        FadeSoundOn(audioBG[1], 1f, 0f, 0.5f);
    }

    /// <summary>
    /// Fades from high down to low over the given seconds, and stops the source when low is 0.
    /// </summary>
    public void FadeSoundOff(AudioSource source, float high, float low, float seconds)
    {
        Fade(source, high, low, seconds);
    }

    /// <summary>
    /// Plays the source if it is not playing, and fades it from low up to high.
    /// </summary>
    public void FadeSoundOn(AudioSource source, float high, float low, float seconds)
    {
        if (!source.isPlaying)
        {
            source.Play();
        }
        Fade(source, low, high, seconds);
    }

    /// <summary>
    /// A new fade of a source replaces the one still running on it.
    /// </summary>
    void Fade(AudioSource source, float from, float to, float seconds)
    {
        int i = System.Array.IndexOf(audioBG, source);
        if (fades[i] != null)
        {
            StopCoroutine(fades[i]);
        }
        fades[i] = StartCoroutine(FadeVolume(source, from, to, seconds));
    }

    IEnumerator FadeVolume(AudioSource source, float from, float to, float seconds)
    {
        float t = 0;
        while (t < seconds)
        {
            source.volume = Mathf.Lerp(from, to, t / seconds);
            t += Time.deltaTime;
            yield return null;
        }
        source.volume = to;
        if (to == 0)
        {
            source.Stop();
        }
    }
}
