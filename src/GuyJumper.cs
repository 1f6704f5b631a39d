/*
 * Jumps off nearby surfaces when MakeJump is called, at most once per 0.35 s. It casts 18 rays of
 * length 1 around the z axis, 20 degrees apart, skipping triggers tagged not_shoot_wall or
 * Untagged. The parent gets an impulse of 55 along the average of the first and last hit normals,
 * applied at the midpoint of their points, and loses one energy; friendly enemies and moving
 * physics objects that were hit get a 5.5 impulse the other way.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuyJumper : MonoBehaviour {
	
	public static readonly float FORCE_POWER = 55.0f;
	public GameObject jumpView;
	
	private float m_lockTime;
	
	
	public void Start () {
		m_lockTime = 0;
	}
	
	public void Update () {
		if(m_lockTime > 0) {
			m_lockTime -= Time.deltaTime;
			return;
		}
	}
	
	public void MakeJump() {
		if(m_lockTime > 0) {
			return;
		}
		
		m_lockTime = 0.35f;
		
		LinkedList<RaycastHit> hitList = new LinkedList<RaycastHit>();
		
		Vector3 direction = Vector3.left;
		
		{
			// Do jump
			RaycastHit hit;
			// In circle
			for(int i = 0; i <= 340; i += 20) {
				if(Physics.Raycast(transform.position, direction, out hit, 1.0f)) {
					string tag = hit.collider.tag;
					bool isTrigger = hit.collider.isTrigger;
					if(!((tag == Tags.not_shoot_wall || tag == "Untagged") && isTrigger)) {
						// AddFirst puts the last ray's hit at First and the earliest at Last, so
						// the pair spans the contacted arc.
						hitList.AddFirst(hit);
					}
				}
				
				direction = Quaternion.AngleAxis(20, Vector3.forward) * direction;
			}
			
		}
		
		if(hitList.Count > 0) {
			
			Vector3 a = Vector3.Lerp(hitList.First.Value.point, hitList.Last.Value.point, 0.5f);
			Vector3 b = Vector3.Lerp(hitList.First.Value.normal, hitList.Last.Value.normal, 0.5f);
			Jump(a, b);
			
			ReactionForce(hitList);
			
		}
		
	}
	
	
	private void Jump(Vector3 a, Vector3 b) {
		Transform t = transform.parent;
		if(t != null) {
			t.rigidbody.AddForceAtPosition(b * FORCE_POWER, a, ForceMode.Impulse);
			t.SendMessage("TakeEnery", 1, SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject v = Instantiate(jumpView, transform.position, Quaternion.identity) as GameObject;
		v.SetActive(true);
		Destroy(v, 2);
	}
	
	private void ReactionForce(LinkedList<RaycastHit> hitList) {
		foreach(RaycastHit hit in hitList) {
			string tag = hit.collider.tag;
			if(tag == Tags.enemy_friendly || tag == Tags.moving_physic_obj) {
				hit.rigidbody.AddForceAtPosition(hit.normal * -(FORCE_POWER * 0.1f), hit.point, ForceMode.Impulse);
			}
		}
	}
}
