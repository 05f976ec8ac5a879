/*
 * Runs a daily login reward panel with seven day buttons and a four-week cycle of rewards. Start
 * reads the stored play-day count and picks the week and the day within it. It writes that week's
 * gold amounts or day-7 prize sprite onto the buttons, loads the seven claimed flags from
 * PlayerPrefs and calls ViewDaily to mark which button can be claimed. GetCoinDaily then grants
 * the current day's reward once, saves the gold and the claimed flag, and calls ViewDaily again,
 * which sets each button's look through SetStateBtnDaily. ClosePanelGet hides the reward popup and
 * records that the daily step is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class PanelDailyLogin : MonoBehaviour {

    /// <summary>
    /// One button per day, from index 0 for day 1 to index 6 for day 7. The code reads children by
    /// index: 2 holds the amount Text, 4 on the day-7 button holds the prize Image, and 0, 5 and 6
    /// are toggled by SetStateBtnDaily, so reordering a button's children breaks its labels and
    /// states.
    /// </summary>
    public GameObject[] btnDay;
    /// <summary>
    /// Day within the current week, 1 to 7, derived from the play-day count in Start; only this
    /// day's button can be claimed.
    /// </summary>
    public int day;
    /// <summary>
    /// Week of the reward cycle, 1 to 4; it selects which amount set GetCoinDaily grants.
    /// </summary>
    public int week;
    /// <summary>
    /// Claimed flags for days 1 to 7, mirrored in the PlayerPrefs keys received1 to received7.
    /// </summary>
    public bool[] received;
    public GameObject PanelGet;
    /// <summary>
    /// Rotated by Update for as long as it is active in the hierarchy.
    /// </summary>
    public GameObject Ef;
    public Text txtNumGet;
    public Image ImgGet;

    /// <summary>
    /// Prize sprites for day 7 of weeks 1 to 4; Sprite7Default replaces them when the count is past
    /// 28 and day 7 pays 1000 gold.
    /// </summary>
    public Sprite Sprite7_1;
    public Sprite Sprite7_2;
    public Sprite Sprite7_3;
    public Sprite Sprite7_4;
    public Sprite Sprite7Default;


    // Use this for initialization
    void Start () {
        // Counts 1 to 7 map to week 1, 8 to 14 to week 2, 15 to 21 to week 3 and 22 to 28 to week
        // 4; counts past 28, and 0 or below, also fall into week 1.
        int numday = PlayerPrefs.GetInt("NumberDayPlay", 0);

        if (numday <= 7 || numday > 28)
        {
            week = 1;
            // These labels must match the amounts GetCoinDaily adds for the same week and day,
            // because the two lists are written out separately.
            btnDay[0].transform.GetChild(2).GetComponent<Text>().text = "+100";
            btnDay[1].transform.GetChild(2).GetComponent<Text>().text = "+150";
            btnDay[2].transform.GetChild(2).GetComponent<Text>().text = "+200";
            btnDay[3].transform.GetChild(2).GetComponent<Text>().text = "+250";
            btnDay[4].transform.GetChild(2).GetComponent<Text>().text = "+300";
            btnDay[5].transform.GetChild(2).GetComponent<Text>().text = "+400";
            if (numday <= 7)
            {
                btnDay[6].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
                btnDay[6].transform.GetChild(4).GetComponent<Image>().sprite = Sprite7_1;
            }
            // Past 28 the cycle reuses the week-1 amounts, but day 7 shows 1000 gold with the
            // default sprite instead of an item, matching the check in GetCoinDaily.
            if (numday > 28)
            {
                btnDay[6].transform.GetChild(2).GetComponent<Text>().text = "+1000";
                btnDay[6].transform.GetChild(4).GetComponent<Image>().sprite = Sprite7Default;
            }
        }
        else if (numday <= 14)
        {
            week = 2;
            btnDay[0].transform.GetChild(2).GetComponent<Text>().text = "+120";
            btnDay[1].transform.GetChild(2).GetComponent<Text>().text = "+170";
            btnDay[2].transform.GetChild(2).GetComponent<Text>().text = "+220";
            btnDay[3].transform.GetChild(2).GetComponent<Text>().text = "+270";
            btnDay[4].transform.GetChild(2).GetComponent<Text>().text = "+320";
            btnDay[5].transform.GetChild(2).GetComponent<Text>().text = "+420";
            btnDay[6].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            btnDay[6].transform.GetChild(4).GetComponent<Image>().sprite = Sprite7_2;
        }
        else if (numday <= 21)
        {
            week = 3;
            btnDay[0].transform.GetChild(2).GetComponent<Text>().text = "+140";
            btnDay[1].transform.GetChild(2).GetComponent<Text>().text = "+190";
            btnDay[2].transform.GetChild(2).GetComponent<Text>().text = "+240";
            btnDay[3].transform.GetChild(2).GetComponent<Text>().text = "+290";
            btnDay[4].transform.GetChild(2).GetComponent<Text>().text = "+340";
            btnDay[5].transform.GetChild(2).GetComponent<Text>().text = "+440";
            btnDay[6].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            btnDay[6].transform.GetChild(4).GetComponent<Image>().sprite = Sprite7_3;
        }
        else if (numday <= 28)
        {
            week = 4;
            btnDay[0].transform.GetChild(2).GetComponent<Text>().text = "+200";
            btnDay[1].transform.GetChild(2).GetComponent<Text>().text = "+250";
            btnDay[2].transform.GetChild(2).GetComponent<Text>().text = "+300";
            btnDay[3].transform.GetChild(2).GetComponent<Text>().text = "+350";
            btnDay[4].transform.GetChild(2).GetComponent<Text>().text = "+400";
            btnDay[5].transform.GetChild(2).GetComponent<Text>().text = "+500";
            btnDay[6].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
            btnDay[6].transform.GetChild(4).GetComponent<Image>().sprite = Sprite7_4;
        }

        // Maps the count onto 1 to 7, with a remainder of 0 becoming 7: 14 gives day 7, 15 gives
        // day 1 and 30 gives day 2.
        if (numday % 7 == 0)
        {
            day = 7;
        }
        else
        {
            day = numday % 7;
        }

        // Flags are read once, here; key received1 corresponds to index 0, and any nonzero stored
        // value counts as claimed.
        received = new bool[7];
        for (int i = 0; i < 7; i++)
        {
            if (PlayerPrefs.GetInt("received" + (i + 1), 0) == 0)
            {
                received [i] = false;
            }
            else
            {
                received [i] = true;
            }
        }
        ViewDaily ();
    }

    /// <summary>
    /// The animator flag is set first and the panel is destroyed 0.35 seconds of scaled time later,
    /// so the closing animation has time to play.
    /// </summary>
    public void Close(){
        UISound.Instance.PlayClose ();
		GetComponent<Animator> ().SetBool ("ClosePanelDaily", true);
        StartCoroutine(ClosePanelDaily());        
	}

    IEnumerator ClosePanelDaily()
    {
        yield return new WaitForSeconds(.35f);
        Destroy(gameObject);
    }
	/// <summary>
	/// Grants a reward only when the tapped button is today's button and that day is still
	/// unclaimed; tapping any other day does nothing.
	/// </summary>
	public void GetCoinDaily(){
        UISound.Instance.PlayClick();
		// The day number comes from the selected button's name starting at character index 6, so
		// the name must continue with digits there; a shorter name or non-digit text makes the
		// call throw. A seven-character name ending in 5 yields day 5.
		int clickedDay = int.Parse (EventSystem.current.currentSelectedGameObject.name.Substring (6));
		if (day == clickedDay) {
			// Gold is read once, raised in the matching case and written back after the switch;
			// when nothing is granted, the same value is saved again.
			int gold = PlayerPrefs.GetInt ("Gold", 0);
			switch (clickedDay) {
			case 1:
				if (!received [0]) {
                        if(week==1) { gold += 100; txtNumGet.text = "+100"; }
                        if (week == 2) { gold += 120; txtNumGet.text = "+120"; }
                        if (week == 3) { gold += 140; txtNumGet.text = "+140"; }
                        if (week == 4) { gold += 200; txtNumGet.text = "+200"; }
					received [0] = true;
					PlayerPrefs.SetInt ("received1", 1);
					// Days 1 to 6 update only the amount text on the popup, so ImgGet keeps
					// whatever sprite it last had.
					PanelGet.SetActive (true);
				}
				break;
			case 2:
				if (!received [1]) {
                        if (week == 1) { gold += 150; txtNumGet.text = "+150"; }
                        if (week == 2) { gold += 170; txtNumGet.text = "+170"; }
                        if (week == 3) { gold += 190; txtNumGet.text = "+190"; }
                        if (week == 4) { gold += 250; txtNumGet.text = "+250"; }
					received [1] = true;
					PlayerPrefs.SetInt ("received2", 1);
					PanelGet.SetActive (true);
				}
				break;
			case 3:
				if (!received [2]) {
                        if (week == 1) { gold += 200; txtNumGet.text = "+200"; }
                        if (week == 2) { gold += 220; txtNumGet.text = "+220"; }
                        if (week == 3) { gold += 240; txtNumGet.text = "+240"; }
                        if (week == 4) { gold += 300; txtNumGet.text = "+300"; }
					received [2] = true;
					PlayerPrefs.SetInt ("received3", 1);
					PanelGet.SetActive (true);
				}
				break;
			case 4:
				if (!received [3]) {
                        if (week == 1) { gold += 250; txtNumGet.text = "+250"; }
                        if (week == 2) { gold += 270; txtNumGet.text = "+270"; }
                        if (week == 3) { gold += 290; txtNumGet.text = "+290"; }
                        if (week == 4) { gold += 350; txtNumGet.text = "+350"; }
					received [3] = true;
					PlayerPrefs.SetInt ("received4", 1);
					PanelGet.SetActive (true);
				}
				break;
			case 5:
				if (!received [4]) {
                        if (week == 1) { gold += 300; txtNumGet.text = "+300"; }
                        if (week == 2) { gold += 320; txtNumGet.text = "+320"; }
                        if (week == 3) { gold += 340; txtNumGet.text = "+340"; }
                        if (week == 4) { gold += 400; txtNumGet.text = "+400"; }
					received [4] = true;
					PlayerPrefs.SetInt ("received5", 1);
					PanelGet.SetActive (true);
				}
				break;
			case 6:
				if (!received [5]) {
                        if (week == 1) { gold += 400; txtNumGet.text = "+400"; }
                        if (week == 2) { gold += 420; txtNumGet.text = "+420"; }
                        if (week == 3) { gold += 440; txtNumGet.text = "+440"; }
                        if (week == 4) { gold += 500; txtNumGet.text = "+500"; }
					received [5] = true;
					PlayerPrefs.SetInt ("received6", 1);
					PanelGet.SetActive (true);
				}
				break;

			case 7:
				// Day 7 unlocks a different item for each week through a PlayerPrefs flag instead
				// of paying gold, except past a count of 28, where week 1 pays 1000 gold.
				if (!received [6]) {
                        if (week == 1)
                        {
                            // Week 1 covers both counts up to 7 and counts over 28, so the stored
                            // count is read again to tell them apart; a count of 35 reaches the
                            // 1000 gold branch.
                            if (PlayerPrefs.GetInt("NumberDayPlay", 0) <= 7)
                            {
                                PlayerPrefs.SetInt("BGType5", 1);
                                PlayerPrefs.Save();
                                ImgGet.sprite = Sprite7_1;
                                txtNumGet.text = string.Empty;
                            }
                            else if (PlayerPrefs.GetInt("NumberDayPlay", 0) > 28)
                            {
                                gold += 1000; txtNumGet.text = "+1000";
                                ImgGet.sprite = Sprite7Default;
                            }
                        }
                        if (week == 2) { PlayerPrefs.SetInt("PenType7",1);PlayerPrefs.Save();
                            ImgGet.sprite = Sprite7_2;
                            txtNumGet.text = string.Empty;
                        }
                        if (week == 3)
                        {
                            PlayerPrefs.SetInt("BGType2", 1);
                            PlayerPrefs.Save();
                            ImgGet.sprite = Sprite7_3;
                            txtNumGet.text = string.Empty;
                        }
                        if (week == 4) { PlayerPrefs.SetInt("InkType5", 1);PlayerPrefs.Save();
                            ImgGet.sprite = Sprite7_4;
                            txtNumGet.text = string.Empty;
                        }
					// The claimed flag is set in memory and in PlayerPrefs before the popup opens,
					// so a second tap on the same day skips the whole case.
					received [6] = true;
					PlayerPrefs.SetInt ("received7", 1);
					PanelGet.SetActive (true);
				}
				break;
			default:
				break;
			}
			PlayerPrefs.SetInt ("Gold", gold);
			PlayerPrefs.Save ();
			// Refreshes the buttons so the day just claimed switches to the claimed state.
			ViewDaily ();
		}
	}

	/// <summary>
	/// Puts today's button in state 1 if it is unclaimed or state 2 if it is claimed, and every
	/// other button in state 0. The seven cases differ only in the index, and a day outside 1 to 7
	/// leaves every button unchanged.
	/// </summary>
	public void ViewDaily(){
		switch (day) {
		case 1:
			if (received [0]) {
				SetStateBtnDaily(btnDay [0],2);
			}
			else
				SetStateBtnDaily(btnDay [0],1);
			for (int i = 0;i<7;i++){
				if (i != 0)
					SetStateBtnDaily (btnDay [i], 0);
				}
			break;
		case 2:
			if (received [1]) {
				SetStateBtnDaily (btnDay [1],2);
			}
			else
				SetStateBtnDaily (btnDay [1],1);
			for (int i = 0;i<7;i++){
				if (i != 1)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		case 3:
			if (received [2]) {
				SetStateBtnDaily (btnDay [2],2);
			}
			else
				SetStateBtnDaily (btnDay [2],1);
			for (int i = 0;i<7;i++){
				if (i != 2)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		case 4:
			if (received [3]) {
				SetStateBtnDaily (btnDay [3],2);
			}
			else
				SetStateBtnDaily (btnDay [3],1);
			for (int i = 0;i<7;i++){
				if (i != 3)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		case 5:
			if (received [4]) {
				SetStateBtnDaily (btnDay [4],2);
			}
			else
				SetStateBtnDaily (btnDay [4],1);
			for (int i = 0;i<7;i++){
				if (i != 4)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		case 6:
			if (received [5]) {
				SetStateBtnDaily (btnDay [5],2);
			}
			else
				SetStateBtnDaily (btnDay [5],1);
			for (int i = 0;i<7;i++){
				if (i != 5)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		case 7:
			if (received [6]) {
				SetStateBtnDaily (btnDay [6],2);
			}
			else
				SetStateBtnDaily (btnDay [6],1);
			for (int i = 0;i<7;i++){
				if (i != 6)
					SetStateBtnDaily (btnDay [i], 0);
			}
			break;
		default:
			break;
		}
	}
    /// <summary>
    /// Toggles children 0, 5 and 6 of a day button: state 1 shows only child 5, state 2 shows only
    /// child 6, and any other value shows children 0 and 6. Children 2 and 4 are left alone.
    /// </summary>
    public void SetStateBtnDaily(GameObject g, int state)
    {
        if (state == 1)
        {
            g.transform.GetChild(0).gameObject.SetActive(false);
            g.transform.GetChild(5).gameObject.SetActive(true);
            g.transform.GetChild(6).gameObject.SetActive(false);
        }
        else if (state == 2)
        {
            g.transform.GetChild(0).gameObject.SetActive(false);
            g.transform.GetChild(5).gameObject.SetActive(false);
            g.transform.GetChild(6).gameObject.SetActive(true);
        }
        else
        {
            g.transform.GetChild(0).gameObject.SetActive(true);
            g.transform.GetChild(5).gameObject.SetActive(false);
            g.transform.GetChild(6).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Besides hiding the popup, this saves DailyDone as 1, so closing the popup after a claim
    /// marks the daily step as done.
    /// </summary>
    public void ClosePanelGet()
    {
        PlayerPrefs.SetInt("DailyDone", 1);
        PlayerPrefs.Save();
        UISound.Instance.PlayClick();
        PanelGet.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Spins Ef clockwise about its z axis at 25 degrees per second; multiplying by the frame
        // time keeps the speed independent of the frame rate.
        if (Ef.activeInHierarchy)
        {
            Ef.transform.Rotate(new Vector3(0, 0, Time.deltaTime * -25));
        }
    }
}
