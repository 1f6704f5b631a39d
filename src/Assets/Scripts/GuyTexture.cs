using UnityEngine;

public class GuyTexture : MonoBehaviour {
	// Number of the guy's chosen texture
	public static readonly string PREF_GUY_USED_TEXTURE = "guy_used_texture";
}
