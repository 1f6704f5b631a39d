/*
 * Shakes the main camera briefly after a delayed request. Shake schedules StartShake after
 * OFFSET_TIME_SHAKE seconds. StartShake enables the component for maxTimeActive seconds and sets
 * pauseMove on cpv if one is assigned. LateUpdate then adds sine-wave offsets to the camera
 * position until the timer runs out.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	public camera_perspective_view cpv;
	
	public readonly static float OFFSET_TIME_SHAKE = 0.25f;
	
	private float timeActive;
	public float maxTimeActive = 0.3f;
	
	private Transform mainCamera;
	
	private float xDegres;
	private float yDegres;
	
	
	public void Awake()
	{
		enabled = false;
		timeActive = 0;
		mainCamera = GameObject.FindWithTag("MainCamera").transform;
	}
	
	public void Start () 
	{
		
	}
	
	public void LateUpdate()
	{
		// Returns early while time is stopped, so the timer does not count down.
		if(Time.timeScale == 0.0f)return;
		
		timeActive -= Time.deltaTime;
		if(timeActive <= 0)
		{
			enabled = false;
		}
		
		xDegres += 2500.0f*Time.deltaTime;
		yDegres += 4000.0f*Time.deltaTime;
		
		Vector3 pos = mainCamera.position;
		// The two sines advance at different rates, so the 0.15-unit offset traces an uneven
		// pattern on top of the camera's position.
		pos += new Vector3(Mathf.Sin(Mathf.Deg2Rad*xDegres), 
						   Mathf.Sin(Mathf.Deg2Rad*yDegres))*0.15f;
		mainCamera.position = pos;
	}
	
	
	
	
	public void Shake()
	{
		Invoke("StartShake", OFFSET_TIME_SHAKE);
	}
	
	private void StartShake()
	{
		enabled = true;
		timeActive = maxTimeActive;
		if(cpv != null)
		{
			cpv.pauseMove = true;
		}
	}
}
