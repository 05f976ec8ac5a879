/*
 * Shows the player's gold while drawing is stopped and offers the shop or a rewarded video. Close
 * turns drawing back on after its animation, while Close1, used by GoShop and WatchVideo, only
 * deactivates the panel and leaves drawing stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelNotEnough : MonoBehaviour {

    public Text txtGold;

	// Use this for initialization
	public void Start () {
        int gold = PlayerPrefs.GetInt("Gold",0);
        txtGold.text = string.Empty + gold;
        GamePlayController.Instance.StopDraw();
    }
	
	// Update is called once per frame
	void Update () {
        // Read again every frame so the label follows gold that changes elsewhere while the panel
        // is open.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        txtGold.text = string.Empty + gold;
    }
    
    public void GoShop()
    {
        UISound.Instance.PlayClick();
        UIController.Instance.ShowPanelShop();
        Close1();
    }
    public void WatchVideo()
    {
        // The shared bonus50Gold flag is set before the ad plays, so further taps do nothing while
        // the flag stays true.
        if (AdsManager.Instance.IsVideoAdmobReady() && !UIController.Instance.bonus50Gold)
        {
            UIController.Instance.bonus50Gold = true;
            Close1();
            AdsManager.Instance.ShowVideoAds();
        }
    }
    public void Close()
    {
        UISound.Instance.PlayClose();
        GetComponent<Animator>().SetBool("ClosePanelNotEnough", true);
        StartCoroutine(ClosePanelNotEN());        
    }

    IEnumerator ClosePanelNotEN()
    {
        yield return new WaitForSeconds(.35f);
        GamePlayController.Instance.EnableDraw();
        gameObject.SetActive(false);
    }
    public void Close1()
    {
        UISound.Instance.PlayClose();
        GetComponent<Animator>().SetBool("ClosePanelNotEnough", true);
        StartCoroutine(ClosePanel());        
    }

    IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(.35f);
        gameObject.SetActive(false);
    }
    IEnumerator PauseGame()
    {
        yield return new WaitForSeconds(.35f);
        GamePlayController.Instance.PauseGame();
    }
}
