/*
 * Runs the level's rules through the Play harness, with one scene per test: load it through Host,
 * place the guy with Put or Hold, throw or cut beams with Click or Drag, and advance time with
 * Frame or Play. Each check then reads beam count, energy, active scene objects, drawn textures or
 * PlayerPrefs. Tests share engine statics, so they run one at a time, and each starts from the
 * base constructor's reset.
 */
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Play {
	[Fact]
	public void ThrowRefusesThirdBeamFarWallsRefusedTagsAndEmptyCounter() {
		Load();
		Hold(0, 0);
		// The two start beams are still attached here, so the throw is refused and the count stays
		// at 2.
		Host.Click(-6, -6);
		Assert.Equal(2, Beams);
		
		FreeHands();
		Hold(0, -7);
		Host.Click(0, 5);
		Assert.Equal(0, Beams);
		// The noray_far marker under fx_beam_area shows that the throw was refused for distance.
		Assert.True(GuyObject.transform.FindChild("fx_beam_area").FindChild("noray_far").gameObject.activeSelf);
		
		Hold(6, 1);
		Host.Click(6, 4);
		Assert.Equal(0, Beams);
		
		GuyConfigGUI config = Find<GuyConfigGUI>();
		// Lowering the cap to 1 makes the second click below fail, and the hand_2 noray_out marker
		// shows that failure.
		config.maxLinesCount = 1;
		Hold(0, 3);
		Host.Click(0, 7.5f);
		Assert.Equal(1, Beams);
		Host.Click(3, 7.5f);
		Assert.Equal(1, Beams);
		Assert.True(GuyObject.transform.FindChild("hand_2").FindChild("noray_out").gameObject.activeSelf);
		Player.Play(1.1f);
		Assert.True(Drew("texture counter_hide (10, 10, 100, 40) a=1.00"));
		
		// Raising the cap by one lets the same throw from (0, 3) attach as a second beam.
		config.AddLinesCount(1);
		Hold(0, 3);
		Host.Click(3, 7.5f);
		Assert.Equal(2, Beams);
	}
	
	[Fact]
	public void ShortDragCutsNothingAndBeamsLeftShorten() {
		Load();
		// A one-unit drag from x=-2.7 to -1.7 cuts nothing, while the three-unit drag from -4 to
		// -1 cuts one beam.
		Host.Drag(-2.7f, 4, -1.7f, 4);
		Assert.Equal(2, Beams);
		Host.Drag(-4, 4, -1, 4);
		Assert.Equal(1, Beams);
		CatchPoint right = GuyObject.GetComponent<Guy>().GetCatchPoints().First.Value;
		float length = (GuyObject.transform.position - right.transform.position).magnitude;
		// The kept beam's m_distance is 0.95 of the current guy-to-point length, checked to 3
		// decimals: a length of 5 gives 4.75.
		Assert.Equal(length * 0.95f, (float)Field(right, "m_distance"), 3);
	}
	
	[Fact]
	public void BeamBreaksOnSawInTheWayAndHoldsABoxByJoint() {
		Load();
		FreeHands();
		Hold(4, 1);
		Host.Click(4, 7.5f);
		Assert.Equal(1, Beams);
		Host.Put(8, 1);
		// Walking to x=8 puts the saw between hand and point, which breaks the beam within 0.2 s.
		Player.Play(0.2f);
		Assert.Equal(0, Beams);
		
		Hold(0, -7);
		Host.Click(4, -7);
		GameObject box = Named("box");
		CatchPoint cp = GuyObject.GetComponent<Guy>().GetCatchPoints().First.Value;
		// A beam on a box is held by a FixedJoint to the box's rigidbody; within 0.5 s it drags
		// the box left of x=3 and keeps it within 0.75 of the catch point.
		Assert.True(cp.GetComponent<FixedJoint>().connectedBody == box.rigidbody);
		Assert.True(box.transform.FindChild("fx").gameObject.activeSelf);
		Player.Play(0.5f);
		Assert.True(box.transform.position.x < 3);
		Assert.True((cp.transform.position - box.transform.position).magnitude < 0.75f);
	}
	
	[Fact]
	public void BeamCrossingGeneratorDocksOnItAndTurnsItOn() {
		Load();
		FreeHands();
		Hold(-14.5f, 1);
		Host.Click(-14.5f, 7.5f);
		// Moving to x=-10 sweeps the beam across the generator, which reparents the catch point to
		// itself at y≈4.4, then releases it and opens the door.
		Host.Put(-10, 1);
		Player.Play(0.14f);
		CatchPoint cp = GuyObject.GetComponent<Guy>().GetCatchPoints().First.Value;
		Assert.True(cp.transform.parent == Named("generator").transform);
		Assert.Equal(4.4f, cp.transform.position.y, 1);
		Player.Play(0.2f);
		Assert.Equal(0, Beams);
		Assert.NotNull(Named("door"));
	}
	
	[Fact]
	public void TeleportCutsTheBeamOnABox() {
		Load();
		Hold(0, -7);
		Host.Click(4, -7);
		Assert.Equal(1, Beams);
		// Moving the box onto the teleport for one frame cuts its beam and removes the box.
		Named("box").transform.position = new Vector3(8, -6.5f, 0);
		Player.Frame();
		Assert.Equal(0, Beams);
		Assert.Null(Named("box"));
	}
	
	[Fact]
	public void JumpNeedsASurfaceAndPushesBoxesBack() {
		Load();
		Hold(0, -3);
		Host.Click(0, -3);
		// Clicking at (0,-3) with no surface leaves energy at 4 and spawns no jump view; the real
		// jump below costs one, 4 to 3.
		Assert.Equal(4, Energy);
		Assert.Equal(0, Count("jump view (Clone)"));
		
		Hold(3, -7);
		Host.Click(3, -7);
		Assert.Equal(3, Energy);
		Assert.True(Named("box").rigidbody.velocity.x > 0);
	}
	
	[Fact]
	public void EnergyStopsAtMaxAndLastPointLostKills() {
		Load();
		Host.Put(-1.5f, -7);
		Player.Play(1);
		Assert.Null(Named("energy"));
		Assert.Equal(GuyHits.MAX_ENERGY, Energy);
		
		// A hit costs energy and launches the guy upward at 10 or more; a hit taken at energy 1
		// removes the guy.
		GuyObject.GetComponent<GuyHits>().HitForce(Vector3.up);
		Assert.Equal(2, Energy);
		Assert.True(GuyObject.rigidbody.velocity.y >= 10);
		Energy = 1;
		Host.Put(15, 3.05f);
		Player.Frame();
		Assert.Null(GuyObject);
		
		Load();
		Host.Put(-11, -6.5f);
		Player.Frame();
		Assert.Null(GuyObject);
	}
	
	[Fact]
	public void SwitchersToggleBackAndTimedGeneratorTurnsOff() {
		Load();
		FreeHands();
		// With switcher set, a second beam turns the door off again and shows the off marker.
		Named("generator").GetComponent<Generator>().switcher = true;
		Hold(-12, 1);
		Host.Click(-12, 5);
		Player.Play(0.2f);
		Assert.NotNull(Named("door"));
		Hold(-12, 1);
		Host.Click(-12, 5);
		Player.Play(0.2f);
		Assert.Null(Named("door"));
		Assert.True(Named("generator").transform.FindChild("off").gameObject.activeSelf);
		
		Host.Put(-16, -6.5f);
		Player.Play(0.1f);
		Host.Put(-13, -7);
		Player.Play(0.1f);
		Assert.NotNull(Named("bridge"));
		Player.Play(0.2f);
		Assert.Null(Named("bridge"));
		
		Hold(-9, 1);
		Host.Click(-9, 5);
		Player.Play(0.2f);
		// The gravity generator flips gravity to +18 and restores -18 about two seconds later.
		Assert.Equal(18, Physics.gravity.y);
		Player.Play(2);
		Assert.Equal(-18, Physics.gravity.y);
	}
	
	[Fact]
	public void DiscTakesTwoHits() {
		Load();
		FreeHands();
		EnemyDiscDie disc = Find<EnemyDiscDie>();
		Hold(-5, 1);
		Host.Click(-5, 5);
		Host.Click(-5, 5);
		// Two hits in the same spot leave one life and one fx clone; the disc then drops the beam
		// and moves away.
		Assert.Equal(1, disc.liveCounter);
		Assert.Equal(1, Count("fx (Clone)"));
		Player.Play(0.25f);
		Assert.Equal(0, Beams);
		Player.Play(1);
		Assert.NotEqual(new Vector3(-5, 5, 0), disc.transform.position);
		
		Vector3 p = disc.transform.position;
		Hold(p.x, p.y - 3);
		Host.Click(p.x, p.y);
		Player.Play(0.3f);
		// Unity's overloaded == reports the destroyed disc as null.
		Assert.True(disc == null);
		Assert.Equal(1, Count("disc explosion (Clone)"));
	}
	
	[Fact]
	public void SlowRunKeepsBestTimeAndEarnsNoAClassButCountsObjPlus() {
		PlayerPrefs.SetFloat(string.Format(TimeStat.USER_PREF_LEVEL_TIME, 1, 1), 0.5f);
		Load();
		Find<GuyConfigGUI>().aClassLevel = "0:00:50";
		Host.Put(-2, 6);
		Player.Play(3);
		Host.Put(17, -6.5f);
		Player.Frame();
		// The stored best of 0.5 is kept, because the run takes over three seconds.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat(string.Format(TimeStat.USER_PREF_LEVEL_TIME, 1, 1)));
		Assert.True(PlayerPrefs.GetFloat(TimeStat.PREF_CURENT_TIME) > 0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt(string.Format(GuyConfigGUI.PROF_A_CLASS, 1, 1)));
		Assert.Equal(1, PlayerPrefs.GetInt(string.Format(ObjPlusFinisher.PROP_NAME, "zone1", 0)));
		Player.Play(0.6f);
		Assert.True(Drew("texture a_off"));
		
		Host.Tap(320, 490);
		Player.Play(1.4f);
		Assert.Equal("menu", Application.loadedLevelName);
		// With ObjPlus earned, the menu camera sits at x=0 and texture 1 is unlocked; without it,
		// the next test sees x=3 and the lock.
		Assert.Equal(new Vector3(0, 0, -20), Camera.main.transform.position);
		Assert.False(Named("texture 1").transform.FindChild("lock").gameObject.activeSelf);
	}
	
	[Fact]
	public void FinishWithoutObjPlusLeavesTextureLockedAndMenuCameraInPlace() {
		Load();
		Host.Put(17, -6.5f);
		Player.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt(string.Format(ObjPlusFinisher.PROP_NAME, "zone1", 0)));
		Load("menu");
		Assert.Equal(new Vector3(3, 0, -20), Camera.main.transform.position);
		Assert.True(Named("texture 1").transform.FindChild("lock").gameObject.activeSelf);
	}
	
	[Fact]
	public void SoundVolumeIsClamped() {
		SoundCheck.Volume = 2;
		Assert.Equal(1, SoundCheck.Volume);
		// AddVolume returns the clamped result: 1 - 5 gives 0.
		Assert.Equal(0, SoundCheck.AddVolume(-5));
	}
	
	[Fact]
	public void LevelNumberIsReadFromTheName() {
		TimeStat.LevelNumber n = TimeStat.GetLevelNumber("level1_2");
		Assert.Equal(1, n.word);
		Assert.Equal(2, n.level);
		// A name whose digits are missing yields null instead of a number.
		Assert.Null(TimeStat.GetLevelNumber("levelx_y"));
	}
}
