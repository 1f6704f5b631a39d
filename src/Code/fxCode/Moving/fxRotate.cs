/*
 * Rotates this object's rigidbody in one of two modes: swinging back and forth between two
 * directions, or spinning steadily about its local z axis. Start derives the axis, swing angle and
 * base rotation that Update applies each frame, so a Rigidbody must be present.
 */
using System;
using UnityEngine;

public class fxRotate : MonoBehaviour
{
	public bool opposite;
	public bool moveBetweenVectors = true;
	public Vector3 startRotation = Vector3.zero;
	public Vector3 stopRotation = new Vector3 (1f, 1f, 0f);
	public float timeToMove = 1f;
	public bool linearMove = true;
	private Vector3 rotationDirection = Vector3.forward;
	private float angleBetween;
	private float time;
	private float currentTime;
	private Quaternion rotateStart;
	private Rigidbody rme;

	public void OnDrawGizmos ()
	{
		this.startRotation.Normalize ();
		this.stopRotation.Normalize ();
		Vector3 pos = transform.position;
		Gizmos.color = Color.white;
		Gizmos.DrawLine (pos, this.startRotation + pos);
		Gizmos.DrawSphere (this.startRotation + pos, 0.05f);
		Gizmos.color = Color.red;
		Gizmos.DrawLine (pos, this.stopRotation + pos);
		Gizmos.DrawSphere (this.stopRotation + pos, 0.05f);
	}

	public void Start ()
	{
		this.startRotation.Normalize ();
		this.stopRotation.Normalize ();
		if (this.moveBetweenVectors) {
			// The cross product gives the axis, and opposite reverses it, making the swing take
			// the long way round: start up and stop right give 90 degrees, or 270 with opposite.
			this.rotationDirection = Vector3.Cross (this.startRotation, this.stopRotation).normalized * (this.opposite ? -1f : 1f);
			Vector3 rvec = this.startRotation;
			this.angleBetween = 0f;
			// Finds the swing angle by turning a copy of startRotation one degree at a time until
			// it lies within a degree of stopRotation, up to 360.
			while (this.angleBetween < 360f) {
				float itAngle = Mathf.Abs (Vector3.Angle (rvec, this.stopRotation));
				if (itAngle < 1f) {
					this.angleBetween += itAngle;
					break;
				} else {
					Quaternion q = Quaternion.AngleAxis (1f, this.rotationDirection);
					rvec = q * rvec;
					this.angleBetween += 1f;
				}
			}
			// At angle 0 the object's up axis points along startRotation.
			this.rotateStart = Quaternion.FromToRotation (Vector3.up, this.startRotation);
		} else {
			this.rotationDirection = Vector3.forward * (this.opposite ? -1f : 1f);
			this.rotateStart = transform.rotation;
		}
		this.timeToMove = Mathf.Abs (this.timeToMove);
		this.currentTime = 0f;
		this.rme = base.rigidbody;
	}

	public void Update ()
	{
		if (this.moveBetweenVectors) {
			this.currentTime += Time.deltaTime;
			float r = 0f;
			if (this.linearMove) {
				// One leg takes timeToMove / 2 seconds, so a full back-and-forth takes timeToMove.
				r = Mathf.PingPong (this.currentTime / (this.timeToMove * 0.5f), 1f);
			} else {
				r = 1f - Mathf.Sin (Mathf.PI * Mathf.PingPong (this.currentTime / (this.timeToMove * 0.5f), 1f) + Mathf.PI / 2);
				r *= 0.5f;
			}
			float curAngle = Mathf.Lerp (0f, this.angleBetween, r);
			this.rme.MoveRotation (Quaternion.AngleAxis (curAngle, this.rotationDirection) * this.rotateStart);
			return;
		}
		// In spin mode timeToMove is degrees per second: 90 makes a quarter turn each second,
		// wrapped at 360.
		this.currentTime += Time.deltaTime * this.timeToMove;
		this.currentTime %= 360f;
		this.rme.MoveRotation (this.rotateStart * Quaternion.Euler (this.rotationDirection * this.currentTime));
	}
}
