/*
 * Level exit trigger. When the guy enters, it records progress in PlayerPrefs for the next level
 * and the current one, stops the level timer and sends checkObjPlus to its own object.
 */
using UnityEngine;

public class Exiter : MonoBehaviour {
	private string nextLevelUnlock = string.Empty;
	
	public void Start() {
		GameObject g = GameObject.FindWithTag(Tags.guy_config);
		
		if(g != null) {
			nextLevelUnlock = g.GetComponent<GuyConfigGUI>().nextLevelName;
		}
	}
	
	public void OnTriggerEnter(Collider c) {
		if(c.tag != Tags.guy) return;
		// An empty name, as happens when no guy_config object exists, skips everything, including
		// stopping the timer.
		if(nextLevelUnlock.Length <= 0) return;
		
		string s = string.Format(ButtonLevelZone.PROF_KEY, nextLevelUnlock);
		int progress = PlayerPrefs.GetInt(s, 0);
		// Only a stored 0 is raised to 1, so a higher value already saved for the next level is
		// kept.
		if(progress == 0) PlayerPrefs.SetInt(s, 1);
		
		s = string.Format(ButtonLevelZone.PROF_KEY, Application.loadedLevelName);
		// A missing key reads as 1; the current level is raised to at least 2 and never lowered.
		progress = PlayerPrefs.GetInt(s, 1);
		if(progress < 2)
			PlayerPrefs.SetInt(s, 2);
		
		GameObject timer = GameObject.FindWithTag(Tags.time_stat);
		timer.SendMessage("StopCount");
		SendMessage("checkObjPlus", SendMessageOptions.DontRequireReceiver);
	}
}
