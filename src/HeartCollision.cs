/*
 * Reacts once to each of two balls that enter the heart's trigger. The first ball to arrive calls
 * ProcessInLevel.Cham1Ball and plays the left or right heart animation, chosen by which side the
 * ball came from. The second ball calls Cham2Ball only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class HeartCollision : MonoBehaviour {

	public static HeartCollision Instance;


    /// <summary>
    /// Set when a ball's x is at or left of the heart's x. Nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool left;
    public bool runLeft;

    public GameObject heart1,heart2;
    public SkeletonAnimator SpineHeartLeft;
    public SkeletonAnimator SpineHeartRight;
    public SkeletonAnimator SpineHeartFull;

    /// <summary>
    /// Index 0 is Ball1 and index 1 is Ball2. OnTriggerStay2D fires on every physics step while a
    /// ball overlaps, so these latches make each ball count only once.
    /// </summary>
    public bool[] bChamball = new bool[2];

    void Start()
    {
		// A second instance destroys its whole GameObject, so only the first heart stays
		// registered in Instance.
		if (Instance == null) 
		{
			Instance = this;
		} 
		else 
		{
			Destroy (this.gameObject); 
		}

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!bChamball[0] && collision.gameObject.tag == "Ball1")
        {

            bChamball[0] = true;
            if (collision.transform.position.x <= this.transform.position.x)
            {
                left = true;
            }
            ChamBall(collision.gameObject);

        }
        if (!bChamball[1] && collision.gameObject.tag == "Ball2")
        {
            bChamball[1] = true;
            if (collision.transform.position.x <= this.transform.position.x)
            {
                left = true;
            }
            ChamBall(collision.gameObject);
        }

    }

    void ChamBall(GameObject go)
    {
        // If Ball1 arrives first, count is 1, so it calls Cham1Ball and plays a side animation.
        // When Ball2 arrives later, count is 2 and only Cham2Ball runs.
        int count = 0;
        for (int i = 0; i < 2; i++)
        {
            if (bChamball[i] == true)
            {
                count++;
            }
        }
        if (count == 1)
        {
            ProcessInLevel.Instance.Cham1Ball(go);
            if (left == true)
            {
                OnLeft();
                runLeft = true;
            }
            else
            {
                OnRight();
            }

        }
        else if (count == 2)
        {
            ProcessInLevel.Instance.Cham2Ball(go);
        }
    }

    public void OnLeft()
    {
        SpineHeartLeft.gameObject.SetActive(true);
        StartCoroutine(EndLeft());
        
    }

    /// <summary>
    /// Hides heart1 after 0.5 s and turns the left animation off 3.5 s after it started. The right
    /// side uses 0.5 s and 3.1 s.
    /// </summary>
    IEnumerator EndLeft()
    {
        
        yield return new WaitForSeconds(0.5f);
        heart1.SetActive(false);
        yield return new WaitForSeconds(3f);
        SpineHeartLeft.gameObject.SetActive(false);
    }

    public void OnRight()
    {
        SpineHeartRight.gameObject.SetActive(true);

        StartCoroutine(EndRight());
    }

    IEnumerator EndRight()
    {
        
        yield return new WaitForSeconds(0.5f);
        heart2.SetActive(false);
        yield return new WaitForSeconds(2.6f);
        SpineHeartRight.gameObject.SetActive(false);
    }

}
