/*
 * Screen transition overlay that draws two rotated textures and plays a fade animation clip. On
 * start it fades in and keeps the pause menu locked for one second. FadeOut plays the out clip and
 * loads the level named in the guy config after 1.3 seconds. Update counts currentTime down and
 * disables the component when it runs out, which also stops OnGUI drawing.
 */
using UnityEngine;

public class FadeInOut : GuiRoot {
	public Texture2D img1;
	public Texture2D img2;
	
	public Rect rc1;
	public Rect rc2;
	
	public float time = 0.0f;
	public float rot1 = 0.0f;
	public float rot2 = 0.0f;
	
	public AnimationClip ain;
	public AnimationClip aout;
	
	public float soundsVolume = 1.0f;
	
	private float currentTime = 0.0f;
	public static readonly float WAIT_TIME = 1.0f;
	public static readonly float LOCK_PAUSE_TIME = 1.0f;
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.15f);
	}
		
	public void OnGUI() {
		// GUI rects are laid out for an 800-pixel-wide screen; at 1600 pixels scale is 2 and
		// everything doubles in size.
		float scale = Screen.width / 800.0f;
		GUI.depth = 10;
		GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1));
		
		Matrix4x4 mat = GUI.matrix;
		// The pivot is in screen pixels, so the rect centre, given in 800-wide units, is
		// multiplied by scale.
		GUIUtility.RotateAroundPivot(rot1, new Vector2((rc1.xMin + rc1.width * 0.5f) * scale, (rc1.yMin + rc1.height * 0.5f) * scale));
		GUI.DrawTexture(rc1, img1);
		
		// Restoring the saved matrix keeps rot1 from being added to rot2.
		GUI.matrix = mat;
		GUIUtility.RotateAroundPivot(rot2, new Vector2((rc2.xMin + rc2.width * 0.5f) * scale, (rc2.yMin + rc2.height * 0.5f) * scale));
		GUI.DrawTexture(rc2, img2);
	}
	
	public void Start() {
		FadeIn();
		
		GameObject pause = GameObject.FindWithTag(Tags.pause);
		if(pause != null) pause.SendMessage("LockPause");
		Invoke("FadeInUnlockPause", LOCK_PAUSE_TIME);
	}
	
	public void Update() {
		if (currentTime > 0.0f) currentTime -= Time.deltaTime;
		else enabled = false;
	}
	
	public void FadeOut() {
		enabled = true;
		// The fade-out lasts 1.5 seconds while the level load fires at 1.3, so the component is
		// still active when the load is requested.
		currentTime = WAIT_TIME * 1.5f;
		
		if (animation) {
			animation.clip = aout;
			animation.Play();
		}
		
		Invoke("LoadLevel", WAIT_TIME * 1.3f);
	}
	
	public void FadeIn() {
		enabled = true;
		currentTime = WAIT_TIME;
		
		if (animation) {
			animation.clip = ain;
			animation.Play();
		}
	}
	
	private void FadeInUnlockPause() {
		GameObject pause = GameObject.FindWithTag(Tags.pause);
		if(pause != null) pause.SendMessage("UnlockPause");
	}
	
	private void LoadLevel() {
		// Expects an object tagged guy_config that carries a GuyConfigGUI component.
		Application.LoadLevel(GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().nextLevelName);
	}
}
