/*
 * Spawns one ShortGripWall child per catch point, copying its own settings into it, and keeps a
 * list so Disconnect can find and end the grip for a given catch point.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShortGripWallRoot : MonoBehaviour
{
	public GameObject spark;
	public GameObject guy;
	public GameObject hitSparks;
	public float timeConnect = 3;
	public float offsetTime = 3;
	private LinkedList<ShortGripWall> grips = new LinkedList<ShortGripWall> ();

	public void Connect (Vector3 position, CatchPoint cp)
	{
		GameObject gripObject = new GameObject ("short grip wall");
		ShortGripWall sgw = (ShortGripWall)gripObject.AddComponent (typeof(ShortGripWall));
		gripObject.transform.parent = transform;
		sgw.spark = spark;
		sgw.guy = guy;
		sgw.timeConnect = timeConnect;
		sgw.offsetTime = offsetTime;
		sgw.Connect (position, cp);
		sgw.hitSparks = hitSparks;
		grips.AddFirst (sgw);
	}

	public void Disconnect (CatchPoint cp)
	{
		foreach (var sgw in grips) {
			if (sgw.IsThisCatch (cp)) {
				// Returning right after Remove keeps the foreach from continuing over a list that
				// has just changed.
				grips.Remove (sgw);
				sgw.Disconnect ();
				return;
			}
		}
	}
}
