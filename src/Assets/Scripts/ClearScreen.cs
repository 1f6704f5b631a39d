/*
 * Shows the level-complete screen. The component starts disabled, and Show enables it, plays its
 * animation and loads whether the level earned the A-class mark. Enabling it also disables the
 * pause GUI. OnGUI draws textures and labels laid out for an 800-pixel reference width, each with
 * its own alpha field. It shows the current run time next to the stored level time, and offers
 * three buttons that fade out toward the next level, a replay or the menu.
 */
using UnityEngine;

public class ClearScreen : GuiRoot {
	
	public Texture2D igBg, ig1, ig2, igAOn, igAOff, ig3, igButton, igButtonR, igButtonM;
	
	public Rect rBg, rI1, rI2, rI3, rA, rButton, rButtonR, rButtonM;
	
	
	
	public float dBg, d1, d2, dA, d3, dButton, dButtonR, dButtonM;
	
	public Rect  rTxt1, rTxt2;
	public float dTxt1, dTxt2;
	private Color cT1 = new Color(0.01f, 0.65f, 0.60f, 1f);
	private Color cT2 = new Color(0.01f, 0.44f,  0.4f, 1f);
	
	public GUISkin skin;
	
	
	#region A CLASS
	//Text A class
	public  Rect  aClassTxtPos;
	public  float dClassTxt;
	private GuyConfigGUI conGUI;
	private bool isAClassLevel;
	#endregion
	
	
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 0.15f);
	}
	
	public void Awake()
	{
		enabled = false;
	}
	
	public void Start() 
	{
	}
	
	public void OnEnable()
	{
		GameObject.FindWithTag(Tags.pause).GetComponent<PauseGUI>().enabled = false;
	}
	
	public void Update () 
	{
	}
	
	public void OnGUI()
	{
		// Compute a scaling value based on the current screen width relative to some
		// reference width. Here, our reference width is 800 pixels.
		float scale = Screen.width / 800.0f;
		
		Color guiC = GUI.color;
		GUI.skin = skin;
		GUI.depth = 21;
		// Every rect is in 800-wide units and scaled uniformly. For example, a 1600-pixel screen
		// doubles each rect in both directions.
		GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1));
		
		// Each element's alpha is set from its own field just before it is drawn; the other color
		// channels keep their value.
		guiC.a = dBg; GUI.color = guiC;
		GUI.DrawTexture(rBg, igBg);
		guiC.a = d1; GUI.color = guiC;
		GUI.DrawTexture(rI1, ig1);
		guiC.a = d2; GUI.color = guiC;
		GUI.DrawTexture(rI2, ig2);
		
		TimeStat.LevelNumber ln = TimeStat.GetLevelNumber(Application.loadedLevelName);
		// The time labels appear only when the scene name maps to a level number.
		if(ln != null)
		{
			string u = string.Format(TimeStat.USER_PREF_LEVEL_TIME, ln.word, ln.level);
			
			
			// Time stored for this level's key, 0 when absent.
			float lvlT    = PlayerPrefs.GetFloat(u, 0.0f);
			float curentT = PlayerPrefs.GetFloat(TimeStat.PREF_CURENT_TIME);
			
			// For example, 83.456 s gives t = 8345, m = 1, s = 23 and ms = 45, shown as
			// "01:23:45".
			int t = (int)(curentT*100);   //hundredths or millisec
			int m = t / 6000;           //minutes 
			int s = (t % 6000) / 100;   //seconds 
			int ms = t % 100;           //millisec 
			
			cT1.a = dTxt1;
			GUI.color = cT1;
			GUI.Label( rTxt1, 
						string.Format("{0:00}:{1:00}:{2:00}", m, s, ms) 
						);
			
			
			t = (int)(lvlT*100);   //hundredths or millisec
			m = t / 6000;          //minutes 
			s = (t % 6000) / 100;  //seconds 
			ms = t % 100;          //millisec 
			
			cT2.a = dTxt2;
			GUI.color = cT2;
			GUI.Label( rTxt2, 
						string.Format("{0:00}:{1:00}:{2:00}", m, s, ms) 
						);
		}

		guiC.a = d3;
		GUI.color = guiC;
		GUI.DrawTexture(rI3, ig3);
		
		// Found once by tag and then reused; it supplies the A-class label text.
		if(conGUI == null)
		{
			conGUI = GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>();
		}
		
		guiC.a = dA;
		GUI.color = guiC;
		GUI.DrawTexture(rA, isAClassLevel ? igAOn : igAOff);
		
		
		guiC.a = dClassTxt;
		GUI.color = guiC;
		GUI.Label(aClassTxtPos, conGUI.aClassLevel);
		
		
		
		guiC.a = dButton;
		GUI.color = guiC;
		// This button fades out without touching nextLevelName, so whatever next level is already
		// set is kept. The other two buttons set the current scene or "menu" first.
		if(GUI.Button(rButton, igButton))
		{
			GameObject.FindWithTag(Tags.fade).SendMessage("FadeOut");
		}
		
		guiC.a = dButtonR;
		GUI.color = guiC;
		if(GUI.Button(rButtonR, igButtonR))
		{
			GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().nextLevelName = Application.loadedLevelName;
			GameObject.FindWithTag(Tags.fade).SendMessage("FadeOut");
		}
		
		guiC.a = dButtonM;
		GUI.color = guiC;
		if(GUI.Button(rButtonM, igButtonM))
		{
			GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().nextLevelName = "menu";
			GameObject.FindWithTag(Tags.fade).SendMessage("FadeOut");
			MoveObject2StartPos.Build();
		}
	}
	
	public void Show()
	{
		enabled = true;
		animation.Play();
		isAClassLevel = GuyConfigGUI.LoadAClassLevel(Application.loadedLevelName);
	}
}
