using UnityEngine;

public class GuyParts : MonoBehaviour {
	public static readonly float FORCE_PARTS = 5.0f;
	
	public Vector3 positionOfExplodeParts;
	public GameObject explodeParts;
	
	// Start, not Awake: the fields are set after the component is added
	public void Start() {
		GameObject parts = Instantiate(explodeParts, transform.position, transform.rotation) as GameObject;
		parts.SetActive(true);
		parts.transform.parent = transform;
		
		foreach(Transform t in parts.transform) {
			if(t.rigidbody != null) {
				t.rigidbody.AddForce((t.position - positionOfExplodeParts).normalized * FORCE_PARTS, ForceMode.Impulse);
			}
		}
	}
}
