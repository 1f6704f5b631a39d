/*
 * Holds per-level settings for the guy and applies them at Start: beam distance, up to two
 * starting beams, and a throw budget that eventThrowLine counts down. When the budget reaches
 * zero, throwing stops, the beam area hides and the game GUI shows its counter; AddLinesCount
 * reverses this. It also places the exit animation on level finish and keeps a per-level
 * PlayerPrefs flag set when the level time beats aClassLevel.
 */
using System;
using UnityEngine;


/// <summary>
/// Gui to configure guy, predicate, conditions and other
/// Btw, only to guy:) and game ^_^
/// </summary>
public class GuyConfigGUI : MonoBehaviour {
	/// <summary>
	/// Filled with the level's word and number from TimeStat.GetLevelNumber.
	/// </summary>
	public static readonly string PROF_A_CLASS = "a_class_level:{0}-{1}";
	
	// Configuration
	public int maxLinesCount = 10; // Max amount of lines to throw
	public Vector3 startBeamLeft = Vector3.up; // None if Vector parameters are all zero
	public Vector3 startBeamRight = Vector3.zero; // None if Vector parameters are all zero
	public string nextLevelName = string.Empty; // File name of next level (scene) to load next
	public float beamDistance = 10.5f;
	// Unity GameObjects
	
	public GameObject tutorial; // tutorial GameObject
	public GameObject guyExiter; // Guy last poses
	public GameGui gameGui; // Game gui
	public GuiRoot[] excludedGuiAreas;
	
	public string aClassLevel = "0:01:00";
	private Guy m_guy;
	
	public void OnDrawGizmos() {
		// Show keys point
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 0.15f);
		
		
		// Show beams
		ProtectBeam();
		// ProtectBeam runs here too, so the editor previews the flattened, unit-length directions
		// that Start will throw.
		GameObject guyGameObject = GameObject.FindWithTag(Tags.guy);
		if(guyGameObject == null) return;
		Vector3 p = guyGameObject.transform.position;
		Gizmos.color = Color.white;
		Gizmos.DrawRay(p, startBeamLeft);
		Gizmos.DrawRay(p, startBeamRight);
		// Beam sphere
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(p + startBeamLeft, 0.1f);
		Gizmos.DrawSphere(p + startBeamRight, 0.1f);
		
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(p, beamDistance);
	}
	
	/// <summary>
	/// Throwing comes back only when the count was at or below zero before the addition.
	/// </summary>
	public void AddLinesCount(int i) {
		if(maxLinesCount <= 0) {
			m_guy.ActiveThrowsLine();
			m_guy.transform.FindChild("fx_beam_area").SendMessage("ShowBeam");
			gameGui.HideCounter();
		}
		maxLinesCount += i;
	}
	
	
	public void Start () {
		
		m_guy = GameObject.FindWithTag(Tags.guy).GetComponent<Guy>();
		
		m_guy.eventCutLine += delegate {
			if(tutorial != null){
				Destroy(tutorial);
				tutorial = null;
			}
		};
		
		// Each throw made through the guy's input takes one from the budget; the starting beams
		// thrown below bypass this event and cost nothing.
		m_guy.eventThrowLine += delegate {
			if((--maxLinesCount) <= 0) {
				m_guy.StopThrowsLine();
				m_guy.transform.FindChild("fx_beam_area").SendMessage("HideBeam");
				gameGui.ShowCounter();
			}
		};
		
		// Create start objects
		m_guy.SendMessage("SetBeamDistance", beamDistance);
		// Starting directions are flattened to z = 0 and normalized; one that ends up zero is not
		// thrown.
		ProtectBeam();
		if(startBeamLeft != Vector3.zero) {
			m_guy.SendMessage("ThrowBean", startBeamLeft);
		}
		if(startBeamRight != Vector3.zero) {
			m_guy.SendMessage("ThrowBean", startBeamRight);
		}
		
		if(maxLinesCount <= 0) {
			m_guy.StopThrowsLine();
			m_guy.transform.FindChild("fx_beam_area").animation.Stop();
			m_guy.transform.FindChild("fx_beam_area").SendMessage("HideBeam");
		}
		
		m_guy.ExcludedAreas = excludedGuiAreas;
	}
	
	public void Update () {
	}
	
	public void GoNextLevel(Vector3 position) {
		if(guyExiter != null) {
			guyExiter.transform.position = position;
			guyExiter.gameObject.SetActive(true);
			guyExiter.GetComponent<GuyExiter>().enabled = true;
		}
	}
	
	public static void SaveAClassLevel(string levelName) {
		TimeStat.LevelNumber ln = TimeStat.GetLevelNumber(levelName);
		TimeStat timeStat = GameObject.FindWithTag(Tags.time_stat).GetComponent<TimeStat>();
		if(ln == null) return;
		
		string prefText = string.Format(PROF_A_CLASS, ln.word, ln.level);
		int isA = PlayerPrefs.GetInt(prefText, 0);
		
		string[] time = GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().aClassLevel.Split(new char[]{':'});
		// The three parts are read as minutes, seconds and hundredths: "1:30:50" gives 60 + 30 +
		// 0.5 = 90.5 s, and the default "0:01:00" gives 1 s.
		float aTime = float.Parse(time[0]) * 60 + float.Parse(time[1]) + float.Parse(time[2])/100;
		
		// The flag is only ever set here, never cleared.
		if(timeStat.CurrentTime <= aTime && isA == 0) {
			PlayerPrefs.SetInt(prefText, 1);
		}
	}
	
	public static bool LoadAClassLevel(string levelName) {
		if(levelName == null) return false;
		TimeStat.LevelNumber ln = TimeStat.GetLevelNumber(levelName);
		if(ln == null) return false;
		
		string prefText = string.Format(PROF_A_CLASS, ln.word, ln.level);
		
		return PlayerPrefs.GetInt(prefText, 0) == 1;
	}
	
	private void ProtectBeam() {
		startBeamLeft.z = 0;
		startBeamRight.z = 0;
		startBeamLeft = startBeamLeft.normalized;
		startBeamRight = startBeamRight.normalized;
	}
}
