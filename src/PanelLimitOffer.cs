/*
 * Hides an offer panel: ClosePanelLimit plays the close sound and starts the animation on child 1,
 * and after 0.35 seconds the panel is moved to the first sibling position and deactivated, not
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelLimitOffer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClosePanelLimit()
    {
        UISound.Instance.PlayClose();
        transform.GetChild(1).GetComponent<Animator>().SetBool("ClosePanelLimit", true);
        StartCoroutine(CloseLimit());
    }

    IEnumerator CloseLimit()
    {
        yield return new WaitForSeconds(.35f);
        transform.SetAsFirstSibling();
        gameObject.SetActive(false);
    }
}
