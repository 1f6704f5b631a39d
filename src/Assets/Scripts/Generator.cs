/*
 * Switch that, when TurnOn is called with a catch point, changes state after a 0.15 second delay
 * and then applies each entry in actives: enabling a script, activating an object, or playing or
 * stopping its animation or audio. Its "on" and "off" children show the current state. On each
 * change it has the catch point show its destroy line and asks the guy to remove it. With switcher
 * set, each call toggles the state; otherwise TurnOn only ever requests on.
 */
using UnityEngine;
using System.Collections;

public class Generator : MonoBehaviour {
	[System.Serializable]
	public class ActiveObject {
		public ActiveObject (GameObject t, ActionType a) {
			thing  = t;
			aciton = a;
		}
		
		public GameObject thing;
		public ActionType aciton;
		/// <summary>
		/// The value applied when the generator turns on; turning off applies the opposite. The
		/// default of true means turning on enables or plays the target.
		/// </summary>
		public bool isOFF = true;
	}
	
	public ActiveObject[] actives;
	public bool switcher;
	
	protected GameObject m_viewOn  = null;
	protected GameObject m_viewOff = null;
	protected GameObject m_guy = null;
	protected CatchPoint m_cp  = null;
	
	/// <summary>
	/// Reflects the applied state and is updated only after the delay; switcher mode reads it to
	/// decide which way to toggle.
	/// </summary>
	protected bool m_currSwitch = false;
	
	public enum ActiveState {
		turnOn,
		turnOff,
	}
	
	/// <summary>
	/// The target state, set at once when a change is requested.
	/// </summary>
	protected ActiveState m_state = ActiveState.turnOff;
	
	public enum ActionType {
		script,
		gameObject,
		animation,
		audio
	}
	
	public void TurnOn(CatchPoint c) {
		m_cp = c;
		
		if(switcher) {
			if(m_currSwitch) {
				SetState(ActiveState.turnOff);
			} else {
				SetState(ActiveState.turnOn);
			}
		} else {
			SetState(ActiveState.turnOn);
		}
	}
	
	protected IEnumerator StateTurnOn() {
		yield return new WaitForSeconds(0.15f);
		MakeOn();
	}
	
	protected IEnumerator StateTurnOff() {
		yield return new WaitForSeconds(0.15f);
		MakeOff();
	}
	
	protected void SetState(ActiveState newState) {
		// Repeated requests for the current target state are ignored, so no second coroutine
		// starts.
		if(newState == m_state) return;
		
		switch(newState) {
			case ActiveState.turnOn:
				m_state = newState;
				StartCoroutine(StateTurnOn());
			break;
			
			case ActiveState.turnOff:
				m_state = newState;
				StartCoroutine(StateTurnOff());
			break;
		}
	}
	
	public void Start() {
		// Requires children named "on" and "off".
		m_viewOn  = transform.FindChild("on").gameObject;
		m_viewOff = transform.FindChild("off").gameObject;
		m_guy = GameObject.FindWithTag(Tags.guy);
	}
	
	private void MakeOn() {
		m_viewOn.SetActive(true);
		m_viewOff.SetActive(false);
		m_currSwitch = true;
		
		DestroyCatchPoint();
		
		foreach(ActiveObject a in actives) {
			switch(a.aciton) {
				case ActionType.script:
					// Only the first MonoBehaviour found on the object is toggled.
					a.thing.GetComponent<MonoBehaviour>().enabled = a.isOFF;
				break;
				
				case ActionType.gameObject:
					a.thing.SetActive(a.isOFF);
				break;
				
				case ActionType.animation:
					if(a.isOFF) a.thing.animation.Play();
					else        a.thing.animation.Stop();
				break;
				
				case ActionType.audio:
					if(a.isOFF) a.thing.audio.Play();
					else        a.thing.audio.Stop();
				break;
			}
		}
	}
	
	private void MakeOff() {
		m_viewOn.SetActive(false);
		m_viewOff.SetActive(true);
		m_currSwitch = false;
		
		DestroyCatchPoint();
		
		foreach(ActiveObject a in actives) {
			switch(a.aciton) {
				case ActionType.script:
					a.thing.GetComponent<MonoBehaviour>().enabled = !a.isOFF;
				break;
				
				case ActionType.gameObject:
					a.thing.SetActive(!a.isOFF);
				break;
				
				case ActionType.animation:
					if(!a.isOFF) a.thing.animation.Play();
					else         a.thing.animation.Stop();
				break;
				
				case ActionType.audio:
					if(!a.isOFF) a.thing.audio.Play();
					else         a.thing.audio.Stop();
				break;
			}
		}
	}
	
	private void DestroyCatchPoint() {
		// Runs once per catch point, because m_cp is cleared afterwards; it does nothing if no
		// guy-tagged object was found.
		if((m_cp != null) && (m_guy != null)) {
			m_cp.ShowDestroyLine();
			m_guy.SendMessage("RemoveCathPoint", m_cp);
			m_cp = null;
		}
	}
}
