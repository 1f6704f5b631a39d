/*
 * A timed grip between the player object and a wall point: once connected, a spark travels from
 * the catch position toward the player over timeConnect seconds, and when it arrives the grip
 * breaks, the player is pushed off and the grip object destroys itself. Nothing counts until
 * offsetTime seconds after Start, so the timer holds at zero during that delay. Disconnect ends
 * the grip early without the push.
 */
using UnityEngine;
using System.Collections;

public class ShortGripWall : MonoBehaviour
{
	private bool isConnect;
	private float timer;
	public float timeConnect = 3;
	public float offsetTime = 3;
	private bool stop = true;
	private CatchPoint cPoint;
	private Vector3 catchPosition;
	private GameObject iSpark;
	public GameObject spark;
	public GameObject guy;
	public GameObject hitSparks;

	public IEnumerator Start ()
	{
		yield return new WaitForSeconds (offsetTime);
		stop = false;
	}

	public bool IsThisCatch (CatchPoint cp)
	{
		return cPoint == cp;
	}

	public void Update ()
	{
		if (stop)
			return;
		if (isConnect) {
			timer += Time.deltaTime;
			if (timer >= timeConnect) {
				isConnect = false;
				guy.SendMessage ("SparkHit");
				cPoint.ShowDestroyLine ();
				guy.SendMessage ("RemoveCathPoint", cPoint);
				// Impulse of magnitude 5 pointing from the catch position toward the player, so
				// the player is thrown away from the wall.
				guy.rigidbody.AddForce ((guy.transform.position - catchPosition).normalized * 5, ForceMode.Impulse);
				if (hitSparks != null) {
					GameObject hitClone = (GameObject)Instantiate (hitSparks, iSpark.transform.position, transform.rotation);
					hitClone.SetActive (true);
					Destroy (hitClone, 2f);
				}
				if (iSpark != null)
					Destroy (iSpark);
				Destroy (gameObject);
				return;
			} else {
				// The spark follows the elapsed fraction: with timeConnect 3 and timer 1.5 it sits
				// halfway between the catch point and the player's current position.
				iSpark.transform.position = Vector3.Lerp (catchPosition, guy.transform.position, timer / timeConnect);
			}
		}
	}

	public void Connect (Vector3 position, CatchPoint cp)
	{
		catchPosition = position;
		isConnect = true;
		timer = 0;
		cPoint = cp;
		iSpark = (GameObject)Instantiate (spark, position, Quaternion.identity);
		iSpark.SetActive (true);
	}

	public void Disconnect ()
	{
		isConnect = false;
		if (iSpark != null)
			Destroy (iSpark);
		Destroy (gameObject);
	}
}
