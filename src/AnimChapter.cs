using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chapter transition: its Animator takes ToLevel and BackChapter, and LoadImage puts the
/// chapter's picture on it.
/// </summary>
public class AnimChapter : MonoBehaviour
{
    public Image imgChapter;
    public Sprite[] spriteChapter;

    public void LoadImage(int chapter)
    {
        imgChapter.sprite = spriteChapter[chapter - 1];
    }
}
