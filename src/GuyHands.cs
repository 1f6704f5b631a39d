/*
 * Aims a hand by turning its local left axis straight at the attached beam while there is one, and
 * otherwise eases from the last beam-facing rotation toward tboll over about half a second. It
 * also flashes its noray_out sparks for 0.85 s on request, and IsStillSparks lets Guy avoid
 * restarting them.
 */
using UnityEngine;
using System.Collections;

public class GuyHands : MonoBehaviour {
	public static readonly float WAIT_FOR_SPARKS = 0.85f;
	
	public Vector3 GetPosition {
		get {
			return fillPlane.position;
		}
	}
	
	public enum HandSide {
		left = 0,
		right = 1
	}
	
	public HandSide side;
	
	private Transform tme;
	private Transform fillPlane;
	
	// Steps of interpolation
	private float stepToBoll;
	private Quaternion lastDir;
	
	public Transform tboll; // линия не привязаная
	public Transform beam; // связаная линия
	
	// Sparks object
	private GameObject m_sparks;
	
	// Is be sparks?
	public bool IsStillSparks {
		get{
			return m_sparks.activeSelf;
		}
	}
	
	/// <summary>
	/// Show sparks
	/// Runtime only!
	/// </summary>
	public void ShowSparks() {
		StartCoroutine(Sparks());
	}
	
	public void Start() {
		tme = transform;
		fillPlane = transform.FindChild("fill_plane");
		
		stepToBoll = 0;
		lastDir = tme.rotation;
		
		m_sparks = transform.FindChild("noray_out").gameObject;
	}

	public void FixedUpdate () {
		// Если задано направление луча
		if(beam != null) {
			Vector3 dir = (beam.position - tme.position);
			tme.rotation = Quaternion.FromToRotation(Vector3.left, dir);
			lastDir = tme.rotation;
			// Resetting the step makes a later loss of the beam start its ease from this rotation.
			stepToBoll = 0f;
		}
		// Если не задано
		else {
			Vector3 dir = (tboll.position - tme.position);
			tme.rotation = Quaternion.Lerp(lastDir, Quaternion.FromToRotation(Vector3.left, dir), stepToBoll);
			if(stepToBoll < 1) {
				// Grows by 2 per second; Quaternion.Lerp clamps any value past 1.
				stepToBoll += Time.deltaTime * 2f;
			}
		}
	}
	
	private IEnumerator Sparks() {
		m_sparks.SetActive(true);
		
		yield return new WaitForSeconds(WAIT_FOR_SPARKS);
		
		m_sparks.SetActive(false);
	}
}
