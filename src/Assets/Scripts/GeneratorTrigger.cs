/*
 * Pressure plate: while a guy, friendly enemy or moving physics object is inside its trigger, it
 * applies the actives list the same way a generator does. With isSwitcher set, it reverts them
 * once the zone has been empty for about 0.2 seconds. Physics callbacks fill insideObjects, and
 * LateUpdate reads and clears it every frame, so the list holds only objects seen since the
 * previous frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneratorTrigger : MonoBehaviour {
	public bool isSwitcher;
	
	public Generator.ActiveObject[] actives;
	
	private GameObject showOn;
	private GameObject showOff;
	
	private bool somethingInside;
	private float insideTimerCount;
	/// <summary>
	/// Each object is stored once per frame; the Find check skips duplicates.
	/// </summary>
	private LinkedList<GameObject> insideObjects = new LinkedList<GameObject>();
	
	public void Start() {
		showOn  = transform.FindChild("on").gameObject;
		showOff = transform.FindChild("off").gameObject;
		
		somethingInside = false;
		insideTimerCount = 0;
		insideObjects.Clear();
	}
	
	public void LateUpdate() {
		int insideCount = insideObjects.Count;
		
		// Switches on in the first frame in which something is seen while off.
		if(!somethingInside && insideCount > 0) {
			swichOn();
		} else if(somethingInside && insideCount <= 0 && isSwitcher) {
			// Frames without a physics step see an empty list, so the 0.2 second grace period,
			// refreshed in OnTriggerStay, keeps the plate from flickering off.
			if((insideTimerCount -= Time.deltaTime) <= 0) {
				swichOff();
			}
		}
		
		insideObjects.Clear();
	}
	
	public void OnTriggerStay(Collider c) {
		if(c.tag == Tags.guy || c.tag == Tags.enemy_friendly || c.tag == Tags.moving_physic_obj) {
			if(insideObjects.Find(c.gameObject) == null)
				insideObjects.AddFirst(c.gameObject);
		}
		
		// Any stay callback made while the list is non-empty resets the grace period to 0.2
		// seconds.
		if(insideObjects.Count > 0) insideTimerCount = 0.2f;
	}
	
	private void swichOn() {
		showOn.SetActive(true);
		showOff.SetActive(false);

		somethingInside = true;
		
		foreach(Generator.ActiveObject a in actives) {
			switch(a.aciton) {
				case Generator.ActionType.script:
					// As in Generator, isOFF is the value applied on switch-on and its opposite is
					// applied on switch-off.
					a.thing.GetComponent<MonoBehaviour>().enabled = a.isOFF;
				break;
				
				case Generator.ActionType.gameObject:
					a.thing.SetActive(a.isOFF);
				break;
				
				case Generator.ActionType.animation:
					if(a.isOFF) a.thing.animation.Play();
					else        a.thing.animation.Stop();
				break;
				
				case Generator.ActionType.audio:
					if(a.isOFF) a.thing.audio.Play();
					else        a.thing.audio.Stop();
				break;
			}
		}
	}
	
	private void swichOff() {
		showOn.SetActive(false);
		showOff.SetActive(true);
		
		somethingInside = false;
		
		foreach(Generator.ActiveObject a in actives) {
			switch(a.aciton) {
				case Generator.ActionType.script:
					a.thing.GetComponent<MonoBehaviour>().enabled = !a.isOFF;
				break;
				
				case Generator.ActionType.gameObject:
					a.thing.SetActive(!a.isOFF);
				break;
				
				case Generator.ActionType.animation:
					if(!a.isOFF) a.thing.animation.Play();
					else         a.thing.animation.Stop();
				break;
				
				case Generator.ActionType.audio:
					if(!a.isOFF) a.thing.audio.Play();
					else         a.thing.audio.Stop();
				break;
			}
		}
	}
}
