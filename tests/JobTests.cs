/*
 * Each test loads a scene through Load, drives it with the example's Host input calls and the stub
 * Player's Play and Frame steps, then asserts on the objects, PlayerPrefs and GUI draws that
 * result. Time moves only inside Player.Play and Player.Frame, so every expected position, count
 * and timer value depends on the order and length of those calls. Static settings that a scene
 * reads, such as sound or detail level, are set before the Load that is meant to see them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One test for each job of shared/JOBS.md, played in the example's scenes.
public class JobTests : Play {
	/// <summary>
	/// Reads First.Value of the guy's catch points, so it throws when the guy holds no beam.
	/// </summary>
	static CatchPoint FirstBeam {
		get { return GuyObject.GetComponent<Guy>().GetCatchPoints().First.Value; }
	}
	
	[Fact]
	public void LevelStartThrowsStartBeamsLocksPauseAndRunsTimer() {
		Load();
		Assert.Equal(2, Beams);
		// 10.5 / 12.5 = 0.84, the same scale the last test expects after ShowBeam.
		Assert.Equal(10.5f / 12.5f, GuyObject.transform.FindChild("fx_beam_area").localScale.x, 3);
		Assert.True(Drew("label 10 "));
		Assert.Equal(4, Player.Drawn.FindAll(d => d.StartsWith("texture energy_point")).Count);
		Assert.False(Drew("button pause"));
		// The pause button appears within 1.2 s while the timer still reads 0; 1.3 s more leaves
		// about 0.5 s on it, so counting starts near 2.0 s (2.5 - 0.5).
		Player.Play(1.2f);
		Assert.True(Drew("button pause"));
		Assert.Equal(0f, Find<TimeStat>().CurrentTime);
		Player.Play(1.3f);
		Assert.InRange(Find<TimeStat>().CurrentTime, 0.4f, 0.6f);
	}
	
	[Fact]
	public void ClickThrowsBeamOntoWallWithinReach() {
		Load();
		FreeHands();
		// Beams must be 0 first, so that the count of 1 after the click is the click's own beam.
		Assert.Equal(0, Beams);
		Host.Put(0, 3);
		Host.Click(0, 7.5f);
		Assert.Equal(1, Beams);
		Assert.Equal(7.5f, FirstBeam.transform.position.y, 2);
		Assert.Equal(9, Find<GuyConfigGUI>().maxLinesCount);
		GuyHands hand = GuyObject.transform.FindChild("hand_1").GetComponent<GuyHands>();
		Assert.True(hand.beam == FirstBeam.transform);
		// One more frame lets the line's second point follow the hand. Assert.Equal on Vector3
		// goes through the stub's Equals, which allows a difference of 1e-5.
		Player.Frame();
		Assert.Equal(hand.GetPosition, FirstBeam.GetComponent<LineRenderer>().GetPosition(1));
	}
	
	[Fact]
	public void DragAcrossBeamsCutsThem() {
		Load();
		// Host.Drag moves the held mouse in 11 steps from (-5, 4) to (5, 4) before releasing,
		// crossing both start beams.
		Host.Drag(-5, 4, 5, 4);
		Assert.Equal(0, Beams);
		Assert.Equal(2, Count("fx_lineBroken (Clone)"));
		Assert.True(Find<GuyConfigGUI>().tutorial == null);
		// The two broken-line effects are gone 1.1 s later.
		Player.Play(1.1f);
		Assert.Equal(0, Count("fx_lineBroken (Clone)"));
	}
	
	[Fact]
	public void StretchedBeamPullsGuyAndTurnsRed() {
		Load();
		// Putting the guy at y = -2 stretches the start beams; one frame is enough for the colour
		// and the upward pull.
		Host.Put(0, -2);
		Player.Frame();
		Assert.True(FirstBeam.GetComponent<LineRenderer>().startColor.g < 0.5f);
		Assert.True(GuyObject.rigidbody.velocity.y > 3);
	}
	
	[Fact]
	public void ClickOnJumpJoyJumpsOffTheFloor() {
		Load();
		FreeHands();
		Player.Play(0.3f);
		Host.Click(0, -7);
		Assert.True(GuyObject.rigidbody.velocity.y > 5);
		// Four energy points are drawn at level start, so 3 means the jump took one.
		Assert.Equal(3, Energy);
		Assert.Equal(1, Count("jump view (Clone)"));
	}
	
	[Fact]
	public void YellowWallHurtsAndSawKills() {
		Load();
		// The same height 3.05 is used at x 15 for the yellow wall and at x 6 for the saw; after
		// the saw GuyObject is null.
		Host.Put(15, 3.05f);
		Player.Frame();
		Assert.Equal(3, Energy);
		Assert.True(GuyObject.rigidbody.velocity.y < -5);
		Assert.Equal(1, Count("sparks (Clone)"));
		Host.Put(6, 3.05f);
		Player.Frame();
		Assert.Null(GuyObject);
		Assert.Equal(1, Count("explosion (Clone)"));
		// Four parts exist 0.3 s after the death and none 3 s later.
		Player.Play(0.3f);
		Assert.Equal(4, Count("part"));
		Assert.True(Find<CameraShake>().enabled);
		Player.Play(3);
		Assert.Equal(0, Count("part"));
	}
	
	[Fact]
	public void EnergyUpDriftsToGuyAndAddsEnergy() {
		Load();
		Host.Put(-1.5f, -7);
		// Energy is lowered to 2 first, so that the pickup's gain shows as 3.
		Energy = 2;
		Named("energy").transform.rotation = Quaternion.Euler(0, 0, 180);
		Player.Play(0.1f);
		Assert.True(Named("energy").transform.position.x > -4);
		Player.Play(1);
		Assert.Equal(3, Energy);
		Assert.Null(Named("energy"));
		Assert.Equal(1, Count("energy shown (Clone)"));
	}
	
	[Fact]
	public void FinishSavesTimesOpensNextLevelAndShowsClearScreen() {
		Load();
		// 3 s are played first, so the finish time counted from about 2 s is about 1 s, hence the
		// 0.9 to 1.1 range.
		Player.Play(3);
		Host.Put(17, -6.5f);
		Player.Frame();
		Assert.Null(GuyObject);
		Assert.NotNull(Named("guy exiter"));
		float time = PlayerPrefs.GetFloat(TimeStat.PREF_CURENT_TIME);
		Assert.InRange(time, 0.9f, 1.1f);
		Assert.Equal(time, PlayerPrefs.GetFloat(string.Format(TimeStat.USER_PREF_LEVEL_TIME, 1, 1)));
		Assert.Equal(1, PlayerPrefs.GetInt(string.Format(GuyConfigGUI.PROF_A_CLASS, 1, 1)));
		Assert.Equal(1, PlayerPrefs.GetInt(string.Format(ButtonLevelZone.PROF_KEY, "level1_2")));
		// The finish marks level1_1 done and opens level1_2.
		Assert.Equal(2, PlayerPrefs.GetInt(string.Format(ButtonLevelZone.PROF_KEY, "level1_1")));
		Player.Play(0.6f);
		foreach(string d in new string[] { "button next", "button restart", "button menu", "texture a_on", "label 00:0", "label 0:30:00" }) {
			Assert.True(Drew(d), d);
		}
		Assert.False(Find<PauseGUI>().enabled);
		// Host.Tap takes y from the top, so this is the next-level button; the new level is
		// checked 1.4 s later.
		Host.Tap(480, 490);
		Player.Play(1.4f);
		Assert.Equal("level1_2", Application.loadedLevelName);
		Assert.NotNull(GuyObject);
	}
	
	[Fact]
	public void BeamTurnsGeneratorOnAndIsUsedUp() {
		Load();
		FreeHands();
		Hold(-12, 1);
		Host.Click(-12, 5);
		Assert.Equal(1, Beams);
		// 0.2 s after the click the beam is used up and the generator has switched its on and off
		// children.
		Player.Play(0.2f);
		Assert.Equal(0, Beams);
		Transform g = Named("generator").transform;
		Assert.True(g.FindChild("on").gameObject.activeSelf);
		Assert.False(g.FindChild("off").gameObject.activeSelf);
		Assert.NotNull(Named("door"));
		Assert.True(Named("lamp").animation.isPlaying);
		Assert.True(Named("hum").audio.isPlaying);
	}
	
	[Fact]
	public void PressureTriggerTurnsOnWhileGuyIsInside() {
		Load();
		Host.Put(-16, -6.5f);
		Player.Play(0.1f);
		Assert.True(Named("generator trigger").transform.FindChild("on").gameObject.activeSelf);
		Assert.NotNull(Named("bridge"));
	}
	
	[Fact]
	public void BeamOnEnemyDestroysItAndDiscCanLoseAllAtOnce() {
		Load();
		FreeHands();
		Hold(14.5f, -7);
		Host.Click(13, -3);
		Assert.Equal(1, Beams);
		Player.Play(0.3f);
		Assert.Null(Named("enemy"));
		Assert.Equal(0, Beams);
		Assert.Equal(1, Count("enemy explosion (Clone)"));
		
		// takeAllEnery is called directly, without a beam.
		Find<EnemyDiscDie>().takeAllEnery();
		Player.Play(0.3f);
		Assert.Null(Named("enemy disc"));
		Assert.Equal(1, Count("disc explosion (Clone)"));
		Player.Play(2);
		Assert.Equal(0, Count("disc explosion (Clone)"));
	}
	
	[Fact]
	public void YellowGripWallSparksAlongBeamThenHurts() {
		Load();
		FreeHands();
		Hold(15, 1.5f);
		Host.Click(15, 4);
		Assert.Equal(1, Beams);
		Assert.Equal(1, Count("grip spark (Clone)"));
		// The grip spark runs for up to 1.7 s before the beam breaks and the hit costs one energy.
		Player.Play(1.7f);
		Assert.Equal(0, Beams);
		Assert.Equal(3, Energy);
		Assert.Equal(0, Count("grip spark (Clone)"));
		Assert.Equal(1, Count("grip hit sparks (Clone)"));
	}
	
	[Fact]
	public void TeleportMovesGuyToTheOtherOne() {
		Load();
		GameObject guy = GuyObject;
		Host.Put(8, -6.5f);
		Player.Frame();
		Assert.False(guy.activeSelf);
		// One frame after stepping in, the guy is hidden, moved to (-8, 3, 0) and has no beams;
		// the out effect shows at 0.5 s and the guy comes back only after 1 s in all.
		Assert.Equal(new Vector3(-8, 3, 0), guy.transform.position);
		Assert.Empty(guy.GetComponent<Guy>().GetCatchPoints());
		Assert.Equal(1, Count("teleport in (Clone)"));
		Player.Play(0.5f);
		Assert.Equal(1, Count("teleport out (Clone)"));
		Assert.False(guy.activeSelf);
		Player.Play(0.5f);
		Assert.True(guy.activeSelf);
	}
	
	[Fact]
	public void FieldsPushGuyGravityFlipsAndClonesCome() {
		Load();
		Host.Put(-17, -2);
		Player.Play(0.2f);
		Assert.True(GuyObject.rigidbody.velocity.y > 1);
		Host.Put(17.5f, -2);
		Player.Play(0.1f);
		Assert.True(GuyObject.rigidbody.velocity.x > 0);
		Host.Put(12, -6.5f);
		Player.Frame();
		Assert.Equal(3, Energy);
		Assert.True(GuyObject.rigidbody.velocity.magnitude > 5);
		
		// Setting enabled goes through Behaviour.enabled, which calls OnEnable or OnDisable on an
		// awoken, active behaviour, flipping gravity to +18 and back to -18.
		GravityChange gravity = Find<GravityChange>();
		gravity.enabled = true;
		Assert.Equal(18, Physics.gravity.y);
		gravity.enabled = false;
		Assert.Equal(-18, Physics.gravity.y);
		
		Player.Play(3);
		Assert.Equal(1, Count("drop (Clone)"));
		Player.Play(1);
		Assert.Equal(0, Count("drop (Clone)"));
	}
	
	[Fact]
	public void PlatformPingPongsAndRotorTurns() {
		Load();
		// Platform x at 1, 2 and 3 s: between -9 and -7, then -7.1 to -6.5, then back to -9.5 to
		// -8.5, so it goes right and returns. The rotor has turned about 90° after 1 s.
		Transform platform = Named("platform").transform;
		Player.Play(1);
		Assert.InRange(platform.position.x, -9, -7);
		Assert.InRange(Vector3.Angle(Vector3.up, Named("rotor").transform.rotation * Vector3.up), 85, 95);
		Player.Play(1);
		Assert.InRange(platform.position.x, -7.1f, -6.5f);
		Player.Play(1);
		Assert.InRange(platform.position.x, -9.5f, -8.5f);
		
		// Gravity is off on the new Rigidbody so only its rotation changes; after 0.5 s its up
		// axis must lie within 5° of stopRotation.
		fxRotate sweep = new GameObject("sweep", typeof(Rigidbody), typeof(fxRotate)).GetComponent<fxRotate>();
		sweep.rigidbody.useGravity = false;
		sweep.startRotation = new Vector3(1, 1, 0);
		sweep.stopRotation = Vector3.forward;
		Player.Play(0.5f);
		Assert.InRange(Vector3.Angle(Vector3.forward, sweep.transform.rotation * Vector3.up), 0, 5);
	}
	
	[Fact]
	public void CameraFollowsZoomsAndShakes() {
		Load();
		Camera camera = Camera.main;
		camera_perspective_view view = Find<camera_perspective_view>();
		Host.Put(6, -3);
		Player.Play(1);
		Assert.True(camera.transform.position.x > 3);
		// Scroll -0.5 sets zoomCurrent to 3; the tap at (35, 565) then widens the field of view
		// past 69 within 1 s.
		Host.Scroll(-0.5f);
		Assert.Equal(3, view.zoomCurrent);
		Host.Tap(35, 565);
		Player.Play(1);
		Assert.True(camera.fieldOfView > 69);
		GuyObject.GetComponent<GuyHits>().takeAllEnery();
		Player.Play(0.3f);
		Assert.True(view.pauseMove);
		Assert.True(camera.GetComponent<CameraShake>().enabled);
		
		// Changed before the second Load, so the newly loaded camera has GuiJumpButton disabled.
		CameraDetailLevel.PrefHightLowDetails = false;
		Load();
		Assert.False(Camera.main.GetComponent<GuiJumpButton>().enabled);
	}
	
	[Fact]
	public void PauseButtonStopsTimeUntilResumed() {
		Load();
		// The first tap comes before the pause button is drawn (about 1.2 s, as in the first
		// test), so time keeps running; the second tap pauses.
		Host.Tap(765, 565);
		Assert.Equal(1, Time.timeScale);
		Player.Play(1.2f);
		Host.Tap(765, 565);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find<PauseGUI>().IsVisible);
		Vector3 p = GuyObject.transform.position;
		Player.Play(0.5f);
		// With timeScale 0, 0.5 s of play leaves the guy exactly where he was.
		Assert.Equal(p, GuyObject.transform.position);
		Assert.False(Drew("repeat_button"));
		// The tap at (400, 300) resumes; repeat_button is drawn only one frame later.
		Host.Tap(400, 300);
		Assert.Equal(1, Time.timeScale);
		Player.Frame();
		Assert.True(Drew("repeat_button"));
		
		FreeHands();
		// SetMouse takes screen points as they are, with no flip of y as in Tap; holding there 0.1
		// s throws no beam.
		Player.SetMouse(new Vector3(35, 35, 0), true);
		Player.Play(0.1f);
		Player.SetMouse(new Vector3(35, 35, 0), false);
		Player.Frame();
		Assert.Equal(0, Beams);
		
		// Killing the guy on the saw hides the pause button.
		Host.Put(6, 3.05f);
		Player.Frame();
		Assert.False(Drew("button pause"));
	}
	
	[Fact]
	public void MenuOpensFirstLevelAndUnlocksTextureByObjPlus() {
		Load("menu");
		Assert.Equal(1, PlayerPrefs.GetInt(string.Format(ButtonLevelZone.PROF_KEY, "level1_1")));
		Assert.True(Named("texture 1").transform.FindChild("lock").gameObject.activeSelf);
		Assert.True(Named("texture 0").transform.FindChild("selected").gameObject.activeSelf);
		
		// Marking object 0 of zone1 as collected and reloading the menu unlocks texture 1;
		// clicking world point (2, 0) then stores 1 as the chosen texture.
		PlayerPrefs.SetInt(string.Format(ObjPlusFinisher.PROP_NAME, "zone1", 0), 1);
		Load("menu");
		Transform button = Named("texture 1").transform;
		Assert.False(button.FindChild("lock").gameObject.activeSelf);
		Host.Click(2, 0);
		Assert.Equal(1, PlayerPrefs.GetInt(GuyTexture.PREF_GUY_USED_TEXTURE));
		Assert.True(button.FindChild("selected").gameObject.activeSelf);
		Assert.False(Named("texture 0").transform.FindChild("selected").gameObject.activeSelf);
	}
	
	[Fact]
	public void SoundSettingsAreKeptAndApplied() {
		// Sound is switched off before Load, so the music starts at volume 0; 0.5 + 0.25 = 0.75 is
		// kept over the next Load.
		SoundCheck.SoundOff();
		Load();
		Assert.Equal(0, Named("music").audio.volume);
		SoundCheck.SoundFlip();
		SoundCheck.Volume = 0.5f;
		Assert.Equal(0.75f, SoundCheck.AddVolume(0.25f));
		Load();
		Assert.Equal(0.75f, Named("music").audio.volume);
		
		VolumeView view = new GameObject("volume", typeof(VolumeView)).GetComponent<VolumeView>();
		view.viewElements = new GameObject[] { new GameObject("bar"), new GameObject("bar"), new GameObject("bar"), new GameObject("bar") };
		// A level of 0.5 over four bars leaves two counted.
		view.SetViews(0.5f);
		Assert.Equal(2, Count("bar"));
	}
	
	[Fact]
	public void HandsAimBollsTrailAndBeamAreaScales() {
		Load();
		Player.Play(0.1f);
		Transform hand = GuyObject.transform.FindChild("hand_1");
		// The hand's left axis points within 1° at the first beam.
		Assert.InRange(Vector3.Angle(hand.rotation * Vector3.left, FirstBeam.transform.position - hand.position), 0, 1);
		hand.GetComponent<GuyHands>().ShowSparks();
		Assert.True(hand.FindChild("noray_out").gameObject.activeSelf);
		Player.Play(0.9f);
		Assert.False(hand.FindChild("noray_out").gameObject.activeSelf);
		
		FreeHands();
		Player.Play(1);
		Assert.InRange((GuyObject.transform.FindChild("boll_1").position - GuyObject.transform.position).magnitude, 0.5f, 1.5f);
		
		Transform area = GuyObject.transform.FindChild("fx_beam_area");
		area.SendMessage("HideBeam");
		Player.Play(1);
		// HideBeam shrinks the area below 0.05 within 1 s, and ShowBeam brings x back to 0.84.
		Assert.True(area.localScale.magnitude < 0.05f);
		area.SendMessage("ShowBeam");
		Player.Play(1);
		Assert.Equal(0.84f, area.localScale.x, 1);
		
		Transform box = Named("colli view").transform.GetChild(0);
		Assert.Equal(4, box.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(1, box.GetComponent<BoxCollider>().size.x);
	}
	
	[Fact]
	public void EditorGizmosDrawEachHelper() {
		Load();
		// Each wanted string must start a drawn line after "gizmo ", so colours are matched
		// without their alpha.
		List<string> drawn = Player.DrawGizmos();
		string[] wanted = {
			"wire_sphere (0.00, -0.00, 0.00) r=10.5",
			"sphere (10.71, 0.71, 0.00) r=0.05",
			"wire_sphere (-4.00, -6.50, 0.00) r=3",
			"sphere (-9.50, -2.00, 0.00) r=0.1",
			"line (10.00, 0.00, 0.00) (10.71, 0.71, 0.00)",
			"sphere (0.00, 0.00, 0.00) r=0.15 RGBA(0.00, 0.00, 1.00",
			"sphere (0.00, 0.00, 0.00) r=0.15 RGBA(1.00, 0.00, 0.00",
			"sphere (0.00, 0.00, 0.00) r=0.15 RGBA(0.00, 1.00, 0.00",
			"wire_cube (0.00, 0.00, 0.00) (0.15, 0.15, 0.15)",
			"cube (-17.00, -2.00, 0.50) (2.00, 3.00, 2.60)",
			"cube (0.00, -20.00, 5.00) (1.00, 2.00, 1.00)",
			"sphere (0.00, 0.00, -8.00) r=0.25"
		};
		foreach(string w in wanted) {
			Assert.True(drawn.Exists(d => d.StartsWith("gizmo " + w)), w);
		}
		// This colour is matched anywhere in a line, whatever its position.
		Assert.True(drawn.Exists(d => d.Contains("r=0.15 RGBA(1.00, 0.00, 1.00")));
	}
}
