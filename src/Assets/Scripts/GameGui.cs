/*
 * In-game HUD. It draws a full-screen background, a counter image showing guyConfig.maxLinesCount,
 * a fading counter overlay, and one energy icon per point of the guy's energy. ShowCounter and
 * HideCounter start a one-second colour fade that Update advances. Start must find the guy-tagged
 * object with its GuyHits component before OnGUI reads its energy.
 */
using UnityEngine;

public class GameGui : GuiRoot {
	public GUISkin skin;
	
	public Texture bgImage;
	public Texture licznik;
	public Texture energyPoint;
	
	public Rect licznikRect;
	public Rect energyPointRect;
	public Rect beamsRect;
	
	public float energyPointDirection;
	public float beamsDirection;
	
	public Rect energy;
	
	private GuyHits hguy;
	private float counterTime;
	
	public Texture counterHide;
	public Rect counterHideRect;
	private Color counterColorActive = new Color(1, 1, 1, 1);
	private Color counterColorHide   = new Color(1, 1, 1, 0);
	private Color counterColorBegin  = new Color(1, 1, 1, 0);
	private Color counterColorEnd    = new Color(1, 1, 1, 0);
	/// <summary>
	/// The overlay colour starts fully transparent, so it stays invisible until ShowCounter is
	/// called.
	/// </summary>
	private Color counterColorCurent = new Color(1, 1, 1, 0);
	
	public GuyConfigGUI guyConfig;
	
	public void OnGUI() {
		float scale = Screen.width / 800.0f;
		
		GUI.skin = skin;
		GUI.depth = 20;
		
		// The background is drawn before the scale matrix is set, so it fills the real screen
		// size.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgImage);

		
		GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1));
		GUI.DrawTexture(licznikRect, licznik);
		
		Matrix4x4 mat = GUI.matrix;
		// Rotation pivots are in screen pixels, hence the scale factor on the rect centre.
		GUIUtility.RotateAroundPivot(beamsDirection, new Vector2((beamsRect.xMin + beamsRect.width * 0.5f) * scale, (beamsRect.yMin + beamsRect.height * 0.5f) * scale));
		// Two-digit format: 7 is shown as 07.
		GUI.Label(beamsRect, string.Format("{0:00}", guyConfig.maxLinesCount));

		GUI.matrix = mat;
		
		GUI.color = counterColorCurent;
		GUI.DrawTexture(counterHideRect, counterHide);
		GUI.depth = 15;
		GUI.color = Color.white;
		
		mat = GUI.matrix;
		GUIUtility.RotateAroundPivot(energyPointDirection, new Vector2((energyPointRect.xMin + energyPointRect.width * 0.5f) * scale, (energyPointRect.yMin + energyPointRect.height * 0.5f) * scale));
		
		GUI.BeginGroup(energyPointRect);
		Rect r = energy;
		// Each icon is shifted by width minus 6 before it is drawn, so icons overlap by 6 units.
		// With energy.x at 0 and a width of 20, icons land at 14, 28 and 42, relative to the
		// group.
		for (int i = 0, ico = hguy.energy; i < ico; i++) {
			r.x += r.width - 6;
			GUI.DrawTexture(r, energyPoint);
		}
		GUI.EndGroup();
		
		GUI.matrix = mat;
	}
	
	public void Start() {
		hguy = GameObject.FindWithTag(Tags.guy).GetComponent<GuyHits>();
	}
	
	public void Update() {
		// Once counterTime passes 1 the fade is finished and the colour holds its end value.
		if (counterTime > 1) return;
		counterTime += Time.deltaTime;
		
		// Elapsed seconds are used directly as the blend factor, so a fade lasts one second.
		counterColorCurent = Color.Lerp(counterColorBegin, counterColorEnd, counterTime);
	}
	
	public void ShowCounter() {
		counterTime = 0;
		counterColorBegin = counterColorHide;
		counterColorEnd   = counterColorActive;
	}
	
	public void HideCounter() {
		counterTime = 0;
		counterColorBegin = counterColorActive;
		counterColorEnd   = counterColorHide;
	}
}
