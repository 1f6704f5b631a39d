using UnityEngine;

public class ButtonSimple : MonoBehaviour {
	// Length of the ray a menu button casts from the camera
	public static readonly float RAY_DISTANCE = 1000.0f;
}
