/*
 * Marks level1_1 as unlocked on start by setting its progress key to 1 when it is unset or 0,
 * leaving higher values alone.
 */
using UnityEngine;

public class FirstLevelUnlock : MonoBehaviour {
	public void Start() {
		int progress = PlayerPrefs.GetInt(string.Format(ButtonLevelZone.PROF_KEY, "level1_1"), 0);
		if(progress == 0) PlayerPrefs.SetInt(string.Format(ButtonLevelZone.PROF_KEY, "level1_1"), 1);
	}
	
	public void Update() {
		
	}
}
