/*
 * While enabled, global gravity points up with size gravityStrong; disabling points it down again
 * with the same size.
 */
using UnityEngine;

public class GravityChange : MonoBehaviour {
	public float gravityStrong = 18;
	
	public void OnEnable() {
		// With the default of 18, gravity becomes (0, 18, 0).
		Physics.gravity = Vector3.up * gravityStrong;
		
		// Every rigidbody is woken so that resting bodies react to the new direction.
		Rigidbody[] rb = GameObject.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		for(int i = 0; i < rb.Length; i++)
				rb[i].WakeUp();
	}
	
	public void OnDisable() {
		Physics.gravity = Vector3.down * gravityStrong;
		
		Rigidbody[] rb = GameObject.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		for(int i = 0; i < rb.Length; i++)
				rb[i].WakeUp();
	}
}
