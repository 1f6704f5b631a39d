using UnityEngine;

public class ButtonLevelZone : MonoBehaviour {
	// Level progress: 0 locked, 1 open, 2 done; {0} the level's name
	public static readonly string PROF_KEY = "button_level_zone:{0}";
}
