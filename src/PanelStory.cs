/*
 * Plays two full-screen Spine story animations and passes control on when each one ends. Both show
 * methods make the spine visible, hold it at time scale 0, then run it at 0.4 after 0.35 s. A
 * one-shot Complete handler starts the fade, which sets the Animator's Close flag. After another
 * 0.3 s the spine is hidden, and then either the stored chapter callback runs or the win panel's
 * buttons come back and this panel hides.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelStory : MonoBehaviour
{
    public SkeletonAnimation spineStory;
    /// <summary>
    /// Runs once the opening story has faded out. OnDisable clears it, so disabling the panel
    /// before ClosePanel1 finishes means no chapter loads.
    /// </summary>
    private System.Action _LoadChapter;
    public static PanelStory Instance;

    void Start()
    {
        Instance = this;
        // Start also sets the static Instance, which PanelWin uses to start the ending story.
        LoadChapter(PanelChapter.Instance.ContinueLoadChapter1);
    }

    #region Chapter 1

    public void ShowStoryChapter1()
    {
        spineStory.gameObject.SetActive(true);
        // The handler takes itself off, so a later story on the same spine does not run it.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = delegate (Spine.TrackEntry a) { spineStory.AnimationState.Complete -= complete; FadeOut1(); };
        spineStory.AnimationState.Complete += complete;
        // With time scale 0 the animation does not advance until _ShowChapter1 raises it, giving a
        // 0.35 s pause on the current pose.
        spineStory.timeScale = 0f;
        StartCoroutine(_ShowChapter1());
    }

    IEnumerator _ShowChapter1()
    {
        yield return new WaitForSeconds(0.35f);
        spineStory.timeScale = 0.4f;
    }

    public void FadeOut1()
    {
        spineStory.GetComponent<Animator>().SetBool("Close", true);
        StartCoroutine(ClosePanel1());
    }

    IEnumerator ClosePanel1()
    {
        yield return new WaitForSeconds(0.3f);
        spineStory.gameObject.SetActive(false);
        _LoadChapter?.Invoke();
    }

    public void LoadChapter(System.Action action)
    {
        _LoadChapter = action;
    }

    public void OnDisable()
    {
        _LoadChapter = null;
    }

    #endregion

    #region Ending Chapter 1

    public void ShowEndStoryChapter1()
    {
        spineStory.gameObject.SetActive(true);
        // The handler takes itself off, so a later story on the same spine does not run it.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = delegate (Spine.TrackEntry a) { spineStory.AnimationState.Complete -= complete; FadeOut2(); };
        spineStory.AnimationState.Complete += complete;
        // Plays on track 0 with no looping, so Complete fires once when the clip ends and leads
        // into FadeOut2.
        spineStory.AnimationState.SetAnimation(0, "chapter2", false);
        spineStory.timeScale = 0f;
        StartCoroutine(_ShowEndChapter1());
    }

    IEnumerator _ShowEndChapter1()
    {
        yield return new WaitForSeconds(0.35f);
        spineStory.timeScale = 0.4f;
    }

    public void FadeOut2()
    {
        spineStory.GetComponent<Animator>().SetBool("Close", true);
        StartCoroutine(ClosePanel2());
    }

    IEnumerator ClosePanel2()
    {
        yield return new WaitForSeconds(0.3f);
        spineStory.gameObject.SetActive(false);
        // PanelWin disables its buttons for level 100, and this is where they are turned back on
        // after the ending story.
        PanelWin.Instance.EnableBtn();
        gameObject.SetActive(false);
    }

    #endregion
}
