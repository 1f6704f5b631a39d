/*
 * Spherical variant of the fan: it pushes rigidbodies outward from its centre and skips the
 * no_fan, bullet and enemy_disc tags.
 */
using UnityEngine;

public class FanSphere : MonoBehaviour {
	public float force = 0;
	
	private Transform tme;	
	
	public void Start() {
		tme = transform;
	}
	
	public void OnTriggerStay(Collider c) {
		if(!enabled) return;
		
		string s = c.tag;
		if(s == Tags.no_fan || s == Tags.bullet || s == Tags.enemy_disc) return;
		
		Rigidbody r = c.rigidbody;
		
		float f = force * 270.0f;
		
		if(r != null) {
			if(r.IsSleeping()) r.WakeUp();
			// The offset is not normalized, so the push grows with distance: with force 1, a body
			// 2 units away gets 540. A negative force pulls inward.
			r.AddForce((c.transform.position - tme.position) * f, ForceMode.Force);
		}
	}
}
