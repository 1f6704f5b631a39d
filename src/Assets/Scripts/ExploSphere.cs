/*
 * Trigger that jitters in place and knocks away any rigidbody entering it with an impulse of size
 * force, also sending that body TakeEnery.
 */
using UnityEngine;

public class ExploSphere : MonoBehaviour {
	private Vector3 tpos;
	
	public float force = 150;
	
	public void Start() {
		tpos = rigidbody.position;
	}
	
	public void FixedUpdate() {
		// The same random offset, between 0 and 0.02, is added on all three axes, always from the
		// start position, so the sphere never drifts.
		rigidbody.position = tpos + Vector3.one * (Random.value * 0.02f);
	}
	
	public void OnTriggerEnter(Collider c) {
		Rigidbody r = c.rigidbody;
		
		if(r != null) {
			// The direction runs from a point 0.2 below the centre to the other object, so a body
			// level with the centre is pushed partly upward.
			Vector3 v = (c.transform.position - (transform.position + Vector3.down * 0.2f)).normalized * force;
			r.AddForceAtPosition(v, transform.position + Vector3.down * 0.2f, ForceMode.Impulse);
			r.SendMessage("TakeEnery", 1, SendMessageOptions.DontRequireReceiver);
		}
	}
}
