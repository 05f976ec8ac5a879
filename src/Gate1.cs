/*
 * Reports contact to the parent's GateControl. A collision with a Ball1- or Ball2-tagged object
 * stores that object as ball1 or ball2 and sets inGate1a or inGate1b, which starts its pass
 * through the gates.
 */
using UnityEngine;

public class Gate1 : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ball1" )
        {

            transform.parent.GetComponent<GateControl>().ball1 = collision.gameObject;
            transform.parent.GetComponent<GateControl>().inGate1a = true;
        }
        if (collision.gameObject.tag == "Ball2")
        {
            transform.parent.GetComponent<GateControl>().ball2 = collision.gameObject;
            transform.parent.GetComponent<GateControl>().inGate1b = true;
        }
    }



}
