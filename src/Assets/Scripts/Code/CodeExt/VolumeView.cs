/*
 * Shows val (0 to 1) as a bar: with 4 elements and val 0.5 the step is 0.25, so the first two are
 * active and the rest inactive.
 */
using UnityEngine;

public class VolumeView : MonoBehaviour
{
	public GameObject[] viewElements;

	public void SetViews (float val)
	{
		var step = 1f / viewElements.Length;
		var curStep = 0f;
		var cur = 0;
		while (cur < viewElements.Length && curStep < val) {
			viewElements [cur].SetActive (true);
			curStep += step;
			cur++;
		}
		for (; cur < viewElements.Length; cur++) {
			viewElements [cur].SetActive (false);
		}
	}
}
