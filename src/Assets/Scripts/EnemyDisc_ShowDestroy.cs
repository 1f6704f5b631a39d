/*
 * Clones the explosion template at the disc's pose, activates the copy, and destroys both it and
 * this object after LIVE_TIME seconds.
 */
using UnityEngine;

public class EnemyDisc_ShowDestroy : MonoBehaviour 
{
	public readonly static float LIVE_TIME = 2.0f;
	
	public void SetExplosiwe(GameObject explosiwe, Transform disc)
	{
		GameObject clone = Instantiate(explosiwe, disc.position, disc.rotation) as GameObject;
		clone.SetActive(true);
		
		Destroy(clone, LIVE_TIME);
		Destroy(gameObject, LIVE_TIME);
	}
}
