/*
 * Level timer drawn on screen: after an initial delay it accumulates elapsed time until StopCount
 * freezes it and writes the run's time and the best time to PlayerPrefs. The world and level
 * numbers that key the best time are parsed from the scene name.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class TimeStat : GuiRoot
{
	public class LevelNumber
	{
		public int word;
		public int level;

		public LevelNumber (int w, int l)
		{
			word = w;
			level = l;
		}
	}

	public static readonly string USER_PREF_LEVEL_TIME = "time_stat_level_time:{0}-{1}";
	public static readonly string PREF_CURENT_TIME = "curent_time_level";

	public static LevelNumber GetLevelNumber (string levelName)
	{
		// Expects a name like "level2_5": splitting on "level" gives "" and "2_5", and splitting
		// that on '_' gives world 2 and level 5; a non-numeric part yields null.
		string[] levelNumber = Regex.Split (levelName, "level");
		string[] numbers = levelNumber [1].Split ('_');
		int w = 0, l = 0;
		if (int.TryParse (numbers [0], out w) && int.TryParse (numbers [1], out l)) {
			return new LevelNumber (w, l);
		}
		return null;
	}

	public GUISkin skin;
	public Texture2D img;
	public Rect allPos;
	public Rect imgPos;
	public Rect txtPos;
	public float offsetStartTime = 2;
	private float time;
	private bool stopCount;

	public void OnGUI ()
	{
		// Layout is authored for an 800-pixel-wide screen and scaled uniformly to the real width.
		float q = Screen.width / 800f;
		GUI.skin = skin;
		GUI.depth = 14;
		GUI.matrix = Matrix4x4.Scale (new Vector3 (q, q, 1));
		// Time in hundredths of a second: 75.43 s gives t 7543, shown as "01:15:43", where the
		// last field is hundredths.
		int t = (int)(time * 100);
		int m = t / 6000;
		int s = (t % 6000) / 100;
		int ms = t % 100;
		string timeStr = string.Format ("{0:00}:{1:00}:{2:00}", m, s, ms); 
		GUI.BeginGroup (allPos);
		GUI.DrawTexture (imgPos, img);
		GUI.Label (txtPos, timeStr);
		GUI.EndGroup ();
	}

	public void OnDrawGizmos ()
	{		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere (transform.position, 0.15f);
	}
	
	// Use this for initialization
	public void Start ()
	{
		time = 0;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (stopCount)
			return;
		if (offsetStartTime > 0) {
			offsetStartTime -= Time.deltaTime;
			return;
		}
		time += Time.deltaTime;
	}

	public float CurrentTime {
		get {
			return time;
		}
	}

	public void StopCount ()
	{
		stopCount = true;
		SaveTime ();
		GuyConfigGUI.SaveAClassLevel (Application.loadedLevelName);
	}

	private void SaveTime ()
	{
		LevelNumber ln = GetLevelNumber (Application.loadedLevelName);
		if (ln == null)
			return;
		string bestTimeKey = string.Format (USER_PREF_LEVEL_TIME, ln.word, ln.level);
		// The run's time is stored on every call, the best only when beaten; with no record the
		// default 100000 makes the first finish the best.
		float bestTime = PlayerPrefs.GetFloat (bestTimeKey, 100000f);
		PlayerPrefs.SetFloat (PREF_CURENT_TIME, time);
		if (time < bestTime) {
			PlayerPrefs.SetFloat (bestTimeKey, time);
		}
	}
}
