/*
 * Draws a pause button that sets Time.timeScale to 0 and swaps itself for a resume button, which
 * sets it back to 1; while LockPause is in force the pause button is neither drawn nor clickable.
 */
using UnityEngine;

public class PauseGUI : GuiRoot {
	public Rect positionButton;
	public Texture2D imageButton;
	public Rect positionResume;
	public Texture2D imageResume;
	
	private bool m_isLocked = false;
	private bool m_isVisible = false;
	
	public bool IsVisible {
		get {
			return m_isVisible;
		}
	}
	
	public override Rect OccupiedArea {
		get {
			// Layout is for an 800-wide screen: at 1600 wide, Rect(740, 540, 50, 50) becomes
			// (1480, 1080, 100, 100).
			float scale = Screen.width / 800.0f;
			Rect result = positionButton;
			result.Set(result.x * scale, result.y * scale, result.width * scale, result.height * scale);
			return result;
		}
	}
	
	public void LockPause() {
		m_isLocked = true;
	}
	
	public void UnlockPause() {
		m_isLocked = false;
	}
	
	public void OnGUI() {
		float scale = Screen.width / 800.0f;
		GUI.depth = 13;
		GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1));
		
		if(m_isVisible) {
			if(GUI.Button(positionResume, imageResume)) {
				m_isVisible = false;
				Time.timeScale = 1;
			}
		}
		else if(!m_isLocked && GUI.Button(positionButton, imageButton)) {
			m_isVisible = true;
			Time.timeScale = 0;
		}
	}
}
