using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from what the engine keeps between scenes reset, plays the example's scenes
/// through the example's host, and ends with no error written by the stand-in.
/// </summary>
public abstract class Play : IDisposable {
	/// <summary>
	/// Engine state such as prefs, gravity and time scale outlives a test, and tests run one at a
	/// time. Each test resets that state first, so a test that flips gravity cannot leak it into
	/// the next.
	/// </summary>
	protected Play() {
		PlayerPrefs.DeleteAll();
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Time.timeScale = 1;
		Player.Errors.Clear();
		Scenes.Register();
	}
	
	public void Dispose() {
		// Errors are copied and cleared before the assertion, so a failing test does not pass its
		// errors on to the next one.
		List<string> errors = new List<string>(Player.Errors);
		Player.Errors.Clear();
		Assert.Empty(errors);
	}
	
	protected static void Load(string level = "level1_1") {
		Host.Load(level);
	}
	
	protected static T Find<T>() where T : Component {
		// Throws when no such component exists; when there are several, the first one found is
		// used.
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T))[0];
	}
	
	protected static GameObject Named(string name) {
		// Returns null when no active object has the name, which the tests use to check that
		// something was removed.
		return Player.SceneObjects.Find(g => g.name == name && g.activeInHierarchy);
	}
	
	protected static int Count(string name) {
		return Player.SceneObjects.FindAll(g => g.name == name && g.activeInHierarchy).Count;
	}
	
	protected static GameObject GuyObject {
		get { return GameObject.FindWithTag(Tags.guy); }
	}
	
	protected static int Beams {
		get { return GuyObject.GetComponent<Guy>().GetCatchPoints().Count; }
	}
	
	protected static int Energy {
		get { return GuyObject.GetComponent<GuyHits>().energy; }
		set { GuyObject.GetComponent<GuyHits>().energy = value; }
	}
	
	// Both start beams break when the guy is set far below them
	protected static void FreeHands() {
		Host.Put(0, -7);
		Player.Frame();
	}
	
	// The guy held at the point for a second, as in the editor, while the camera comes after him
	protected static void Hold(float x, float y) {
		for(int i = 0; i < 50; i++) {
			Host.Put(x, y);
			Player.Frame();
		}
	}
	
	protected static bool Drew(string start) {
		return Player.Drawn.Exists(d => d.StartsWith(start));
	}
	
	protected static object Field(object o, string name) {
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}
}
