using UnityEngine;

public class ObjPlusFinisher : MonoBehaviour {
	// This zone's object number {1} was collected; {0} the zone's name
	public static readonly string PROP_NAME = "obj_plus:{0}-{1}";
	
	public string zoneName;
	public int objNumber;
	
	public void checkObjPlus() {
		// The obj plus is gone when the guy has picked it up
		if(GameObject.FindWithTag(Tags.obj_plus) == null) {
			PlayerPrefs.SetInt(string.Format(PROP_NAME, zoneName, objNumber), 1);
		}
	}
}
