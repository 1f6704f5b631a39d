/*
 * Shrinks a broken beam: each Update moves both line ends from beginPosition and endPosition
 * toward their midpoint, arriving just as the destruction Start scheduled for LIVE_TIME removes
 * the object.
 */
using UnityEngine;

public class LineBroken : MonoBehaviour
{
	public static readonly float LIVE_TIME = 1.0f;
	
	public Vector3 beginPosition;
	public Vector3 endPosition;
	
	private LineRenderer m_line;
	private float m_time;
	
	public void Start()
	{
		m_line = GetComponent<LineRenderer>();
		m_time = 0;
		Destroy(gameObject, LIVE_TIME);
	}
	
	public void Update()
	{
		m_time += Time.deltaTime;
		
		// Both ends draw in toward the middle of the broken beam
		Vector3 middle = Vector3.Lerp(beginPosition, endPosition, 0.5f);
		float t = m_time / LIVE_TIME;
		m_line.SetPosition(0, Vector3.Lerp(beginPosition, middle, t));
		m_line.SetPosition(1, Vector3.Lerp(endPosition, middle, t));
	}
}
