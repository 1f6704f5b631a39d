using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part, as Unity's player does it: it loads a scene, feeds the input frame by frame
/// and shows what the game draws. Reads one command a line; see README.md.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		// With no argument the first level is loaded.
		Host.Load(args.Length > 0 ? args[0] : "level1_1");
		// Prints the state once before any command, so the first output shows the loaded scene.
		Print(new List<string>());
		string line;
		while((line = Console.ReadLine()) != null) {
			// Words are split on spaces with empty entries dropped, so a blank or all-space line
			// has no words and is skipped.
			string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0) continue;
			try {
				Print(Run(w));
			} catch(Exception e) when(e is IndexOutOfRangeException || e is FormatException || e is OverflowException) {
				Print(new List<string> { "bad command: " + line });
			}
		}
	}
	
	static float F(string s) {
		// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
	
	static List<string> Run(string[] w) {
		List<string> lines = new List<string>();
		switch(w[0]) {
			case "load": Host.Load(w[1]); break;
			case "wait": Player.Play(F(w[1])); break;
			case "click": Host.Click(F(w[1]), F(w[2])); break;
			case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
			case "tap": Host.Tap(F(w[1]), F(w[2])); break;
			case "scroll": Host.Scroll(F(w[1])); break;
			case "put": Host.Put(F(w[1]), F(w[2])); break;
			case "pref":
				// Only a value containing a dot is stored as a float. "2" is stored as an int, and
				// "1e3" goes to int.Parse and is reported as a bad command.
				if(w[2].Contains(".")) PlayerPrefs.SetFloat(w[1], F(w[2]));
				else PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
				break;
			case "objects": lines.AddRange(Host.Objects()); break;
			case "prefs":
				foreach(KeyValuePair<string, object> p in PlayerPrefs.All) lines.Add(p.Key + " = " + p.Value);
				break;
			case "gizmos": lines.AddRange(Player.DrawGizmos()); break;
			default: lines.Add("unknown command: " + w[0]); break;
		}
		return lines;
	}
	
	static void Print(List<string> lines) {
		Console.WriteLine(Host.Status());
		foreach(string d in Player.Drawn) Console.WriteLine("  gui " + d);
		foreach(string l in lines) Console.WriteLine("  " + l);
		// Errors are cleared once printed, so each one is shown after only one command.
		foreach(string e in Player.Errors) Console.WriteLine("  error " + e);
		Player.Errors.Clear();
	}
}

/// <summary>
/// What the player does for the host: input on world and GUI points, and what it reads back.
/// </summary>
public static class Host {
	public static void Load(string level) {
		Application.LoadLevel(level);
		Player.Frame();
	}
	
	static Vector3 Screen(float x, float y) {
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		// Only x and y are used as the mouse position; the z from WorldToScreenPoint is a depth.
		p.z = 0;
		return p;
	}
	
	// The left button held 0.1 s on the world point, then released
	public static void Click(float x, float y) {
		Vector3 p = Screen(x, y);
		Player.SetMouse(p, true);
		Player.Play(0.1f);
		Player.SetMouse(p, false);
		Player.Frame();
	}
	
	public static void Drag(float x1, float y1, float x2, float y2) {
		Vector3 a = Screen(x1, y1), b = Screen(x2, y2);
		// Eleven held positions from a to b, one frame each: i = 5 is the midpoint. The button is
		// then released at b.
		for(int i = 0; i <= 10; i++) {
			Player.SetMouse(Vector3.Lerp(a, b, i / 10f), true);
			Player.Frame();
		}
		Player.SetMouse(b, false);
		Player.Frame();
	}
	
	// Pressed and released on a GUI point, in pixels from the top-left
	public static void Tap(float x, float y) {
		// GUI points count y from the top, and screen points count it from the bottom. With a
		// height of 600, y = 565 becomes 35.
		Vector3 p = new Vector3(x, UnityEngine.Screen.height - y, 0);
		Player.SetMouse(p, true);
		Player.Frame();
		Player.SetMouse(p, false);
		Player.Frame();
	}
	
	public static void Scroll(float delta) {
		Player.Scroll(delta);
		Player.Frame();
	}
	
	// The guy set at the point at rest, as one drags an object in the editor during play
	public static void Put(float x, float y) {
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		if(guy == null) return;
		// No frame is run here, so the next command's frames see the new position. Without a guy
		// this does nothing.
		guy.transform.position = new Vector3(x, y, 0);
		guy.rigidbody.velocity = Vector3.zero;
	}
	
	public static string Status() {
		StringBuilder s = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "t={0:0.00} level={1}", Time.time, Application.loadedLevelName));
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		if(guy == null) return s.Append(" guy=none").ToString();
		Vector3 p = guy.transform.position, v = guy.rigidbody.velocity;
		GameObject config = GameObject.FindWithTag(Tags.guy_config);
		s.AppendFormat(CultureInfo.InvariantCulture, " guy=({0:0.00}, {1:0.00}) v=({2:0.00}, {3:0.00}) energy={4}", p.x, p.y, v.x, v.y, guy.GetComponent<GuyHits>().energy);
		// lines reads 0 when no object carries the config tag.
		s.AppendFormat(" lines={0} beams={1}", config == null ? 0 : config.GetComponent<GuyConfigGUI>().maxLinesCount, guy.GetComponent<Guy>().GetCatchPoints().Count);
		return s.ToString();
	}
	
	public static List<string> Objects() {
		List<string> lines = new List<string>();
		foreach(GameObject g in Player.SceneObjects) {
			if(!g.activeInHierarchy) continue;
			List<string> types = new List<string>();
			foreach(Component c in g.GetComponents<Component>()) {
				// Every object has a Transform, so it is left out of the list.
				if(!(c is Transform)) types.Add(c.GetType().Name);
			}
			string line = string.Format("{0} [{1}] {2} {3}", g.name, g.tag, g.transform.position, string.Join(", ", types));
			LineRenderer r = g.GetComponent<LineRenderer>();
			// Only the first two points of a line are printed.
			if(r != null) line += string.Format(" line {0} -> {1} {2}", r.GetPosition(0), r.GetPosition(1), r.startColor);
			lines.Add(line);
		}
		return lines;
	}
}
