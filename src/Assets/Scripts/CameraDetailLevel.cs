/*
 * Turns the MonoBehaviours on this object whose type name appears in componentNames on or off,
 * following a stored detail preference. When the preference has never been set it reads as 1,
 * which means on.
 */
using UnityEngine;
using System;

public class CameraDetailLevel : MonoBehaviour {
	
	public static readonly string PREFERENCE_HIGHT_LOW_DETAILS = "preference_hight_low_details";
	
	public string[] componentNames;
	
	
	public static bool PrefHightLowDetails
	{
		get
		{
			int ibool = PlayerPrefs.GetInt(PREFERENCE_HIGHT_LOW_DETAILS, 1); 
			return ibool == 1;
		}
		
		set
		{
			PlayerPrefs.SetInt(PREFERENCE_HIGHT_LOW_DETAILS, (value ? 1 : 0));
		}
	}
	
	
	public void Start () 
	{
		
		
		Component[] components = GetComponents<Component>();
		bool enabled = PrefHightLowDetails;
		
		for(int i = 0, count = components.Length; i < count; ++i)
		{
			// Keeps the text between the parentheses of the component's string. For example, "Main
			// Camera (Bloom)" becomes "Bloom", which is then compared with each entry.
			string str = components[i].ToString().Split('(')[1];
			str = str.Split(')')[0];
			
			for(int j = 0, jCount = componentNames.Length; j < jCount; ++j)
			if(str == componentNames[j])
			{
				((MonoBehaviour)components[i]).enabled = enabled;
			}
		}
	}
	
	public void Update () 
	{
		
	}
}
