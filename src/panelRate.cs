/*
 * Closes the rating panel by setting its animator flag and destroying it 0.35 seconds later; Rate
 * plays a click and opens a fixed store page through Application.OpenURL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class panelRate : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    public void Close()
    {
        UISound.Instance.PlayClose();
        GetComponent<Animator>().SetBool("ClosePanelRate", true);
        StartCoroutine(ClosePanelRate());
    }

    IEnumerator ClosePanelRate()
    {
        yield return new WaitForSeconds(.35f);
        Destroy(gameObject);
    }
    public void Rate()
    {
        UISound.Instance.PlayClick();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.physics.lovestorydraw");
    }
}
