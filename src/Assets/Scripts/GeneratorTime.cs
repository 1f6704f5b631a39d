/*
 * Timed generator: a trigger turns it on and plays the on view's animation. After
 * TIME_TO_SWICH_OFF seconds it turns off again, ignoring further triggers in the meantime.
 */
using UnityEngine;
using System.Collections;

public class GeneratorTime : Generator {
	public float TIME_TO_SWICH_OFF = 5.0f;
	private bool m_lock = false;
	
	private IEnumerator StateSwichTime() {
		m_lock = true;
		SetState(ActiveState.turnOn);
		if(m_viewOn.animation) m_viewOn.animation.Play();
		yield return new WaitForSeconds(TIME_TO_SWICH_OFF);
		m_lock = false;
		SetState(ActiveState.turnOff);
	}
	
	/// <summary>
	/// Declared with new, so this version replaces TurnOn only for callers holding a GeneratorTime
	/// reference.
	/// </summary>
	public new void TurnOn(CatchPoint c) {
		if(m_lock) return;
		
		m_cp = c;
		StartCoroutine(StateSwichTime());
	}
}
