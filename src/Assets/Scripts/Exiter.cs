using UnityEngine;

public class Exiter : MonoBehaviour {
	private string nexLevelUnlock = string.Empty;
	
	public void Start() {
		GameObject g = GameObject.FindWithTag(Tags.guy_config);
		
		if(g != null) {
			nexLevelUnlock = g.GetComponent<GuyConfigGUI>().nextLevelName;
		}
	}
	
	public void OnTriggerEnter(Collider c) {
		if(c.tag != Tags.guy) return;
		if(nexLevelUnlock.Length <= 0) return;
		
		string s = string.Format(ButtonLevelZone.PROF_KEY, nexLevelUnlock);
		int sensor = PlayerPrefs.GetInt(s, 0);
		if(sensor == 0) PlayerPrefs.SetInt(s, 1);
		
		s = string.Format(ButtonLevelZone.PROF_KEY, Application.loadedLevelName);
		sensor = PlayerPrefs.GetInt(s, 1);
		if(sensor < 2)
			PlayerPrefs.SetInt(s, 2);
		
		GameObject timer = GameObject.FindWithTag(Tags.time_stat);
		timer.SendMessage("StopCount");
		SendMessage("checkObjPlus", SendMessageOptions.DontRequireReceiver);
	}
}
