using UnityEngine;

public class MoveObject2StartPos : MonoBehaviour {
	private static bool s_build = false;
	
	public Vector3 startPosition;
	
	// Asks every MoveObject2StartPos of the next scene to start to go to its start position
	public static void Build()
	{
		s_build = true;
	}
	
	public void Start()
	{
		if(s_build)
		{
			transform.position = startPosition;
		}
	}
	
	public void Update()
	{
		// The request is used up once the scene has started
		s_build = false;
	}
}
