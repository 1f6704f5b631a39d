/*
 * Zooming follow camera bounded by a "Ground" and an "Up" child: the scroll wheel picks a zoom
 * step between them, and Update eases the camera's depth toward that step's offset. It also eases
 * x and y toward the player, clamped to a box that shrinks as the zoom nears Up. Start must run
 * first, since it fills the offset table and finds the camera and player; the gizmo code draws the
 * same geometry in the editor.
 */
using UnityEngine;

public class camera_perspective_view : MonoBehaviour
{
	public static readonly float SPEED_OZ = 2.8f;
	public static readonly float SPEED_OXY = 4f;
	public static readonly float MOUSE_SCROLL_PARAM = 0.2f;
	public bool pauseMove = false;
	/// <summary>
	/// Extra depth offset per zoom step, added to that step's evenly spaced position; it needs at
	/// least zoomSteps - 1 entries.
	/// </summary>
	public float[] pointSteps;
	private Vector3 cameraFirstPosition;
	private Vector3 groundScale;
	private Transform cameraMain;
	private Transform ground;
	private Transform up;
	private Transform guy;
	private Vector3[] posPoints;
	private Vector3 position;
	private float mouseScrollUp;
	private float mouseScrollDown;
	public int zoomSteps = 4;
	public int zoomCurrent = 2;
	/// <summary>
	/// nextZoomCurrent is the target step; smoothZoomCurrent eases toward it and sets the size of
	/// the clamp box.
	/// </summary>
	private float nextZoomCurrent = 2f;
	private float smoothZoomCurrent = 2f;
	/// <summary>
	/// Last known player position, used as the follow target once the player object is gone.
	/// </summary>
	private Vector3 backupGuyPosition = Vector3.zero;
	private Vector3 lastMoveScale = Vector3.zero;

	public void OnDrawGizmos ()
	{
		Transform ground = transform.FindChild ("Ground");
		Transform up = transform.FindChild ("Up");
		Vector3 posGround = ground.position;
		Vector3 groundScale = ground.lossyScale;
		Vector3 posUp = up.position;
		float step = Mathf.Abs (posGround.z - posUp.z) / zoomSteps;
		Gizmos.color = Color.white;
		Gizmos.DrawLine (posGround, posUp);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (posGround, 0.25f);
		Gizmos.DrawSphere (posUp, 0.25f);
		Transform camera = GameObject.FindWithTag ("MainCamera").transform;
		// Before Start has run cameraMain is null, so the camera's present position is used;
		// during play the recorded start position is used.
		Vector3 cameraPos = cameraMain == null ? camera.position : cameraFirstPosition;
		Gizmos.color = Color.white;
		Gizmos.DrawLine (cameraPos, posUp - posGround + cameraPos);
		Gizmos.color = Color.magenta;
		Gizmos.DrawSphere (cameraPos, 0.25f);
		Gizmos.DrawSphere (posUp - posGround + cameraPos, 0.25f);
		Vector3 preCameraPos = cameraPos;
		int cur = 0;
		for (float i = 1; i < zoomSteps; i++) {
			Vector3 pointStep = posGround + Vector3.back * (i * step) + new Vector3 (0, 0, pointSteps [cur]);
			Vector3 cameraStep = preCameraPos + Vector3.back * (i * step) + new Vector3 (0, 0, pointSteps [cur]);
			Gizmos.DrawSphere (pointStep, 1.55f);
			Gizmos.DrawSphere (cameraStep, 1.55f);
			cur++;
		}
		float ts = (float)zoomCurrent / zoomSteps;
		Color c = Color.yellow;
		c.a = 0.35f;
		Gizmos.color = c;
		// Cube at the current zoom step, sized from twice the ground scale and shrinking toward
		// nothing as the step nears Up.
		Gizmos.DrawCube (Vector3.Lerp (posGround, posUp, ts) + new Vector3 (0, 0, pointSteps [zoomCurrent - 1]), Vector3.Lerp (new Vector3 (2 * groundScale.x, 2 * groundScale.y, 0.15f), Vector3.zero, ts));
		Gizmos.color = Color.green;
		// These four lines outline the ground rectangle at plus and minus its scale; the next four
		// join its corners to Up.
		Gizmos.DrawLine (new Vector3 (-1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z), new Vector3 (1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z));
		Gizmos.DrawLine (new Vector3 (1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z), new Vector3 (1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z));
		Gizmos.DrawLine (new Vector3 (1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z), new Vector3 (-1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z));
		Gizmos.DrawLine (new Vector3 (-1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z), new Vector3 (-1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z));
		Gizmos.DrawLine (new Vector3 (-1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z), posUp);
		Gizmos.DrawLine (new Vector3 (1 * groundScale.x + posGround.x, 1 * groundScale.y + posGround.y, posGround.z), posUp);
		Gizmos.DrawLine (new Vector3 (1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z), posUp);
		Gizmos.DrawLine (new Vector3 (-1 * groundScale.x + posGround.x, -1 * groundScale.y + posGround.y, posGround.z), posUp);
	}

