/*
 * Shrinks the object to zero scale or grows it back to its first recorded scale, and flashes the
 * noray_far child for 0.4 s. Awake disables the component, HideBeam and ShowBeam enable it, and
 * Update eases the scale toward the target and disables itself again once within 0.01.
 */
using UnityEngine;
using System.Collections;

public class GuyBeam : MonoBehaviour {
	
	public void HideBeam() {
		if(m_backupScale == Vector3.zero) {
			m_backupScale = transform.localScale;
		}
		
		m_endScale = Vector3.zero;
		enabled = true;
	}
	
	public void ShowBeam () {
		m_endScale = m_backupScale;
		enabled = true;
	}
	
	public void ShowNoBeam() {
		if(m_norayFar.activeSelf) {
			return;
		}
		StartCoroutine(NoBeam());
	}
	
	public void Awake() {
		m_norayFar = transform.FindChild("noray_far").gameObject;
		enabled = false;
	}
	
	private IEnumerator NoBeam() {
		m_norayFar.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		m_norayFar.SetActive(false);
	}
	
	public void Update() {
		transform.localScale = Vector3.Lerp(transform.localScale, m_endScale, Time.deltaTime * 7f);
		
		if((transform.localScale - m_endScale).magnitude <= 0.01){ 
			enabled = false;
		}
	}
	
	// Backup scale
	private Vector3 m_backupScale = Vector3.zero;
	// A buffer for storing the change
	private Vector3 m_endScale;
	// View of no ray
	private GameObject m_norayFar;
}
