/*
 * Plays the guy's exit: each physics step it is pushed toward the finish_level object by its
 * offset, shrunk by 3% and turned 5 degrees, and it is destroyed once its x scale drops below
 * 0.05, about 99 steps from scale 1. Sparks spawn roughly every 0.06 s and last 1 s; the clear
 * screen shows after 0.5 s.
 */
using UnityEngine;

public class GuyExiter : MonoBehaviour {
	
	public GameObject sparks;
	private Vector3 finishLevelPos;
	private Rigidbody rme;
	private Transform tme;
	private float time;
	// Use this for initialization
	private void Start () {
		Invoke("ShowFadeOut", 0.5f);
		finishLevelPos = GameObject.FindWithTag(Tags.finish_level).transform.position;
		rme = rigidbody;
		tme = transform;
		
		time = 0;
	}
	
	private void FixedUpdate () {
		rme.AddForce(finishLevelPos - tme.position, ForceMode.VelocityChange);
		tme.localScale = tme.localScale * .97f;
		tme.Rotate(Vector3.back * 5);
		
		if(tme.localScale.x < 0.05f){
			enabled = false;
			Destroy(gameObject);
			return;
		}
		
		time += Time.deltaTime;
		if(time > 0.06f) {
			time = 0;
			GameObject o = Instantiate(sparks, tme.position, Quaternion.identity) as GameObject;
			o.SetActive(true);
			Destroy(o, 1);
		}
		
	}
	
	private void ShowFadeOut() {
		GameObject.FindWithTag(Tags.clear).SendMessage("Show");
	}
}
