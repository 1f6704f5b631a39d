/*
 * Every repeatTime seconds, starting after one repeatTime, spawns an active copy of cloneObj at
 * this transform and destroys that copy liveTime seconds later.
 */
using UnityEngine;

public class ClonerObjects : MonoBehaviour 
{
	
	
	public GameObject cloneObj;
	
	
	public float repeatTime = 3;
	public float liveTime = 1;
	
	public void Start()
	{
		InvokeRepeating("clone", repeatTime, repeatTime);
	}
	
	public void clone()
	{
		GameObject clone = Instantiate(cloneObj, transform.position, transform.rotation) as GameObject;
		clone.SetActive(true);
		Destroy(clone, liveTime);
	}
}
