/*
 * Pulls the object toward its parent Guy like a spring whose rest length is their distance at
 * Start, with stiffness 100, and pushes it away from nextBoll with a force of 4 divided by their
 * distance. If the two coincide it gets a random impulse of 100 instead.
 */
using UnityEngine;

public class GuyBolls : MonoBehaviour {
	private Transform tme;
	private Rigidbody rme;
	
	private Guy guy;
	private Transform tguy;
	
	private float distance;
	
	public Transform nextBoll;
	
	public void Start () {
		tme = transform;
		rme = rigidbody;
		
		guy = tme.parent.GetComponent<Guy>();
		tguy = guy.transform;
		
		distance = (tguy.position - tme.position).magnitude;
		rme.drag = 6;
	}
	
	public void FixedUpdate() {
		Vector3 l = tguy.position - tme.position;
		float ml = l.magnitude;
		l = l.normalized * (ml - distance) * 100;
		
		Vector3 r = tme.position - nextBoll.position;
		float mr = r.magnitude;
		float val = mr == 0 ? 2 / 0.01f : 2 / mr;
		r = r.normalized * (2 * val);
		if(r == Vector3.zero) {
			rme.AddForce(Random.rotation * Vector3.right * 100, ForceMode.Impulse);
		}
		
		rme.AddForce(l + r);
	}
	
	
}
