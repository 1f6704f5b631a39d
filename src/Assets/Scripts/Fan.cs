/*
 * Box-shaped wind zone that pushes each rigidbody inside it along the fan's local up axis on every
 * physics step, except objects tagged no_fan or bullet.
 */
using UnityEngine;

public class Fan : MonoBehaviour {
	public float force = 0.0f;
	
	private Transform tme;
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.white;
		Gizmos.DrawRay(transform.position, transform.rotation * Vector3.up * 1.5f);
		
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(transform.position, 0.15f);		
		
		// Drawing the zone needs a BoxCollider on this object; the cube is drawn in local space so
		// it turns with the fan.
		BoxCollider box = collider as BoxCollider;
		Gizmos.color = new Color(0.4f, 0.2f, 0.2f, 0.4f);
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(box.center, box.size);
	}
	
	public void Start() {
		tme = transform;
	}
	
	public void OnTriggerStay(Collider c) {
		if(!enabled) return;
		
		string s = c.tag;
		if(s == Tags.no_fan || s == Tags.bullet) return;
		
		Rigidbody r = c.rigidbody;
		
		// force is scaled by 270, so a force of 1 applies 270 units on each step.
		float f = force * 270.0f;
		
		if(r != null) {
			// Sleeping bodies are woken so the force takes effect on them.
			if(r.IsSleeping()) r.WakeUp();
			r.AddForce(tme.rotation * Vector3.up * f);
		}
	}
}
