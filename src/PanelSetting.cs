/*
 * Drives a settings popup with four animated sub-panels (settings, info, about, update) and a
 * rename dialog, and shows player progress read from PlayerPrefs. Each Click method activates its
 * sub-panel, sets a pair of Animator booleans on this object and moves the panel to the end of its
 * sibling list so it draws on top. The matching Close method flips that pair. Renaming runs
 * ClickChangeName, which needs 300 gold and a non-empty name field, then ChangeName, whose request
 * charges the gold and stores the name only on one response length. Closing the whole popup plays
 * its animation, may show an interstitial, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Android;
using UnityEngine.Networking;
using System;
using System.Net.Security;
using UnityEngine.SceneManagement;

public class PanelSetting : MonoBehaviour
{
	public GameObject Setting, Info, About, panelUpdate, panelChange;
	public Text txtV1, txtV2, txtV3, txtV4;
	public string version;
	public Text txtStarNum, txtSkinNum, txtVideoNum, txtPenNum, txtInkNum, txtChapterNum;
	public InputField inputName, inputChangeName;

	void Start()
	{
		// Every version label shows the same inspector-set string.
		txtV4.text = txtV3.text = txtV2.text = txtV1.text = version;
		// Name and counters are filled once here; only the name field is rewritten later, after a
		// successful rename.
		ShowInforUserIngame();
	}
	void Update()
    {
    }
	public void Close()
	{
		UISound.Instance.PlayClose();
		// The coroutine waits 0.35 seconds before destroying the object, which gives this
		// animation that long to play.
		GetComponent<Animator>().SetBool("closePanel", true);
		StartCoroutine(ClosePanelSetting());
	}
	IEnumerator ClosePanelSetting()
	{
		UISound.Instance.PlayClose();
		// The interstitial shows only while the RemoveAds flag is 0 or missing.
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
		{
			AdsManager.Instance.ShowInterstitial();
		}
		yield return new WaitForSeconds(0.35f);

		// The popup is destroyed rather than hidden, so none of its state survives closing.
		Destroy(gameObject);
	}
	#region Setting
	public void ClickSetting()
	{
		UISound.Instance.PlayClick();
		Setting.SetActive(true);

		// Both booleans are set on every open so the Animator never sees open and close true
		// together.
		GetComponent<Animator>().SetBool("SettingOpen", true);
		GetComponent<Animator>().SetBool("SettingClose", false);

		// Under a UI canvas the last sibling renders above the others.
		Setting.transform.SetAsLastSibling();
		UISound.Instance.PlayOpen();
	}

	public void CloseSetting()
	{
		UISound.Instance.PlayClose();
		GetComponent<Animator>().SetBool("SettingOpen", false);
		GetComponent<Animator>().SetBool("SettingClose", true);
	}

	/// <summary>
	/// Switches the sounds off (1) and on (0); UISound reads the value every frame.
	/// </summary>
	public void ClickSound()
	{
		UISound.Instance.PlayClick();
		PlayerPrefs.SetInt(KeySave.sound, PlayerPrefs.GetInt(KeySave.sound, 0) == 1 ? 0 : 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Switches the music off (1) and on (0); BGmusic reads the value every frame.
	/// </summary>
	public void ClickMusic()
	{
		UISound.Instance.PlayClick();
		PlayerPrefs.SetInt(KeySave.music, PlayerPrefs.GetInt(KeySave.music, 0) == 1 ? 0 : 1);
		PlayerPrefs.Save();
	}
	#endregion
	#region Info
	public void ClickInfo()
	{
		UISound.Instance.PlayClick();
		Info.SetActive(true);

		GetComponent<Animator>().SetBool("InforOpen", true);
		GetComponent<Animator>().SetBool("InforClose", false);

		Info.transform.SetAsLastSibling();
		UISound.Instance.PlayOpen();
	}

	public void CloseInfo()
	{
		UISound.Instance.PlayClose();
		GetComponent<Animator>().SetBool("InforClose", true);
		GetComponent<Animator>().SetBool("InforOpen", false);
	}
	#endregion
	#region About
	public void ClickAbout()
	{
		UISound.Instance.PlayClick();
		About.SetActive(true);

		GetComponent<Animator>().SetBool("AboutOpen", true);
		GetComponent<Animator>().SetBool("AboutClose", false);
		About.transform.SetAsLastSibling();
		UISound.Instance.PlayOpen();
	}
	public void CloseAbout()
	{
		UISound.Instance.PlayClose();
		GetComponent<Animator>().SetBool("AboutClose", true);
		GetComponent<Animator>().SetBool("AboutOpen", false);
	}
	#endregion
	#region Update
	public void ClickUpdate()
	{
		UISound.Instance.PlayClick();
		panelUpdate.SetActive(true);

		GetComponent<Animator>().SetBool("UpdateOpen", true);
		GetComponent<Animator>().SetBool("UpdateClose", false);
		panelUpdate.transform.SetAsLastSibling();
		UISound.Instance.PlayOpen();
	}
	public void CloseUpdate()
	{
		UISound.Instance.PlayClose();
		GetComponent<Animator>().SetBool("UpdateClose", true);
		GetComponent<Animator>().SetBool("UpdateOpen", false);
	}
	public void ClickUpdateApp()
	{
		UISound.Instance.PlayClick();
		// Opens the app's store page through the platform URL handler.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.physics.lovestorydraw");
	}
	#endregion
	public void ClickChangeName()
	{
		UISound.Instance.PlayClick();
		// GetInt with no default returns 0 for a missing key, so a player without stored gold
		// can't open the dialog. The name check reads inputName, not inputChangeName.
		if (PlayerPrefs.GetInt("Gold") >= 300 && inputName.text != string.Empty)
		{
			panelChange.SetActive(true);
			panelChange.GetComponent<Animator>().SetBool("Open", true);
			panelChange.GetComponent<Animator>().SetBool("Close", false);
			panelChange.transform.SetAsLastSibling();
			UISound.Instance.PlayOpen();
		}
	}
	public void CloseChangeName()
	{
		UISound.Instance.PlayClose();
		panelChange.GetComponent<Animator>().SetBool("Open", false);
		panelChange.GetComponent<Animator>().SetBool("Close", true);
	}
	public void ChangeName()
    {
		UISound.Instance.PlayClick();
        // The id is stored as an int and widened to long; a missing key yields 0.
        long id = PlayerPrefs.GetInt("id");
        string idDeviceUserName = PlayerPrefs.GetString("idDeviceUserName");
        if (inputChangeName.text != string.Empty)
        {
            // An empty new name does nothing and leaves the dialog open.
            StartCoroutine(_ChangeName(id, inputChangeName.text, idDeviceUserName));
        }
    }

	IEnumerator _ChangeName(long id, string name, string idDeviceUserName)
	{
		using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/UpdateUsers?Id=" + id + "&FullName=" + Uri.EscapeDataString(name ?? string.Empty) + "&UserName=" + Uri.EscapeDataString(idDeviceUserName ?? string.Empty));
		yield return www.SendWebRequest();

		// On failure only the error is logged; gold and name stay unchanged.
		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log(www.error);
		}
		else
		{
			Debug.Log("Change name complete!");
			string jsonObj = www.downloadHandler.text;
			// Only a body exactly 54 characters long counts as success; any other body changes
			// nothing and logs nothing further.
			if (jsonObj.Length == 54)
			{
				int gold = PlayerPrefs.GetInt("Gold");
				// 300 is taken from whatever gold is stored now; the 300 check ran only when the
				// dialog opened.
				gold -= 300;
				PlayerPrefs.SetInt("Gold", gold);

				PlayerPrefs.SetString("FullName", name);
				PlayerPrefs.Save();

				inputName.text = name;

				CloseChangeName();

				inputName.ActivateInputField();
				inputName.Select();
			}
		}
	}

	#region Inform User Ingame
	/// <summary>
	/// Each category starts at 1 for the default item and adds one per positive key. For example,
	/// BallSkin2 and BallSkin5 above 0 give "3/9".
	/// </summary>
	public void ShowInforUserIngame()
	{
		inputName.text = PlayerPrefs.GetString("FullName");
		// Stars are shown against a fixed total of 1500.
		txtStarNum.text = PlayerPrefs.GetInt("TotalStar", 0) + "/1500";
		int numSkinCount = 1;
		for (int i = 0; i < 8; i++)
		{
			if (PlayerPrefs.GetInt("BallSkin" + ((i + 1).ToString()), 0) > 0)
			{
				numSkinCount++;
			}
		}
		txtSkinNum.text = numSkinCount + "/9";

		txtVideoNum.text = PlayerPrefs.GetInt("VideoWatchedNum", 0) + "";

		int numPenCount = 1;
		for (int i = 0; i < 7; i++)
		{
			if (PlayerPrefs.GetInt("PenType" + ((i + 1).ToString()), 0) > 0)
			{
				numPenCount++;
			}
		}
		txtPenNum.text = numPenCount + "/8";

		int numInkCount = 1;
		for (int i = 0; i < 6; i++)
		{
			if (PlayerPrefs.GetInt("InkType" + ((i + 1).ToString()), 0) > 0)
			{
				numInkCount++;
			}
		}
		txtInkNum.text = numInkCount + "/7";

		int numChapterCount = 1;
		for (int i = 0; i < 4; i++)
		{
			// Chapter 1 is counted by the starting 1, and StarLevel100Chapter1 to 4 each add one
			// when positive.
			if (PlayerPrefs.GetInt("StarLevel100Chapter" + ((i + 1).ToString()), 0) > 0)
			{
				numChapterCount++;
			}
		}
		txtChapterNum.text = numChapterCount + "/5";
	}

    public void BuyRemoveAds()
    {
        IAPManager.Instance.BuyRemoveAds();
    }
	#endregion

}
