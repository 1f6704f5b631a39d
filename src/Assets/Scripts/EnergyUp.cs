/*
 * Pickup that drifts toward the object tagged as the guy once it is within ray units of it. On
 * contact it gives the guy energyCount energy, removes itself, and leaves a temporary copy of
 * showThing if one is set. Start expects an object with that tag to exist.
 */
using UnityEngine;

public class EnergyUp : MonoBehaviour {
	public GameObject showThing;
	
	private Transform tme;
	private Transform tguy;
	public static readonly float SPEED_MOVE = 7.0f;
	public int energyCount = 1;
	public float ray = 3.0f;
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, ray);
	}
	
	public void Start() {
		tme  = transform;
		tguy = GameObject.FindWithTag(Tags.guy).transform;
	}
	
	public void Update() {
		if(tguy == null) return;
		
		Vector3 p1 = tme.position;
		Vector3 p2 = tguy.position;
		Vector3 p = p2 - p1;
		
		// Movement is 7 units per second along the unit direction, so the pickup closes in at a
		// fixed speed whatever the distance.
		if(p.magnitude < ray) {
			tme.Translate(p.normalized * (Time.deltaTime * SPEED_MOVE), Space.World);
		}
	}
	
	public void OnTriggerEnter(Collider c){
		if(c.tag != Tags.guy) return;
		
		tguy.SendMessage("addEnergy", energyCount);
		
		if(showThing != null) {
			// The effect copy is placed where the pickup was and is removed after 3 seconds.
			GameObject o = Instantiate(showThing, transform.position, Quaternion.identity) as GameObject;
			o.SetActive(true);
			Destroy(gameObject);
			Destroy(o, 3.0f);
		}
		
		Destroy(gameObject);
	}
}
