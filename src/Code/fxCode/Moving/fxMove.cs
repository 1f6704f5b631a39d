/*
 * Moves the third child's rigidbody back and forth between the positions of the first two
 * children, after a start delay, pausing stopTime seconds at each end. timeToMove is a rate: one
 * pass takes 1/timeToMove seconds.
 */
using UnityEngine;

public class fxMove : MonoBehaviour
{
	public float timeToMove = 1f;
	public float offsetTime;
	public float stopTime;
	public bool isLinearMove;
	private Vector3 lastStop = Vector3.zero;
	private Vector3 startTr;
	private Vector3 stopTr;
	private float timer;
	private float currStopTime;
	private float r;

	public void OnDrawGizmos ()
	{
		Transform tr = transform;
		if (tr.GetChildCount () < 2)
			return;
		Transform startInp = tr.GetChild (0);
		Transform stopInp = tr.GetChild (1);
		Gizmos.color = Color.white;
		Gizmos.DrawSphere (startInp.position, 0.1f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (stopInp.position, 0.1f);
	}

	public void Start ()
	{
		timer = 0f;
	}

	public void FixedUpdate ()
	{
		if (offsetTime > 0) {
			offsetTime -= Time.deltaTime;
			return;
		}
		if (currStopTime > 0) {
			currStopTime -= Time.deltaTime;
			return;
		}
		timer += Time.deltaTime;
		startTr = transform.GetChild (0).localPosition;
		stopTr = transform.GetChild (1).localPosition;
		if (!isLinearMove) {
			// Eased curve (1 - cos(pi p)) / 2 for ping-pong phase p: p 0.25 gives about 0.15, p
			// 0.5 gives 0.5.
			r = 1f - Mathf.Sin (Mathf.PI * Mathf.PingPong (timer * timeToMove, 1f) + Mathf.PI / 2);
			r *= 0.5f;
		} else {
			r = Mathf.PingPong (timer * timeToMove, 1f);
		}
		Vector3 pos = transform.position;
		// The children's local positions are added as offsets to this object's world position.
		transform.GetChild (2).rigidbody.MovePosition (pos + Vector3.Lerp (startTr, stopTr, r));
		// lastStop blocks a second pause at the same end; the timer is frozen during a pause, so
		// motion resumes where it stopped.
		if ((startTr - transform.GetChild (2).localPosition).magnitude < 0.5f && (lastStop - startTr).magnitude >= 0.5f) {
			currStopTime = stopTime;
			lastStop = startTr;
		} else if ((stopTr - transform.GetChild (2).localPosition).magnitude < 0.5f && (lastStop - stopTr).magnitude >= 0.5f) {
			currStopTime = stopTime;
			lastStop = stopTr;
		}
	}
}
