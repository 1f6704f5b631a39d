/*
 * Runs a texture-choice button whose three child objects, "lock", "selected" and "unlocked", show
 * its state. Start unlocks the button only when the stored per-object values for its zone add up
 * to at least zoneObjCount. Otherwise the button stays locked and the component disables itself.
 * While enabled, a click whose raycast hits this collider stores texNumber as the chosen texture.
 * The button shows as selected whenever the stored choice equals texNumber.
 */
using UnityEngine;

public class ButtonTextureChange : MonoBehaviour {
	
	
	GameObject m_gLock;
	GameObject m_gSelected;
	GameObject m_gUnlock;
	
	public int   texNumber;
	public string zoneName;
	public int   zoneObjCount;
	
	public bool alwaysOn;
	
	public void Start () 
	{
		m_gLock     = transform.FindChild("lock"    ).gameObject;
		m_gSelected = transform.FindChild("selected").gameObject;
		m_gUnlock   = transform.FindChild("unlocked").gameObject;
		
		buttonLock();
		
		// Sums the PlayerPrefs ints keyed by zoneName and index. For example, zoneObjCount 3 with
		// stored values 1, 1, 0 gives 2, so the button stays locked. A zoneObjCount of 0 gives 0 <
		// 0, which is false, so the button unlocks.
		int counter = 0;
		for(int i = 0; i < zoneObjCount; i++)
		{
			counter += PlayerPrefs.GetInt(string.Format(ObjPlusFinisher.PROP_NAME, zoneName, i), 0);
		}
		
		if(counter < zoneObjCount)
		{
			buttonLock();
			enabled = false;
			return;
		}
		
		
		buttonUnlock();
	}
	
	public void Update () 
	{
		if(!enabled)return;
		
		// Read before the click is handled, so a new choice only shows as selected on the next
		// frame.
		int myTex = PlayerPrefs.GetInt(GuyTexture.PREF_GUY_USED_TEXTURE, 0);
		
		if(Input.GetMouseButtonDown(0))
		{
			Camera mCamera  = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			Ray boxRay      = mCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(boxRay.origin, boxRay.direction, out hit, ButtonSimple.RAY_DISTANCE) && hit.collider == collider)
			{
				if(audio)
				{
					audio.volume = SoundCheck.Volume;
					audio.Play();
				}
				PlayerPrefs.SetInt(GuyTexture.PREF_GUY_USED_TEXTURE, texNumber);
			}
		}
		
		
		if(myTex == texNumber)
		{
			buttonSelect();
		}
		else
		{
			buttonUnlock();
		}
	}
	
	
	
	
	
	
	
	
	
	
	private void buttonLock()
	{
		m_gLock.SetActive(true);
		m_gSelected.SetActive(false);
		m_gUnlock.SetActive(false);
	}
	
	/// <summary>
	/// The selected state keeps the unlocked child visible as well.
	/// </summary>
	private void buttonSelect()
	{
		m_gLock.SetActive(false);
		m_gSelected.SetActive(true);
		m_gUnlock.SetActive(true);
	}
	
	private void buttonUnlock()
	{
		m_gLock.SetActive(false);
		m_gSelected.SetActive(false);
		m_gUnlock.SetActive(true);
	}
	
}
