/*
 * Tracks the guy's energy, capped at MAX_ENERGY, and destroys the guy when it reaches zero. Walls
 * and spiders cost one point and push the guy away from the contact, while saws, enemies and the
 * ray_kill trigger empty it at once. Entering the finish trigger removes the beams and the guy,
 * starts the exit sequence, stops the timer and locks pause. Destruction clears beams, locks
 * pause, spawns an explosion and a GuyParts emitter, and shakes the camera.
 */
using UnityEngine;

public class GuyHits : MonoBehaviour {	
	public static readonly int MAX_ENERGY = 4;
	
	public GameObject explose;
	public GameObject explodeParts;
	public GameObject sparks;
	public CameraShake cShake;
	public int energy = MAX_ENERGY;
	
	/// <summary>
	/// Returns the axis opposite the one nearest to relative, so a contact on the right pushes
	/// left: for (0.9, 0.1, 0) right is nearest and left is returned. Ties fall through to up.
	/// </summary>
	public static Vector3 FindForceDirection(Vector3 relative) {
		float up = Vector3.Angle(relative, Vector3.up);
		float left = Vector3.Angle(relative, Vector3.left);
		float right = Vector3.Angle(relative, Vector3.right);
		float down = Vector3.Angle(relative, Vector3.down);
		
		if(left < up && left < right && left < down) {
			return Vector3.right;
		}
		
		if(right < left && right < up && right < down) {
			return Vector3.left;
		}
		
		if(up < left && up < right && up < down) {
			return Vector3.down;
		}
		
		return Vector3.up;
	}
	
	public void addEnergy(int i) {
		energy += i;
		if(energy > MAX_ENERGY) {
			energy = MAX_ENERGY;
		}
	}
	
	public void SparkHit() {
		TakeEnery();
	}

	public void takeAllEnery() {
		TakeEnery(energy);
	}
	
	public void HitForce(Vector3 v) {
		rigidbody.AddForce(v * 10, ForceMode.VelocityChange);
		
		GameObject o = Instantiate(sparks, transform.position, Quaternion.identity) as GameObject;
		o.SetActive(true);
		Destroy(o, 2);
		TakeEnery(2);
	}
	
	/// <summary>
	/// Does nothing once energy is gone, so only the call that first brings it to zero or below
	/// destroys the guy.
	/// </summary>
	public void TakeEnery(int val = 1) {
		
		// Bullets work only with health
		if(energy <= 0) return;
		
		energy -= val;
		if(energy <= 0 && gameObject != null) {
			DestroyGuy(transform.position, Vector3.up);
		}
	}
	
	/// <summary>
	/// Handle collision with obstacles and traps
	/// </summary>
	/// <param name="c">
	/// A <see cref="Collision"/>
	/// </param>
	public void OnCollisionEnter(Collision c) {
		string otherTag = c.gameObject.tag;
		
		if(otherTag == Tags.guy_hand || otherTag == Tags.bullet) return;
		if(energy <= 0) return;
		
		// Saws or enemies instakill
		if(otherTag == Tags.saw || otherTag == Tags.enemy) { energy = 0; }
		
		// Direction of hit
		Vector3 dirElements = Vector3.zero;
		Vector3 direction = Vector3.zero;
		
		// Case when puts pressure
		if(otherTag == Tags.yello_wall || otherTag == Tags.enemy_spider) { 
						
			// Direction from the guy's center to the first contact point; the push goes the
			// opposite way.
			dirElements = (c.contacts[0].point - transform.position).normalized;
			direction = FindForceDirection(dirElements);
				
			--energy;
			
			
		}

		// If is die!
		if(energy <= 0 && gameObject != null) {
			DestroyGuy(c.contacts[0].point, dirElements);
		}
		else if (otherTag == Tags.yello_wall || otherTag == Tags.enemy_spider) {
			rigidbody.AddForce(direction * 10, ForceMode.VelocityChange);
			
			GameObject o = Instantiate(sparks, c.contacts[0].point, Quaternion.identity) as GameObject;
			o.SetActive(true);
			Destroy(o, 2);
		}
	}
	
	/// <summary>
	/// Handle collider with finish or bullets
	/// </summary>
	/// <param name="c">
	/// A <see cref="Collider"/>
	/// </param>
	public void OnTriggerEnter(Collider c) {
		if(c.tag == Tags.finish_level) {
			SendMessage("DestroyCathPoints");
			Destroy(gameObject);
			GameObject.FindWithTag(Tags.guy_config).SendMessage("GoNextLevel", transform.position);
			GameObject tSave = GameObject.FindWithTag(Tags.time_stat);
			if(tSave != null) {
				tSave.SendMessage("StopCount");
			}
			GameObject.FindWithTag(Tags.pause).SendMessage("LockPause");
		}	
		else if(c.tag == Tags.ray_kill) {
			takeAllEnery();
		}
	}
	
	// Create destroy code
	private void DestroyGuy(Vector3 p,Vector3 direction) {
		SendMessage("DestroyCathPoints");
		GameObject.FindWithTag(Tags.pause).SendMessage("LockPause");
		
		// Explosion VFX
		GameObject o = Instantiate(explose, transform.position + Vector3.back, transform.rotation) as GameObject;
		o.SetActive(true);
		Destroy(o, 2);
		
		// Bakcage to emit parts
		GameObject gParts = new GameObject("parts [instance]", typeof (GuyParts));
		gParts.transform.position = transform.position;
		gParts.transform.rotation = transform.rotation;
		GuyParts parts = gParts.GetComponent<GuyParts>();
		// Parts emit from half a unit back from the point along the hit direction; their object
		// lives 3 s.
		parts.positionOfExplodeParts = p - direction * 0.5f;
		parts.explodeParts = explodeParts;
		
		Destroy(gParts, 3);
		
		Destroy(gameObject);
		
		// Shake!
		if(cShake != null) {
			cShake.Shake();
		}
	}
}
