/*
 * Makes a spring-jointed object react once to a hit by an object tagged Ball1 or Ball2: it changes
 * the SpringJoint2D, enables the Animator on lx, and resets both after 0.7 s. lxX chooses whether
 * the joint's distance or its frequency changes, and cham blocks new hits until the reset
 * coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class loxo : MonoBehaviour
{
    public GameObject lx;
    public bool lxX;
    public bool cham;
    public float distance;
    public float frequency;

    void Start()
    {
    }
    void OnCollisionEnter2D(Collision2D collision)
    {


        if (lxX)
        {
            if (collision.gameObject.tag == "Ball1" || collision.gameObject.tag == "Ball2")
            {
                if (cham == false)
                {
                    cham = true;

                    // Distance mode shrinks the joint to 1.4. ResetDistance restores the distance
                    // field after 0.5 s, then sets 2.13 after 0.2 s more, so 2.13 is the value
                    // that remains.
                    GetComponent<SpringJoint2D>().distance = 1.4f;
                    lx.GetComponent<Animator>().enabled = true;
                    StartCoroutine(ResetDistance());
                }

            }
        }
        else
        {

            if (collision.gameObject.tag == "Ball1" || collision.gameObject.tag == "Ball2")
            {
                if (cham == false)
                {
                    cham = true;

                    // Frequency mode sets 0.6, and ResetFrequency restores the frequency field
                    // after 0.5 s.
                    GetComponent<SpringJoint2D>().frequency = 0.6f;
                    lx.GetComponent<Animator>().enabled = true;
                    StartCoroutine(ResetFrequency());
                }
            }
        }

    }
    IEnumerator ResetFrequency()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpringJoint2D>().frequency = frequency;
        yield return new WaitForSeconds(0.2f);
        // Calls Play on layer 0 at normalized time 0 before the Animator is disabled, then clears
        // cham so the next hit is accepted.
        lx.GetComponent<Animator>().Play("", 0, 0);
        lx.GetComponent<Animator>().enabled = false;
        cham = false;
    }
    IEnumerator ResetDistance()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpringJoint2D>().distance = distance;
        yield return new WaitForSeconds(0.2f);
        GetComponent<SpringJoint2D>().distance = 2.13f;
        lx.GetComponent<Animator>().Play("", 0, 0);
        lx.GetComponent<Animator>().enabled = false;
        cham = false;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
