/*
 * Carries a ball through a pair of gates. A ball that touches gate1 shrinks onto gate1 with its
 * physics off, then reappears at gate2, grows back to its old size, gets its physics again and
 * receives a small push to one side. Gate1 reports the contact by setting ball1 or ball2 and the
 * matching in-gate flag. Update calls MoveBall every frame to run the entry, and MoveBall starts
 * the exit coroutines. Ball1 and Ball2 each have their own flags, timers and saved scale and
 * position, so both can pass at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GateControl : MonoBehaviour {



    public GameObject gate1;
    public GameObject gate2;
    /// <summary>
    /// Sets the exit side and push direction. True puts the exit 0.7 to the right and pushes right;
    /// false puts it 0.7 to the left and pushes left. A gate2 z rotation of exactly 90 puts the
    /// exit 0.7 below in both cases.
    /// </summary>
    public bool addForceRight;

    /// <summary>
    /// inGate1a is the Ball1 channel and inGate1b the Ball2 channel. Both are set by Gate1 and
    /// cleared here when the exit finishes.
    /// </summary>
    public bool inGate1a;
    public bool inGate1b;

    /// <summary>
    /// Marks that the ball has left gate2. Exit coroutines that wake up after it is set stop
    /// without acting, and it is cleared 1.5 s later.
    /// </summary>
    public bool moved1;
    public bool moved2;
    public enum GateColor
    {
        Blue,
        Red,
        Yellow,
        Green,
        Pink
    }

    /// <summary>
    /// These make the ball's scale and position be recorded only once per pass, on the first entry
    /// frame, so the lerp has a fixed start point.
    /// </summary>
    public bool getInforBall1;
    public bool getInforBall2;
    public GameObject ball1;
    public GameObject ball2;
    Vector3 ballLocalScale1;
    Vector3 ballPosition1;

    Vector3 ballLocalScale2;
    Vector3 ballPosition2;
    /// <summary>
    /// t1 and t2 are Ball1's entry and exit progress, t3 and t4 the same for Ball2. Each counts
    /// seconds of frame time and a step ends when it reaches 1.
    /// </summary>
    float t1;
    float t2;
    float t3;
    float t4;
    public GateColor gateColor;
	// Use this for initialization
	void Start ()
    {
        // Both gates get the same animator value, from 1 for Blue through 5 for Pink. Any other
        // enum value leaves the parameter unchanged.
        Animator gate1Anim = gate1.GetComponent<Animator>();

            Animator gate2Anim = gate2.GetComponent<Animator>();
        if (gateColor == GateColor.Blue)
        {

            gate1Anim.SetInteger("GateColor", 1);
            gate2Anim.SetInteger("GateColor", 1);
        }
        
        if (gateColor == GateColor.Red)
        {
            gate1Anim.SetInteger("GateColor", 2);
            gate2Anim.SetInteger("GateColor", 2);
        }
        if (gateColor == GateColor.Yellow)
        {
            gate1Anim.SetInteger("GateColor", 3);
            gate2Anim.SetInteger("GateColor", 3);
        }
        if (gateColor == GateColor.Green)

        {
            gate1Anim.SetInteger("GateColor", 4);
            gate2Anim.SetInteger("GateColor", 4);
        }
        if (gateColor == GateColor.Pink)
        {

            gate1Anim.SetInteger("GateColor", 5);
            gate2Anim.SetInteger("GateColor", 5);
        }

        // Starts both channels empty, so nothing moves until Gate1 reports a ball.
        inGate1a = false;
        moved1 = false;
        t1 = t2 = 0;
        getInforBall1 = false;
        ball1 = null;

        inGate1b = false;
        moved2 = false;
        t3 = t4 = 0;
        getInforBall2 = false;
        ball2 = null;

    }
    private void Update()
    {
        MoveBall();
    }
    public void MoveBall()
    {
        // Entry lasts about one second of frame time, roughly 60 frames at 60 fps. The rigidbody
        // is made kinematic and the collider turned off so physics cannot fight the lerp or set
        // off more contacts while the ball shrinks.
        if (inGate1a && !moved1)
        {
            if (!getInforBall1)
            {
                ballLocalScale1 = ball1.transform.localScale;
                ballPosition1 = ball1.transform.position;
                getInforBall1 = true;
            }
            if (t1 < 1)
            {
                t1 += Time.deltaTime;
                ball1.transform.localScale = Vector3.Lerp(ballLocalScale1, Vector3.zero, t1 / 1f);
                ball1.transform.position = Vector3.Lerp(ballPosition1, gate1.transform.position, t1 / 1f);

                ball1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                ball1.GetComponent<CircleCollider2D>().enabled = false;

            }
            else
            {
                StartCoroutine(OutGate2());
            }
        }
        if (inGate1b && !moved2)
        {
            if (!getInforBall2)
            {
                ballLocalScale2 = ball2.transform.localScale;
                ballPosition2 = ball2.transform.position;
                getInforBall2 = true;
            }
            if (t3 < 1)
            {
                t3 += Time.deltaTime;
                ball2.transform.localScale = Vector3.Lerp(ballLocalScale2, Vector3.zero, t3 / 1f);
                // Ball2 also enters at gate1 and, in OutGate22, leaves from gate2; the two balls
                // differ only in their state fields.
                ball2.transform.position = Vector3.Lerp(ballPosition2, gate1.transform.position, t3 / 1f);

                ball2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                ball2.GetComponent<CircleCollider2D>().enabled = false;
            }
            else
            {
                StartCoroutine(OutGate22());

            }
        }

    }
    /// <summary>
    /// Each coroutine advances t2 only once, after its 0.4 s wait. Progress builds up because a new
    /// coroutine starts each frame. The one that finds t2 at 1 restores physics, pushes once and
    /// later unlocks; those still waiting then stop. A rotation of 90 places the exit below the
    /// gate; any other angle places it to the side.
    /// </summary>
    public IEnumerator OutGate2()
    {
        yield return new WaitForSeconds(0.4f);
        if (moved1) yield break;
        if (addForceRight)
        {
            Vector3 temp = gate2.transform.position; 
            // Worked example with gate2 at (3, 1) and addForceRight true: a z rotation of 180
            // gives an exit at (3.7, 1), 90 gives (3, 0.3) and any other angle (3.7, 1). The angle
            // is compared exactly, so only those exact values match.
            if (gate2.transform.localEulerAngles.z == 180)
            {
                temp.x += 0.7f;
            }
            else if (gate2.transform.localEulerAngles.z == 90)
            {
                temp.y -= 0.7f;
            }
            else
            {
                temp.x += 0.7f;
            }
        if(t2 < 1)
        {
            t2 += Time.deltaTime;
            // The ball moves from the gate's centre to the exit point and grows from zero back to
            // its saved scale, by the share t2 has reached.
            ball1.transform.position = Vector3.Lerp(gate2.transform.position, temp, t2 / 1f);
            ball1.transform.localScale = Vector3.Lerp(Vector3.zero, ballLocalScale1, t2 / 1f);
            yield break;
 
        }
        else
        {
                ball1.GetComponent<CircleCollider2D>().enabled = true;
                ball1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                // One small push in the default force mode. The ball is dynamic again and its
                // collider is back on, so gravity and contacts take over from here.
                ball1.GetComponent<Rigidbody2D>().AddForce(Vector2.right*2f);
                inGate1a = false;
                moved1 = true;
        }
            
        }
        else
        {
      
            Vector3 temp = gate2.transform.position; 
            if (gate2.transform.localEulerAngles.z == 180)
            {
                temp.x -= 0.7f;
            }
            else if (gate2.transform.localEulerAngles.z == 90)
            {
                temp.y -= 0.7f;
            }
            else
            {
                temp.x -= 0.7f;
            }

            if (t2 < 1)
            {
                t2 += Time.deltaTime;
                ball1.transform.position = Vector3.Lerp(gate2.transform.position, temp, t2 / 1f);
                ball1.transform.localScale = Vector3.Lerp(Vector3.zero, ballLocalScale1, t2 / 1f);
                yield break;
            }
            else
            {
                ball1.GetComponent<CircleCollider2D>().enabled = true;
                ball1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                ball1.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 2f);
                inGate1a = false;
                moved1 = true;
            }
        }
        
        // The ball stays locked for 1.5 s after leaving, so it cannot re-enter at once: a touch in
        // that time is dropped.
        yield return new WaitForSeconds(1.5f);
        // Clearing ball1 and the flags lets this gate accept a ball on the Ball1 channel again.
        t1 = t2 = 0;
        inGate1a = false;
        getInforBall1 = false;
                ball1 = null;
        moved1 = false;
        
    }
    /// <summary>
    /// Same exit as OutGate2 for the Ball2 channel, using t4, moved2, inGate1b and ballLocalScale2.
    /// </summary>
    public IEnumerator OutGate22()
    {
        yield return new WaitForSeconds(0.4f);
        if (moved2) yield break;
        if (addForceRight)
        {
            Vector3 temp = gate2.transform.position; // width include ball radius 
            if (gate2.transform.localEulerAngles.z == 180)
            {
                temp.x += 0.7f;
            }
            else if (gate2.transform.localEulerAngles.z == 90)
            {
                temp.y -= 0.7f;
            }
            else
            {
                temp.x += 0.7f;
            }

            if(t4 < 1)
            {
                t4 += Time.deltaTime;
                ball2.transform.position = Vector3.Lerp(gate2.transform.position, temp, t4 / 1f);
                ball2.transform.localScale = Vector3.Lerp(Vector3.zero, ballLocalScale2, t4 / 1f);
                yield break;

            }
            else
            {
                ball2.GetComponent<CircleCollider2D>().enabled = true;
                ball2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                ball2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 2f);
                inGate1b = false;
                moved2 = true;
            }
            
        }
        else
        {
      
            Vector3 temp = gate2.transform.position; // width include ball radius 
            if (gate2.transform.localEulerAngles.z == 180)
            {
                temp.x -= 0.7f;
            }
            else if (gate2.transform.localEulerAngles.z == 90)
            {
                temp.y -= 0.7f;
            }
            else
            {
                temp.x -= 0.7f;
            }

            if (t4 < 1)
            {
                t4 += Time.deltaTime;
                ball2.transform.position = Vector3.Lerp(gate2.transform.position, temp, t4 / 1f);
                ball2.transform.localScale = Vector3.Lerp(Vector3.zero, ballLocalScale2, t4 / 1f);
                yield break;
            }
            else
            {
                ball2.GetComponent<CircleCollider2D>().enabled = true;
                ball2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                ball2.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 2f);
                inGate1b = false;
                moved2 = true;
            }

        }
        // The same 1.5 s hold as on the Ball1 channel before this gate accepts Ball2 again.
        yield return new WaitForSeconds(1.5f);
        t3 = t4 = 0;
        inGate1b = false;
        getInforBall2 = false;
        ball2 = null;
        moved2 = false;
    }
}
