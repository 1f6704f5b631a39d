/*
 * On-screen button that toggles the main camera's field of view between fieldViewIn and
 * fieldViewOut. A press starts a coroutine that eases the field of view toward the target and
 * swaps the button image when it arrives. Presses are ignored while a coroutine runs or while the
 * pause menu is visible. The button starts in the zoomIn state with the in image.
 */
using UnityEngine;
using System.Collections;

public class GuiJumpButton : GuiRoot {
	public GUISkin skin;
	public Rect positionButton;
	public Texture2D imageButtonIn;
	public Texture2D imageButtonOut;
	private Texture2D m_currImageButton;
	
	private static readonly float FIELD_VIEW_SMOLL_MAGNITUDE = 0.05f;
	private static readonly float TIME_TO_SLEEP = 0.01f;
	private static readonly float MAGNITUDE_MULTIPLY = 4;
	
	public float fieldViewIn = 5.0f;
	public float fieldViewOut = 6.8f;
	private Camera m_camera;
	
	enum States {
		zoomIn,
		zoomOut
	}
	
	private States m_state = States.zoomIn;
	private bool m_isCoroutine = false;
	
	private PauseGUI m_pauseGui;

	/// <summary>
	/// The button rect in screen pixels, scaled from the 800-wide layout; (10,10,50,50) becomes
	/// (20,20,100,100) on a 1600-wide screen.
	/// </summary>
	public override Rect OccupiedArea {
		get {
			float scale = Screen.width / 800.0f;
			Rect result = positionButton;
			result.Set(result.x * scale, result.y * scale, result.width * scale, result.height * scale);
			return result;
		}
	}

	private IEnumerator StZoomIn() {
		m_isCoroutine = true;
		m_state = States.zoomIn;
		float fvCurrent = m_camera.fieldOfView;
		float fvStop = fieldViewIn;
		
		do {
			// Each step covers deltaTime times 4 of the remaining gap. At 60 fps that is about 6.7
			// percent, so going from 5.0 to 6.8 the first step adds about 0.12.
			fvCurrent = Mathf.Lerp(fvCurrent, fvStop, Time.deltaTime * MAGNITUDE_MULTIPLY);
			m_camera.fieldOfView = fvCurrent;
			// The 0.01 second wait means roughly one step per frame.
			yield return new WaitForSeconds(TIME_TO_SLEEP);
		} while(Mathf.Abs(fvCurrent - fvStop) > FIELD_VIEW_SMOLL_MAGNITUDE);
		
		m_currImageButton = imageButtonIn;
		m_isCoroutine = false;
	}
	
	private IEnumerator StZoomOut() {
		m_isCoroutine = true;
		m_state = States.zoomOut;
		float fvCurrent = m_camera.fieldOfView;
		float fvStop = fieldViewOut;
		
		do {
			fvCurrent = Mathf.Lerp(fvCurrent, fvStop, Time.deltaTime * MAGNITUDE_MULTIPLY);
			m_camera.fieldOfView = fvCurrent;
			yield return new WaitForSeconds(TIME_TO_SLEEP);
		} while(Mathf.Abs(fvCurrent - fvStop) > FIELD_VIEW_SMOLL_MAGNITUDE);
		
		m_currImageButton = imageButtonOut;
		m_isCoroutine = false;
	}
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.magenta;
		Gizmos.DrawSphere(transform.position, 0.15f);
	}
	
	public void Start() {
		m_currImageButton = imageButtonIn;
		m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		m_pauseGui = GameObject.FindWithTag(Tags.pause).GetComponent<PauseGUI>();
	}
	
	public void OnGUI() {
		float scale = Screen.width / 800.0f;
		GUI.skin = skin;
		GUI.depth = 14;
		GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1));
		
		// Returns after the matrix is set, so while the game is paused the button is not drawn at
		// all.
		if(m_pauseGui.IsVisible) return;
		
		// RepeatButton reports true in every frame it is held, so m_isCoroutine prevents repeated
		// starts.
		if(GUI.RepeatButton(positionButton, m_currImageButton) && !m_isCoroutine) {
			// The zoomIn state means the camera is currently zoomed in, so a press zooms out, and
			// the other way round.
			switch(m_state) {
				case States.zoomIn:
					StartCoroutine(StZoomOut());
				break;
				
				case States.zoomOut:
					StartCoroutine(StZoomIn());
				break;
			}
		}
	}
}
