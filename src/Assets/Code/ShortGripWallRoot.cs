using UnityEngine;
using System.Collections.Generic;

public class ShortGripWallRoot : MonoBehaviour
{
	public GameObject spark;
	public GameObject guy;
	public GameObject hitSparks;
	public float timeConnect = 3;
	public float offsetTime = 3;
	private LinkedList<ShortGripWall> sorts = new LinkedList<ShortGripWall> ();

	public void Connect (Vector3 position, CatchPoint cp)
	{
		GameObject createSpark = new GameObject ("short grip wall");
		ShortGripWall sgw = (ShortGripWall)createSpark.AddComponent (typeof(ShortGripWall));
		createSpark.transform.parent = transform;
		sgw.spark = spark;
		sgw.guy = guy;
		sgw.timeConnect = timeConnect;
		sgw.offsetTime = offsetTime;
		sgw.Connect (position, cp);
		sgw.hitSparks = hitSparks;
		sorts.AddFirst (sgw);
	}

	public void Disconnect (CatchPoint cp)
	{
		foreach (var sgw in sorts) {
			if (sgw.IsThisCatch (cp)) {
				sorts.Remove (sgw);
				sgw.Disconnect ();
				return;
			}
		}
	}
}
