using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fade. FadeOut covers the screen over 0.5 s and uncovers it over the next 0.5 s,
/// so callers switch screens at 0.5 s behind it; FadeIn uncovers it from covered over 0.5 s.
/// </summary>
public class FadeEF : MonoBehaviour
{
    public static FadeEF Instance;
    public Image imgFade;

    void Awake()
    {
        Instance = this;
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(true));
    }

    public void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(false));
    }

    IEnumerator Fade(bool cover)
    {
        imgFade.gameObject.SetActive(true);
        float t = 0;
        while (cover && t < 0.5f)
        {
            SetAlpha(t / 0.5f);
            t += Time.deltaTime;
            yield return null;
        }
        t = 0;
        while (t < 0.5f)
        {
            SetAlpha(1 - t / 0.5f);
            t += Time.deltaTime;
            yield return null;
        }
        SetAlpha(0);
        imgFade.gameObject.SetActive(false);
    }

    void SetAlpha(float alpha)
    {
        Color c = imgFade.color;
        c.a = alpha;
        imgFade.color = c;
    }
}
