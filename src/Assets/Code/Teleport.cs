/*
 * Paired portals under one parent: an object entering either one is hidden, moved to the other,
 * and shown again a second later with in and out effects. obj marks the object in transit; while
 * it is set, a portal ignores anything that enters. The arrival portal keeps it set until the
 * object leaves its trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class Teleport : MonoBehaviour
{
	public static readonly float TIME_TO_SHOW = 0.5f;
	public GameObject objIn;
	public GameObject objOut;

	private GameObject goToPoint;
	private GameObject obj;
	private Vector3 showObjPos;

	public void Start ()
	{
		// The destination is whichever of the parent's first two children is not this object.
		GameObject g1 = transform.parent.GetChild (0).gameObject;
		GameObject g2 = transform.parent.GetChild (1).gameObject;
		if (g1 != gameObject)
			goToPoint = g1;
		else
			goToPoint = g2;
		obj = null;
	}

	public void OnTriggerEnter (Collider c)
	{
		if (obj != null)
			return;
		string tag = c.tag;
		if (tag == Tags.guy || tag == Tags.enemy_friendly || tag == Tags.moving_physic_obj) {
			if (tag == Tags.moving_physic_obj) {
				CutRayOnPhysicBox (c.gameObject);
			}
			obj = c.gameObject;
			obj.SendMessage ("DestroyCathPoints", SendMessageOptions.DontRequireReceiver);
			obj.SetActive (false);
			showObjPos = obj.transform.position;
			// Marking the object on the destination too keeps that trigger from sending it
			// straight back when it reactivates there.
			goToPoint.GetComponent<Teleport> ().obj = obj;
			obj.transform.position = goToPoint.transform.position;
			GameObject inClone = (GameObject)Instantiate (objIn, showObjPos, Quaternion.identity);
			inClone.SetActive (true);
			Destroy (inClone, 2);
			// Out effect at 0.5 s, object shown again at 1.0 s.
			Invoke ("showObjOut", TIME_TO_SHOW);
			Invoke ("showObj", TIME_TO_SHOW + 0.5f);
		}
	}

	public void OnTriggerExit (Collider c)
	{
		if (obj != null && c.gameObject == obj) {
			obj = null;
		}
	}

	private void showObj ()
	{		
		obj.SetActive (true);
		obj = null;
	}

	private void showObjOut ()
	{		
		GameObject outClone = (GameObject)Instantiate (objOut, goToPoint.transform.position, Quaternion.identity);
		outClone.SetActive (true);
		Destroy (outClone, 2);
	}

	private void CutRayOnPhysicBox (GameObject g)
	{
		Guy guy = GameObject.FindWithTag (Tags.guy).GetComponent<Guy> ();
		LinkedList<CatchPoint> lcp = guy.GetCatchPoints ();
		FixedJoint fj = null;
		// Removes the first catch point whose FixedJoint is attached to the box's rigidbody; the
		// loop stops there, so at most one is removed per call.
		foreach (var cp in lcp) {
			fj = cp.GetComponent<FixedJoint> ();
			if (fj != null && fj.connectedBody == g.rigidbody) {
				guy.RemoveCathPoint (cp);
				break;
			}
		}
	}
}
