/*
 * Runs a five-tab shop (gold packs, ball skins, pens, inks, themes). Each tab is a horizontally
 * scrolled list, and the item under the fixed position range is the one the buy button acts on.
 * Tab methods show one tab highlight and one scroll list, set `buy` to the tab index and, on a
 * tab's first visit, move its scrollbar to a start value. Every frame Update maps the active
 * content's x position through fixed pixel ranges to an item index. It enlarges that item with
 * SetLocalScale, labels the button with SetTextButtonBuy, and writes the index into the matching
 * IAPManager field (idG, idS, idP, idI or idBG). Layout also shifts while GamePlayController
 * reports a game in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour
{
	/// <summary>
	/// Tab highlights, index-aligned with ScrollList and Content: 0 gold, 1 skins, 2 pens, 3 inks,
	/// 4 themes.
	/// </summary>
	public GameObject[] btnClick;
	public GameObject[] ScrollList;
	public GameObject[] Content;
	/// <summary>
	/// Selected tab index; values outside 0 to 4 leave Update's item logic idle.
	/// </summary>
	public int buy;
	/// <summary>
	/// Scratch position reused by every case in Update.
	/// </summary>
	Vector3 v;
	public Text txtPrice;
	public GameObject imgGold;
	public GameObject btnBuy;
	public Sprite spriteBtnGreen, spriteBtnYellow, spriteBtnRed;

	/// <summary>
	/// first2 to first5 mark tabs whose scrollbar start value has already been applied.
	/// </summary>
	public bool first1, first2, first3, first4, first5;

	public GameObject panelNotEnough;
    public GameObject objectBtn;
	void Start()
	{
		// The gold tab is opened on every Start, and its scrollbar value below is reapplied each
		// time too, with no first-visit flag.
		GoldClick();
		// Child 1 of each scroll list must carry the Scrollbar, or GetComponent returns null and
		// this assignment throws.
		ScrollList[0].transform.GetChild(1).GetComponent<Scrollbar>().value = 0.184f;
	}
	void Update()
	{
        // Positions are reassigned every frame. During play, objectBtn is hidden and both the list
        // and the buy button sit higher (-16 and -160 instead of about -63 and -207).
        if (GamePlayController.Instance.isPlaying)
        {
            objectBtn.SetActive(false);

            ScrollList[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -16);
            btnBuy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -160);

        }
        else
        {
            objectBtn.SetActive(true);
            ScrollList[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -62.92502f);
            btnBuy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -207);

        }

        switch (buy)
		{
			case 0:
				imgGold.SetActive(false);
				btnBuy.GetComponent<Image>().sprite = spriteBtnGreen;

                // anchoredPosition.x grows more negative as the list scrolls left; each item spans
                // roughly 360 units.
                v = Content[0].GetComponent<RectTransform>().anchoredPosition;
				// Branches are tested in order, so a value exactly on a boundary such as -165
				// takes the earlier branch. For example, v.x = -700 fails the first two tests and
				// selects item 2, "4.99 $", idG 2.
				if (v.x >= -165f)
				{
					SetLocalScale(0, 0, 6);
					// Gold pack prices are fixed display strings in this code.
					txtPrice.text = "0.99 $";
					IAPManager.Instance.idG = 0;
				}
				else if (v.x <= -165 && v.x >= -525)
				{
					SetLocalScale(0, 1, 6);
					txtPrice.text = "2.99 $";
					IAPManager.Instance.idG = 1;
				}
				else if (v.x <= -525 && v.x >= -885)
				{
					SetLocalScale(0, 2, 6);
					txtPrice.text = "4.99 $";
					IAPManager.Instance.idG = 2;
				}
				else if (v.x <= -885 && v.x >= -1250)
				{
					SetLocalScale(0, 3, 6);
					txtPrice.text = "9.99 $";
					IAPManager.Instance.idG = 3;
				}
				else if (v.x <= -1250f && v.x >= -1628f)
				{
					SetLocalScale(0, 4, 6);
					txtPrice.text = "14.99 $";
					IAPManager.Instance.idG = 4;
				}
				else if (v.x < -1628f)
				{
					SetLocalScale(0, 5, 6);
					txtPrice.text = "24.99 $";
					IAPManager.Instance.idG = 5;
				}
				break;
			case 1:
				v = Content[1].GetComponent<RectTransform>().anchoredPosition;
				// Skin 0 is the default item: no price or gold icon, only Use or Using based on
				// BallSkinCurrent.
				if (v.x >= -165)
				{
					SetLocalScale(1, 0, 9);
					imgGold.SetActive(false);
					if (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 0)
					{
						txtPrice.text = "Using";
						btnBuy.GetComponent<Image>().sprite = spriteBtnRed;
					}
					else
					{
						txtPrice.text = "Use";
						btnBuy.GetComponent<Image>().sprite = spriteBtnYellow;

					}
					IAPManager.Instance.idS = 0;
				}
				else if (v.x <= -165 && v.x >= -525)
				{
					SetLocalScale(1, 1, 9);
					// A skin counts as owned only when its BallSkinN key equals exactly 1. The
					// price string is shown as-is with the gold icon.
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin1", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 1), "4000");
					IAPManager.Instance.idS = 1;
				}
				else if (v.x <= -525 && v.x >= -885)
				{
					SetLocalScale(1, 2, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin2", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 2), "5000");
					IAPManager.Instance.idS = 2;
				}
				else if (v.x <= -885 && v.x >= -1250)
				{
					SetLocalScale(1, 3, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin3", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 3), "6000");
					IAPManager.Instance.idS = 3;
				}
				else if (v.x <= -1250f && v.x >= -1628f)
				{
					SetLocalScale(1, 4, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin4", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 4), "5500");
					IAPManager.Instance.idS = 4;
				}
				else if (v.x <= -1628f && v.x >= -1980f)
				{
					SetLocalScale(1, 5, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin5", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 5), "3000");
					IAPManager.Instance.idS = 5;
				}
				else if (v.x <= -1980f && v.x >= -2360f)
				{
					SetLocalScale(1, 6, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin6", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 6), "3500");
					IAPManager.Instance.idS = 6;
				}
				else if (v.x <= -2360 && v.x >= -2735)
				{
					SetLocalScale(1, 7, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin7", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 7), "6500");
					IAPManager.Instance.idS = 7;
				}
				else if (v.x < -2735)
				{
					SetLocalScale(1, 8, 9);
					SetTextButtonBuy((PlayerPrefs.GetInt("BallSkin8", 0) == 1), (PlayerPrefs.GetInt("BallSkinCurrent", 0) == 8), "7000");
					IAPManager.Instance.idS = 8;
				}
				break;
			case 2:
				v = Content[2].GetComponent<RectTransform>().anchoredPosition;
				if (v.x >= -165f)
				{
					SetLocalScale(2, 0, 8);
					imgGold.SetActive(false);
					// Pens keep the equipped index in PenType and ownership in PenType1 to
					// PenType7.
					if (PlayerPrefs.GetInt("PenType", 0) == 0)
					{
						txtPrice.text = "Using";
						btnBuy.GetComponent<Image>().sprite = spriteBtnRed;
					}
					else
					{
						txtPrice.text = "Use";
						btnBuy.GetComponent<Image>().sprite = spriteBtnYellow;

					}
					IAPManager.Instance.idP = 0;
				}
				else if (v.x <= -165 && v.x >= -525)
				{
					SetLocalScale(2, 1, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType1", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 1), "2000");
					IAPManager.Instance.idP = 1;
				}
				else if (v.x <= -525 && v.x >= -885)
				{
					SetLocalScale(2, 2, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType2", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 2), "2500");
					IAPManager.Instance.idP = 2;
				}
				else if (v.x <= -885 && v.x >= -1250)
				{
					SetLocalScale(2, 3, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType3", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 3), "3000");
					IAPManager.Instance.idP = 3;
				}
				else if (v.x <= -1250f && v.x >= -1628f)
				{
					SetLocalScale(2, 4, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType4", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 4), "4000");
					IAPManager.Instance.idP = 4;
				}
				else if (v.x <= -1628f && v.x >= -1980f)
				{
					SetLocalScale(2, 5, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType5", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 5), "4500");
					IAPManager.Instance.idP = 5;
				}
				else if (v.x <= -1980f && v.x >= -2360f)
				{
					SetLocalScale(2, 6, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType6", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 6), "5000");
					IAPManager.Instance.idP = 6;
				}
				else if (v.x < -2360)
				{
					SetLocalScale(2, 7, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("PenType7", 0) == 1), (PlayerPrefs.GetInt("PenType", 0) == 7), "6000");
					IAPManager.Instance.idP = 7;
				}

				break;
			case 3:
				v = Content[3].GetComponent<RectTransform>().anchoredPosition;
				if (v.x >= -165f)
				{
					SetLocalScale(3, 0, 7);
					imgGold.SetActive(false);
					// Inks keep the equipped index in InkType and ownership in InkType1 to
					// InkType6.
					if (PlayerPrefs.GetInt("InkType", 0) == 0)
					{
						txtPrice.text = "Using";
						btnBuy.GetComponent<Image>().sprite = spriteBtnRed;
					}
					else
					{
						txtPrice.text = "Use";
						btnBuy.GetComponent<Image>().sprite = spriteBtnYellow;
					}
					IAPManager.Instance.idI = 0;
				}
				else if (v.x <= -165f && v.x >= -525f)
				{
					SetLocalScale(3, 1, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType1", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 1), "1000");
					IAPManager.Instance.idI = 1;
				}
				else if (v.x <= -525 && v.x >= -885)
				{
					SetLocalScale(3, 2, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType2", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 2), "1000");
					IAPManager.Instance.idI = 2;
				}
				else if (v.x <= -885 && v.x >= -1250)
				{
					SetLocalScale(3, 3, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType3", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 3), "1000");
					IAPManager.Instance.idI = 3;
				}
				else if (v.x <= -1250f && v.x >= -1628f)
				{
					SetLocalScale(3, 4, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType4", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 4), "3000");
					IAPManager.Instance.idI = 4;
				}
				else if (v.x <= -1628f && v.x >= -1980f)
				{
					SetLocalScale(3, 5, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType5", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 5), "5000");
					IAPManager.Instance.idI = 5;
				}
				else if (v.x < -1980)
				{
					SetLocalScale(3, 6, 7);
					SetTextButtonBuy((PlayerPrefs.GetInt("InkType6", 0) == 1), (PlayerPrefs.GetInt("InkType", 0) == 6), "7000");
					IAPManager.Instance.idI = 6;
				}
				break;
			case 4:
				v = Content[4].GetComponent<RectTransform>().anchoredPosition;
				if (v.x >= -165f)
				{
					SetLocalScale(4, 0, 8);
					imgGold.SetActive(false);
					// Themes keep the equipped index in BGType and ownership in BGType1 to
					// BGType7.
					if (PlayerPrefs.GetInt("BGType", 0) == 0)
					{
						txtPrice.text = "Using";
						btnBuy.GetComponent<Image>().sprite = spriteBtnRed;
					}
					else
					{
						txtPrice.text = "Use";
						btnBuy.GetComponent<Image>().sprite = spriteBtnYellow;
					}
					IAPManager.Instance.idBG = 0;
				}
				else if (v.x <= -165f && v.x >= -525f)
				{
					SetLocalScale(4, 1, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType1", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 1), "4000");
					IAPManager.Instance.idBG = 1;
				}
				else if (v.x <= -525 && v.x >= -885)
				{
					SetLocalScale(4, 2, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType2", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 2), "5000");
					IAPManager.Instance.idBG = 2;
				}
				else if (v.x <= -885 && v.x >= -1250)
				{
					SetLocalScale(4, 3, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType3", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 3), "6000");
					IAPManager.Instance.idBG = 3;
				}
				else if (v.x <= -1250f && v.x >= -1628f)
				{
					SetLocalScale(4, 4, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType4", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 4), "5500");
					IAPManager.Instance.idBG = 4;
				}
				else if (v.x <= -1628f && v.x >= -1980f)
				{
					SetLocalScale(4, 5, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType5", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 5), "3000");
					IAPManager.Instance.idBG = 5;
				}
				else if (v.x <= -1980f && v.x >= -2360f)
				{
					SetLocalScale(4, 6, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType6", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 6), "3500");
					IAPManager.Instance.idBG = 6;
				}
				else if (v.x < -2360f)
				{
					SetLocalScale(4, 7, 8);
					SetTextButtonBuy((PlayerPrefs.GetInt("BGType7", 0) == 1), (PlayerPrefs.GetInt("BGType", 0) == 7), "4000");
					IAPManager.Instance.idBG = 7;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Picks one of three button states. An unowned item shows its price, the gold icon and the
	/// green sprite. An owned item hides the icon and shows "Using" in red when equipped or "Use"
	/// in yellow otherwise.
	/// </summary>
	public void SetTextButtonBuy(bool own, bool inUse, string price)
	{
		if (!own)
		{
			txtPrice.text = price;
			imgGold.SetActive(true);
			btnBuy.GetComponent<Image>().sprite = spriteBtnGreen;
		}
		else
		{
			imgGold.SetActive(false);
			if (inUse)
			{
				txtPrice.text = "Using";
				btnBuy.GetComponent<Image>().sprite = spriteBtnRed;
			}
			else
			{
				txtPrice.text = "Use";
				btnBuy.GetComponent<Image>().sprite = spriteBtnYellow;
			}
		}
	}
	/// <summary>
	/// Scales the selected child to 1.1 and every other child below childNum to 0.85. On tabs other
	/// than themes it also hides "ef" and "ef (1)" and shows "SpineStar" on the selected item, and
	/// does the reverse on the rest. Find returns null for a missing child, so each item on tabs 0
	/// to 3 needs all three, and childNum must not exceed the child count or GetChild throws.
	/// </summary>
	public void SetLocalScale(int contentNum, int num, int childNum)
	{
		Content[contentNum].transform.GetChild(num).localScale = new Vector3(1.1f, 1.1f, 1.1f);
		// Theme items (tab 4) are only rescaled; their effect children are never touched.
		if (contentNum != 4)
		{
			Content[contentNum].transform.GetChild(num).Find("ef").gameObject.SetActive(false);
			Content[contentNum].transform.GetChild(num).Find("ef (1)").gameObject.SetActive(false);
			Content[contentNum].transform.GetChild(num).Find("SpineStar").gameObject.SetActive(true);
		}
		for (int i = 0; i < childNum; i++)
		{
			if (i != num)
			{
				Content[contentNum].transform.GetChild(i).localScale = new Vector3(0.85f, 0.85f, 0.85f);
				if (contentNum != 4)
				{
					Content[contentNum].transform.GetChild(i).Find("ef").gameObject.SetActive(true);
					Content[contentNum].transform.GetChild(i).Find("ef (1)").gameObject.SetActive(true);
					Content[contentNum].transform.GetChild(i).Find("SpineStar").gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Unlike the other tabs, gold sends no analytics event and has no first-visit scroll reset
	/// here.
	/// </summary>
	public void GoldClick()
	{
		UISound.Instance.PlayClick();
		btnClick[0].SetActive(true);
		btnClick[1].SetActive(false);
		btnClick[2].SetActive(false);
		btnClick[3].SetActive(false);
		btnClick[4].SetActive(false);

		ScrollList[0].SetActive(true);
		ScrollList[1].SetActive(false);
		ScrollList[2].SetActive(false);
		ScrollList[3].SetActive(false);
		ScrollList[4].SetActive(false);
		buy = 0;
	}

	public void SkinsClick()
	{
		UISound.Instance.PlayClick();
        FBManagerEvent.Instance.PostShopSkinClick();
		btnClick[0].SetActive(false);
		btnClick[1].SetActive(true);
		btnClick[2].SetActive(false);
		btnClick[3].SetActive(false);
		btnClick[4].SetActive(false);

		ScrollList[0].SetActive(false);
		ScrollList[1].SetActive(true);
		ScrollList[2].SetActive(false);
		ScrollList[3].SetActive(false);
		ScrollList[4].SetActive(false);

		buy = 1;
		// The flag is a field, so the start value applies once per panel lifetime; later visits
		// keep the user's scroll position.
		if (!first2)
        {
			ScrollList[1].transform.GetChild(1).GetComponent<Scrollbar>().value = 0.117f;
			first2 = true;
		}
	}

	public void PenClick()
	{
		UISound.Instance.PlayClick();
        FBManagerEvent.Instance.PostShopPenClick();
        btnClick[0].SetActive(false);
		btnClick[1].SetActive(false);
		btnClick[2].SetActive(true);
		btnClick[3].SetActive(false);
		btnClick[4].SetActive(false);

		ScrollList[0].SetActive(false);
		ScrollList[1].SetActive(false);
		ScrollList[2].SetActive(true);
		ScrollList[3].SetActive(false);
		ScrollList[4].SetActive(false);

		buy = 2;
		if (!first3)
		{

			// Start value for the pen list, applied only on the first visit.
			ScrollList[2].transform.GetChild(1).GetComponent<Scrollbar>().value = 0.133f;
			first3 = true;
		}
	}


	public void InkClick()
	{
		UISound.Instance.PlayClick();
        FBManagerEvent.Instance.PostShopInkClick();
        btnClick[0].SetActive(false);
		btnClick[1].SetActive(false);
		btnClick[2].SetActive(false);
		btnClick[3].SetActive(true);
		btnClick[4].SetActive(false);

		ScrollList[0].SetActive(false);
		ScrollList[1].SetActive(false);
		ScrollList[2].SetActive(false);
		ScrollList[3].SetActive(true);
		ScrollList[4].SetActive(false);
		buy = 3;
		if (!first4)
		{
			// Start value for the ink list, applied only on the first visit.
			ScrollList[3].transform.GetChild(1).GetComponent<Scrollbar>().value = 0.152f;
			first4 = true;
		}
	}
	public void ThemeClick()
	{
		UISound.Instance.PlayClick();
        FBManagerEvent.Instance.PostShopThemeClick();
        btnClick[0].SetActive(false);
		btnClick[1].SetActive(false);
		btnClick[2].SetActive(false);
		btnClick[3].SetActive(false);
		btnClick[4].SetActive(true);

		ScrollList[0].SetActive(false);
		ScrollList[1].SetActive(false);
		ScrollList[2].SetActive(false);
		ScrollList[3].SetActive(false);
		ScrollList[4].SetActive(true);

		buy = 4;
		if (!first5)
		{
			// Start value for the theme list, applied only on the first visit.
			ScrollList[4].transform.GetChild(1).GetComponent<Scrollbar>().value = 0.134f;
			first5 = true;
		}
	}
	public void Close()
	{
		UISound.Instance.PlayClose();
		// ClosePanelShop waits 0.35 seconds, leaving the close animation time to play.
		GetComponent<Animator>().SetBool("ClosePanelShop", true);
		StartCoroutine(ClosePanelShop());
	}

	IEnumerator ClosePanelShop()
	{
		yield return new WaitForSeconds(0.35f);
		// Drawing is re-enabled only when the shop was closed during play.
		if(GamePlayController.Instance.isPlaying)
        {
			GamePlayController.Instance.EnableDraw();
        }
		// The panel is deactivated, not destroyed, so `buy`, the first-visit flags and scroll
		// positions persist to the next opening.
		gameObject.SetActive(false);
	}

	#region Show panel not enough
	public void ShowPanelNotEnough()
	{
		UISound.Instance.PlayOpen();
		panelNotEnough.SetActive(true);
	}

	public void ClosePanelNotEnough()
	{
		UISound.Instance.PlayClose();
		panelNotEnough.SetActive(false);
	}
	/// <summary>
	/// Switches to the gold tab before closing the prompt, so the packs are showing once it
	/// disappears.
	/// </summary>
	public void ClickYes()
	{
		UISound.Instance.PlayClick();
		GoldClick();
		ClosePanelNotEnough();

	}
	public void ClickNo()
	{
		UISound.Instance.PlayClick();
		ClosePanelNotEnough();
	}

	public void OnlyShowGold()
	{

	}
    #endregion

}
