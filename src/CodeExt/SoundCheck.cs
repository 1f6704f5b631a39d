/*
 * Sound settings kept in PlayerPrefs and read and written through static properties; Awake applies
 * them once to an AudioSource on the same object.
 */
using UnityEngine;

public class SoundCheck : MonoBehaviour
{
	public static readonly string PROF_SOUND_CHECK = "prof_sound_check";
	public static readonly string PROF_SOUND_VOLUME = "prof_sound_volume";

	public void Awake ()
	{
		AudioSource audio = GetComponent<AudioSource> ();
		if (audio != null) {
			if (!Enabled)
				audio.volume = 0;
			else
				audio.volume = Volume;
		}
	}

	public static void SoundOn ()
	{
		Enabled = true;
	}

	public static void SoundOff ()
	{
		Enabled = false;
	}

	public static void SoundFlip ()
	{
		Enabled = !Enabled;
	}

	public static bool Enabled {
		get {
			// Stored inverted: 0 means on, so sound is on when nothing is saved.
			return PlayerPrefs.GetInt (PROF_SOUND_CHECK, 0) == 0;
		}
		set {
			PlayerPrefs.SetInt (PROF_SOUND_CHECK, value ? 0 : 1);
		}
	}

	public static float Volume {
		get {
			return PlayerPrefs.GetFloat (PROF_SOUND_VOLUME, 0.7f);
		}
		set {
			PlayerPrefs.SetFloat (PROF_SOUND_VOLUME, Mathf.Clamp (value, 0f, 1f));
		}			
	}

	public static float AddVolume (float val)
	{
		// Clamped on write: 0.7 + 0.5 stores and returns 1.
		Volume += val;
		return Volume;
	}
}
