/*
 * Base class for GUI components. OccupiedArea reports the screen rect a GUI covers and is empty
 * unless a subclass overrides it.
 */
using UnityEngine;

public class GuiRoot : MonoBehaviour {
	public virtual Rect OccupiedArea {
		get {
			return new Rect(0, 0, 0, 0);
		}
	}
}
