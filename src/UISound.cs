/*
 * Plays UI sound effects through a small pool of AudioSources. Each Play method scans the pool in
 * order and gives its clip, at a fixed volume, to the first source that is not playing. If every
 * source is busy or sound is muted, the request is dropped. The mute flag mirrors PlayerPrefs
 * "sound" being 1, read in Start and again every frame. The static Instance is set in Start.
 */
using UnityEngine;

public class UISound : MonoBehaviour
{
    /// <summary>
    /// The pool size sets how many effects can overlap; a request beyond that while all sources
    /// play is silently skipped.
    /// </summary>
    public AudioSource[] audioUI;

    public AudioClip getStar1;
    public AudioClip getStar2;
    public AudioClip getStar3;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip click;
    public AudioClip clickBack;
    public AudioClip buyInShop;
    public AudioClip close;
    public AudioClip deny;
    public AudioClip open;
    public AudioClip unlock;

    /// <summary>
    /// True when PlayerPrefs "sound" equals 1; a missing key reads as 0, so sound starts unmuted.
    /// </summary>
    public bool mute;
    /// <summary>
    /// Null until Start runs, so callers in earlier Start methods can find it unset.
    /// </summary>
    public static UISound Instance;
    void Start()
    {
        Instance = this;
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            mute = true;
        }
        else
        {
            mute = false;
        }
    }

    private void Update()
    {
        // Re-reading the preference each frame means a change written elsewhere takes effect by
        // the next frame without any call here.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            mute = true;
        }
        else
        {
            mute = false;
        }
    }

    public void PlayWin()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            // The check skips busy sources, so a sound already playing is never cut off to start a
            // new one.
            if (audioUI[i].isPlaying == false && mute == false)
            {
                // The win clip plays at 0.4 volume, quieter than the click and panel sounds at
                // full volume.
                audioUI[i].volume = 0.4f;
                audioUI[i].clip = win;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayLose()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = lose;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayGetStar1()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                // All three star sounds play at 0.2 volume, the quietest in this class.
                audioUI[i].volume = 0.2f;
                audioUI[i].clip = getStar1;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayGetStar2()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 0.2f;
                audioUI[i].clip = getStar2;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayGetStar3()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 0.2f;
                audioUI[i].clip = getStar3;
                audioUI[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// Several callers play this just before PlayOpen, so each of those clicks takes two idle
    /// sources.
    /// </summary>
    public void PlayClick()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = click;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayClickBack()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = clickBack;
                audioUI[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// Same pool scan as the other Play methods, at full volume.
    /// </summary>
    public void PlayBuyInShop()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = buyInShop;
                audioUI[i].Play();
                break;
            }
        }
    }
    public void PlayClose()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = close;
                audioUI[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// UIController plays this when the gift is clicked.
    /// </summary>
    public void PlayDeny()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = deny;
                audioUI[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// Used whenever a panel opens; it takes the next idle source after any click sound started
    /// just before.
    /// </summary>
    public void PlayOpen()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = open;
                audioUI[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Same pattern at full volume; the clip is assigned in the Inspector.
    /// </summary>
    public void PlayUnlock()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            if (audioUI[i].isPlaying == false && mute == false)
            {
                audioUI[i].volume = 1f;
                audioUI[i].clip = unlock;
                audioUI[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Stops every pooled source whether or not sound is muted, freeing all of them for the next
    /// request.
    /// </summary>
    public void StopAllSound()
    {
        for (int i = 0; i < audioUI.Length; i++)
        {
            audioUI[i].Stop();
        }
    }
}