	public void Start ()
	{
		ground = transform.FindChild ("Ground");
		up = transform.FindChild ("Up");
		cameraMain = GameObject.FindWithTag ("MainCamera").transform;
		guy = GameObject.FindWithTag (Tags.guy).transform;
		cameraFirstPosition = cameraMain.position;
		groundScale = ground.lossyScale;
		smoothZoomCurrent = zoomCurrent;
		nextZoomCurrent = smoothZoomCurrent;
		Vector3 groundPos = ground.position;
		Vector3 upPos = up.position;
		// With zoomSteps 4 and a ground-to-up gap of 12 the step is 3, so posPoints holds depth
		// offsets -3, -6 and -9, each plus its pointSteps entry. The last slot stays zero and is
		// never read, because the zoom is clamped to at most zoomSteps - 1.
		float step = Mathf.Abs (groundPos.z - upPos.z) / zoomSteps;
		posPoints = new Vector3[zoomSteps];
		int cur = 0;
		for (float i = 1; i < zoomSteps; i++) {
			posPoints [cur] = Vector3.back * (i * step) + new Vector3 (0, 0, pointSteps [cur]);
			cur++;
		}
		mouseScrollUp = 0;
		mouseScrollDown = 0;
		lastMoveScale = cameraMain.position - cameraFirstPosition;
		lastMoveScale.z = 0;
		lastMoveScale *= 1 - (float)zoomCurrent / zoomSteps;
	}

	public void Update ()
	{
		if (!pauseMove) {
			// Scrolling down accumulates into mouseScrollUp and raises the step once past 0.2;
			// scrolling up does the reverse. Each change resets both sums, so several small wheel
			// ticks are needed per step.
			float ms = Input.GetAxis ("Mouse ScrollWheel");
			if (ms < 0) {
				mouseScrollUp += ms;
				if (mouseScrollUp < -MOUSE_SCROLL_PARAM) {
					mouseScrollUp = 0;
					mouseScrollDown = 0;
					nextZoomCurrent++;
				}
			} else if (ms > 0) {
				mouseScrollDown += ms;
				if (mouseScrollDown > MOUSE_SCROLL_PARAM) {
					mouseScrollUp = 0;
					mouseScrollDown = 0;
					nextZoomCurrent--;
				}
			}
			// The bounds 1 and zoomSteps - 1 keep nextZoomCurrent - 1 a filled index of posPoints.
			if (nextZoomCurrent < 1) {
				nextZoomCurrent = 1;
			}
			if (nextZoomCurrent > zoomSteps - 1) {
				nextZoomCurrent = zoomSteps - 1;
			}
			zoomCurrent = (int)nextZoomCurrent;
			this.PutCameraToCurrentPosition ();
		}
		// Recorded every frame, whether or not movement is paused.
		if (guy != null)
			backupGuyPosition = guy.position;
	}

	private void PutCameraToCurrentPosition ()
	{		
		// Each frame smoothZoomCurrent moves a Time.deltaTime * 2.8 share of the way to the
		// target; ts is its fraction of the full range, so at step 2 of 4 ts settles at 0.5.
		float ts = (smoothZoomCurrent = Mathf.Lerp (smoothZoomCurrent, nextZoomCurrent, Time.deltaTime * SPEED_OZ)) / zoomSteps;
		position = Vector3.Lerp (position, posPoints [(int)nextZoomCurrent - 1], Time.deltaTime * SPEED_OZ);
		// Only the depth of position is used; x and y come from following the player.
		position.x = position.y = 0f;
		Vector3 guyPos = guy != null ? guy.position : backupGuyPosition;
		guyPos.z = 0;
		Vector3 fPos = cameraFirstPosition;
		// fPos keeps only the starting depth, to which the eased depth offset is added.
		fPos.x = fPos.y = 0;
		Vector3 cameraPos = cameraMain.position;
		cameraPos.z = 0;
		// Half-size of the allowed pan area: ground scale 10 at ts 0.5 gives 5, so the camera's x
		// stays within 5 of its starting x.
		Vector3 groundScale = Vector3.Lerp (new Vector3 (this.groundScale.x, this.groundScale.y, 0), Vector3.zero, ts);
		Vector3 ms = cameraMain.position - cameraFirstPosition;
		ms.z = 0;
		ms *= 1 - ts;
		// Moves a Time.deltaTime * 4 share of the remaining distance to the player each frame,
		// before clamping.
		cameraPos = Vector3.Lerp (cameraPos, guyPos, Time.deltaTime * SPEED_OXY);
		cameraPos.x = Mathf.Clamp (cameraPos.x, -groundScale.x + cameraFirstPosition.x, groundScale.x + cameraFirstPosition.x);
		cameraPos.y = Mathf.Clamp (cameraPos.y, -groundScale.y + cameraFirstPosition.y, groundScale.y + cameraFirstPosition.y);
		cameraMain.position = fPos + cameraPos + position;
		lastMoveScale = ms;
	}
}
