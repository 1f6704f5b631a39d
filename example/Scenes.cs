/*
 * Builds every scene in code, creating objects and setting their components' fields directly.
 * Register maps scene names to builders; both levels run Level, which differ only in the scene
 * that follows, so level1_1 leads to level1_2 and level1_2 to menu. Level calls the sections in a
 * fixed order because later ones use what earlier ones made: Cameras hands its CameraShake to Guy,
 * Config's GuyConfigGUI goes to Hud and Pause, and Guy's object goes to Hazards. Make, Block,
 * Prefab and Body are the shared helpers.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes, as Unity's editor would have saved them, built in code: blank placeholders stand for the art,
/// templates that the scripts instantiate are prefabs. The play plane is z = 0, the camera looks along +z.
/// </summary>
public static class Scenes {
	// Walls and triggers reach from z -0.8 to 1.8; the canvas stands in front of them, the jump joy in front of it
	public static readonly float DEPTH = 2.6f;
	
	/// <summary>
	/// Keys are the names Application.LoadLevel accepts, so every nextLevelName given to Level
	/// needs an entry here.
	/// </summary>
	public static void Register() {
		Player.Builders["level1_1"] = delegate { Level("level1_2"); };
		Player.Builders["level1_2"] = delegate { Level("menu"); };
		Player.Builders["menu"] = Menu;
	}
	
	public static void Level(string nextLevelName) {
		Room();
		CameraShake shake = Cameras();
		GameObject guy = Guy(shake);
		GuyConfigGUI config = Config(nextLevelName);
		Hud(config);
		Timer();
		Clear();
		Fade();
		// Pause needs Cameras to have run first: it looks up the MainCamera-tagged object for its
		// GuiJumpButton.
		Pause(config);
		Generators();
		Hazards(guy);
		Enemies();
		Pickups();
		Fields();
		Moving();
		Extras();
	}
	
	public static void Menu() {
		GameObject camera = Make("Main Camera", 3, 0, null, typeof(Camera), typeof(MoveObject2StartPos));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(3, 0, -20);
		// MoveObject2StartPos moves the camera here in its Start only after
		// MoveObject2StartPos.Build was called, so the menu opens at x 3 unless such a request is
		// pending.
		camera.GetComponent<MoveObject2StartPos>().startPosition = new Vector3(0, 0, -20);
		Make("first level unlock", 0, 0, null, typeof(FirstLevelUnlock));
		TextureButton("texture 0", -2, 0, "zone0", 0);
		TextureButton("texture 1", 2, 1, "zone1", 1);
	}
	
	static void TextureButton(string name, float x, int texNumber, string zone, int zoneObjCount) {
		GameObject b = Block(name, "Untagged", x, 0, 2, 2, false, typeof(ButtonTextureChange), typeof(AudioSource));
		ButtonTextureChange t = b.GetComponent<ButtonTextureChange>();
		t.texNumber = texNumber;
		t.zoneName = zone;
		t.zoneObjCount = zoneObjCount;
		// The three views are made active at the button's centre; only their names tell them
		// apart.
		foreach(string view in new string[] { "lock", "selected", "unlocked" }) {
			Make(view, 0, 0, b.transform);
		}
	}
	
	/// <summary>
	/// The GUI stub records drawn textures by name, so this name is what its text output shows.
	/// </summary>
	static Texture2D Art(string name) {
		return new Texture2D { name = name };
	}
	
	/// <summary>
	/// The parent is set before the local position, so x and y are offsets from the parent, or
	/// world coordinates when it is null; z starts at 0, the play plane.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null, params Type[] types) {
		GameObject g = new GameObject(name, types);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}
	
	// A box of the play plane with its collider
	static GameObject Block(string name, string tag, float x, float y, float w, float h, bool trigger = false, params Type[] types) {
		GameObject g = Make(name, x, y, null, types);
		g.tag = tag;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, DEPTH);
		// A centre at z 0.5 with depth 2.6 reaches 1.3 either way, giving z -0.8 to 1.8 while the
		// object itself stays at z 0.
		box.center = new Vector3(0, 0, 0.5f);
		box.isTrigger = trigger;
		return g;
	}
	
	/// <summary>
	/// Templates are passed to Player.MakePrefab before their active state is set; all here but the
	/// catch point start inactive, and the shown scripts that clone templates,
	/// EnemyDisc_ShowDestroy and GuyParts, activate each copy.
	/// </summary>
	static GameObject Prefab(string name, bool active, params Type[] types) {
		GameObject g = new GameObject(name, types);
		Player.MakePrefab(g);
		g.SetActive(active);
		return g;
	}
	
	static Rigidbody Body(GameObject g, float mass = 1, bool gravity = true, bool kinematic = false) {
		// A body already on the object is reused, not doubled; the defaults keep it in the z = 0
		// plane turning only about z, and Guy overwrites them afterwards.
		Rigidbody r = g.rigidbody ?? g.AddComponent<Rigidbody>();
		r.mass = mass;
		r.useGravity = gravity;
		r.isKinematic = kinematic;
		r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		return r;
	}
	
	static void Room() {
		// Floor and ceiling span x -20.5 to 20.5, the outer faces of the walls at x ±20; the
		// 17-high walls reach y ±8.5, the outer faces of floor and ceiling.
		Block("floor", "Untagged", 0, -8, 41, 1);
		Block("ceiling", "Untagged", 0, 8, 41, 1);
		Block("left wall", "Untagged", -20, 0, 1, 17);
		Block("right wall", "Untagged", 20, 0, 1, 17);
		// Block's full depth is then cut to 0.2 at z -1, so the canvas spans z -1.1 to -0.9, a
		// thin sheet just nearer the camera than the walls, which start at -0.8.
		GameObject canvas = Block("canvas", Tags.canvas, 0, 0, 100, 100);
		((BoxCollider)canvas.collider).center = new Vector3(0, 0, -1);
		((BoxCollider)canvas.collider).size = new Vector3(100, 100, 0.2f);
	}
	
	static CameraShake Cameras() {
		GameObject rig = Make("camera rig", 0, 0, null, typeof(camera_perspective_view));
		rig.GetComponent<camera_perspective_view>().pointSteps = new float[] { 0, 0, 0 };
		Make("Ground", 0, 0, rig.transform).transform.localScale = new Vector3(15, 8, 1);
		Make("Up", 0, 0, rig.transform).transform.localPosition = new Vector3(0, 0, -8);
		
		GameObject camera = Make("Main Camera", 0, 0, null, typeof(Camera), typeof(CameraDetailLevel), typeof(GuiJumpButton), typeof(CameraShake));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -20);
		// CameraDetailLevel is given the jump button's type name as a string, which a rename of
		// GuiJumpButton would not update.
		camera.GetComponent<CameraDetailLevel>().componentNames = new string[] { "GuiJumpButton" };
		GuiJumpButton jump = camera.GetComponent<GuiJumpButton>();
		jump.positionButton = new Rect(10, 540, 50, 50);
		jump.imageButtonIn = Art("jump_in");
		jump.imageButtonOut = Art("jump_out");
		jump.fieldViewIn = 60;
		jump.fieldViewOut = 70;
		CameraShake shake = camera.GetComponent<CameraShake>();
		shake.cpv = rig.GetComponent<camera_perspective_view>();
		return shake;
	}
	
	static GameObject Guy(CameraShake shake) {
		GameObject guy = Make("guy", 0, 0, null, typeof(BoxCollider), typeof(Guy), typeof(GuyHits));
		guy.tag = Tags.guy;
		// Body's constraints are replaced: FreezeRotation freezes all three rotation axes, so the
		// guy, unlike the other bodies, cannot turn about z.
		Body(guy, 5).constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		GuyHits hits = guy.GetComponent<GuyHits>();
		hits.explose = Prefab("explosion", false);
		hits.sparks = Prefab("sparks", false);
		hits.explodeParts = Prefab("guy parts", false);
		for(int i = 0; i < 4; i++) {
			// i % 2 and the integer i / 2 place the four parts at (-0.5, -0.5), (0.5, -0.5),
			// (-0.5, 0.5) and (0.5, 0.5), each with its own body.
			Make("part", i % 2 - 0.5f, i / 2 - 0.5f, hits.explodeParts.transform, typeof(Rigidbody)).tag = Tags.guy_parts;
		}
		hits.cShake = shake;
		
		GameObject cp = Prefab("catch point", true, typeof(CatchPoint), typeof(LineRenderer), typeof(Rigidbody));
		cp.tag = Tags.catch_point;
		cp.rigidbody.useGravity = false;
		cp.GetComponent<CatchPoint>().fx_sharks = Prefab("fx_sharks", false);
		// LineBroken fetches the LineRenderer in its Start, so the template needs both.
		cp.GetComponent<CatchPoint>().fx_lineBroken = Prefab("fx_lineBroken", false, typeof(LineRenderer), typeof(LineBroken));
		guy.GetComponent<Guy>().catchPoint = cp.GetComponent<CatchPoint>();
		guy.GetComponent<Guy>().cutLineMaterial = new Material { name = "cut_line" };
		
		Transform[] bolls = new Transform[2];
		for(int i = 0; i < 2; i++) {
			// For i 0 and 1 the bolls sit at x -0.7 and 0.7 and the hands at -0.4 and 0.4; each
			// hand gets the boll and HandSide of its own index.
			bolls[i] = Make("boll_" + (i + 1), i * 1.4f - 0.7f, -0.7f, guy.transform, typeof(GuyBolls)).transform;
			Body(bolls[i].gameObject, 0.1f, false);
			
			GameObject hand = Make("hand_" + (i + 1), i * 0.8f - 0.4f, 0, guy.transform, typeof(GuyHands));
			hand.GetComponent<GuyHands>().side = (GuyHands.HandSide)i;
			hand.GetComponent<GuyHands>().tboll = bolls[i];
			Make("fill_plane", -0.3f, 0, hand.transform);
			Make("noray_out", 0, 0, hand.transform).SetActive(false);
		}
		bolls[0].GetComponent<GuyBolls>().nextBoll = bolls[1];
		bolls[1].GetComponent<GuyBolls>().nextBoll = bolls[0];
		
		Make("guy_jumper", 0, 0, guy.transform, typeof(GuyJumper)).GetComponent<GuyJumper>().jumpView = Prefab("jump view", false);
		GameObject joy = Make("jump joy", 0, 0, guy.transform, typeof(BoxCollider));
		// At local z -2 with depth 1 the joy's trigger spans z -2.5 to -1.5, nearer the camera
		// than the canvas.
		joy.transform.localPosition = new Vector3(0, 0, -2);
		((BoxCollider)joy.collider).size = new Vector3(2, 2, 1);
		((BoxCollider)joy.collider).isTrigger = true;
		GameObject area = Make("fx_beam_area", 0, 0, guy.transform, typeof(GuyBeam), typeof(Animation));
		Make("noray_far", 0, 0, area.transform).SetActive(false);
		return guy;
	}
	
	static GuyConfigGUI Config(string nextLevelName) {
		GameObject g = Make("guy config", 0, 0, null, typeof(GuyConfigGUI));
		g.tag = Tags.guy_config;
		GuyConfigGUI config = g.GetComponent<GuyConfigGUI>();
		config.startBeamLeft = new Vector3(-0.5f, 1, 0);
		config.startBeamRight = new Vector3(0.5f, 1, 0);
		config.nextLevelName = nextLevelName;
		config.aClassLevel = "0:30:00";
		config.tutorial = Make("tutorial", 0, 3);
		config.guyExiter = Make("guy exiter", 0, 0, null, typeof(GuyExiter));
		Body(config.guyExiter, 1, false);
		config.guyExiter.GetComponent<GuyExiter>().sparks = Prefab("exit sparks", false);
		// Deactivated only after its body and sparks are set, so it starts the scene inactive but
		// complete.
		config.guyExiter.SetActive(false);
		return config;
	}
	
	static void Hud(GuyConfigGUI config) {
		GameGui game = Make("game gui", 0, 0, null, typeof(GameGui)).GetComponent<GameGui>();
		game.bgImage = Art("hud_bg");
		game.licznik = Art("counter");
		game.energyPoint = Art("energy_point");
		game.counterHide = Art("counter_hide");
		game.licznikRect = new Rect(10, 10, 100, 40);
		game.beamsRect = new Rect(20, 15, 60, 30);
		game.energyPointRect = new Rect(120, 10, 160, 40);
		game.energy = new Rect(0, 5, 30, 30);
		game.counterHideRect = new Rect(10, 10, 100, 40);
		// The HUD and the config point at each other, which is why Config runs before Hud.
		game.guyConfig = config;
		config.gameGui = game;
	}
	
	static void Timer() {
		GameObject t = Make("time stat", 0, 0, null, typeof(TimeStat));
		t.tag = Tags.time_stat;
		TimeStat time = t.GetComponent<TimeStat>();
		time.img = Art("time_bg");
		time.allPos = new Rect(650, 10, 140, 40);
		time.imgPos = new Rect(0, 0, 140, 40);
		time.txtPos = new Rect(10, 5, 120, 30);
	}
	
	static void Clear() {
		GameObject c = Make("clear screen", 0, 0, null, typeof(ClearScreen), typeof(Animation));
		c.tag = Tags.clear;
		ClearScreen clear = c.GetComponent<ClearScreen>();
		clear.igBg = Art("clear_bg");
		clear.ig1 = Art("clear_time");
		clear.ig2 = Art("clear_best");
		clear.ig3 = Art("clear_a_class");
		clear.igAOn = Art("a_on");
		clear.igAOff = Art("a_off");
		clear.igButton = Art("next");
		clear.igButtonR = Art("restart");
		clear.igButtonM = Art("menu");
		clear.rBg = new Rect(0, 0, 800, 600);
		clear.rI1 = new Rect(200, 100, 400, 60);
		clear.rI2 = new Rect(200, 170, 400, 60);
		clear.rI3 = new Rect(200, 240, 400, 60);
		clear.rA = new Rect(620, 240, 60, 60);
		clear.rTxt1 = new Rect(450, 110, 120, 40);
		clear.rTxt2 = new Rect(450, 180, 120, 40);
		clear.aClassTxtPos = new Rect(450, 250, 120, 40);
		// The 80-wide buttons adjoin, spanning x 280 to 520, centred on 400 in the 800-wide
		// background.
		clear.rButtonM = new Rect(280, 450, 80, 80);
		clear.rButtonR = new Rect(360, 450, 80, 80);
		clear.rButton = new Rect(440, 450, 80, 80);
		clear.dBg = clear.d1 = clear.d2 = clear.d3 = clear.dA = clear.dButton = clear.dButtonR = clear.dButtonM = 1;
		clear.dTxt1 = clear.dTxt2 = clear.dClassTxt = 1;
	}
	
	static void Fade() {
		GameObject f = Make("fade", 0, 0, null, typeof(FadeInOut), typeof(Animation));
		f.tag = Tags.fade;
		FadeInOut fade = f.GetComponent<FadeInOut>();
		fade.img1 = Art("fade_left");
		fade.img2 = Art("fade_right");
		fade.rc1 = new Rect(0, 0, 400, 600);
		// The halves meet at x 400 and together cover the 800 by 600 background.
		fade.rc2 = new Rect(400, 0, 400, 600);
		fade.ain = new AnimationClip { name = "fade_in" };
		fade.aout = new AnimationClip { name = "fade_out" };
	}
	
	static void Pause(GuyConfigGUI config) {
		GameObject p = Make("pause", 0, 0, null, typeof(PauseGUI));
		p.tag = Tags.pause;
		PauseGUI pause = p.GetComponent<PauseGUI>();
		pause.positionButton = new Rect(740, 540, 50, 50);
		pause.imageButton = Art("pause");
		pause.positionResume = new Rect(350, 250, 100, 100);
		pause.imageResume = Art("resume");
		
		// Both are GuiRoot areas; PauseGUI's OccupiedArea is its pause button rect scaled to the
		// screen.
		config.excludedGuiAreas = new GuiRoot[] { GameObject.FindWithTag("MainCamera").GetComponent<GuiJumpButton>(), pause };
	}
	
	static void Generators() {
		Generator generator = Switch("generator", -12, 5, typeof(Generator)).GetComponent<Generator>();
		// Each entry's ActionType matches what its object carries: Animation for the lamp,
		// AudioSource for the hum, nothing extra for the door, which starts inactive.
		generator.actives = new Generator.ActiveObject[] {
			new Generator.ActiveObject(Make("door", -12, 2), Generator.ActionType.gameObject),
			new Generator.ActiveObject(Make("lamp", -13, 2, null, typeof(Animation)), Generator.ActionType.animation),
			new Generator.ActiveObject(Make("hum", -11, 2, null, typeof(AudioSource)), Generator.ActionType.audio)
		};
		generator.actives[0].thing.SetActive(false);
		
		GameObject gravity = Make("gravity", -9, 2, null, typeof(GravityChange));
		// GravityChange starts disabled; the timed switch's only entry names its object with
		// ActionType.script.
		gravity.GetComponent<GravityChange>().enabled = false;
		GeneratorTime timed = Switch("generator time", -9, 5, typeof(GeneratorTime)).GetComponent<GeneratorTime>();
		timed.TIME_TO_SWICH_OFF = 2;
		timed.actives = new Generator.ActiveObject[] { new Generator.ActiveObject(gravity, Generator.ActionType.script) };
		
		GeneratorTrigger trigger = Switch("generator trigger", -16, -6.5f, typeof(GeneratorTrigger)).GetComponent<GeneratorTrigger>();
		// Switch's generator tag and solid 2 by 1 box are replaced: this one is Untagged, with a 2
		// by 2 trigger.
		trigger.tag = "Untagged";
		((BoxCollider)trigger.collider).size = new Vector3(2, 2, DEPTH);
		trigger.collider.isTrigger = true;
		trigger.isSwitcher = true;
		GameObject bridge = Make("bridge", -16, -3);
		bridge.SetActive(false);
		trigger.actives = new Generator.ActiveObject[] { new Generator.ActiveObject(bridge, Generator.ActionType.gameObject) };
	}
	
	// Something with the views "on" and "off"
	static GameObject Switch(string name, float x, float y, Type type) {
		GameObject g = Block(name, Tags.generator, x, y, 2, 1, false, type);
		// Each switch starts showing its off view.
		Make("on", 0, 0, g.transform).SetActive(false);
		Make("off", 0, 0, g.transform);
		return g;
	}
	
	static void Hazards(GameObject guy) {
		ShortGripWallRoot grip = Block("yellow wall", Tags.yello_wall, 15, 4, 2, 1, false, typeof(ShortGripWallRoot)).GetComponent<ShortGripWallRoot>();
		grip.spark = Prefab("grip spark", false);
		grip.hitSparks = Prefab("grip hit sparks", false);
		grip.guy = guy;
		grip.offsetTime = 0.5f;
		grip.timeConnect = 1;
		Block("saw", Tags.saw, 6, 4, 1, 1);
		Block("no connect wall", Tags.no_connect_wall, 9, 4, 1, 1);
		Block("not shoot wall", Tags.not_shoot_wall, 12, 4, 1, 1);
		// At y -6.5 a 2-high box spans -7.5 to -5.5, so its bottom meets the floor's top face.
		Block("ray kill", Tags.ray_kill, -11, -6.5f, 1, 2, true);
	}
	
	static void Enemies() {
		Block("enemy", Tags.enemy, 13, -3, 2, 1, false, typeof(Enemy)).GetComponent<Enemy>().explode = Prefab("enemy explosion", false);
		GameObject disc = Block("enemy disc", Tags.enemy_disc, -5, 5, 1, 1, false, typeof(EnemyDiscDie));
		Body(disc, 5, false).drag = 3;
		disc.GetComponent<EnemyDiscDie>().explosiwe = Prefab("disc explosion", false);
		Make("fx", 0, 0, disc.transform).SetActive(false);
		// At y -7 the 1-high box spans -7.5 to -6.5, resting on the floor with gravity on.
		GameObject box = Block("box", Tags.moving_physic_obj, 4, -7, 1, 1);
		Body(box, 2);
		Make("fx", 0, 0, box.transform).SetActive(false);
	}
	
	static void Pickups() {
		Block("energy", "Untagged", -4, -6.5f, 1, 1, true, typeof(EnergyUp)).GetComponent<EnergyUp>().showThing = Prefab("energy shown", false);
		Block("obj plus", Tags.obj_plus, -2, 6, 1, 1, true, typeof(EnergyUp)).GetComponent<EnergyUp>().ray = 1;
		GameObject finish = Block("finish", Tags.finish_level, 17, -6.5f, 2, 2, true, typeof(Exiter), typeof(ObjPlusFinisher));
		// objNumber stays 0, so checkObjPlus writes obj_plus:zone1-0 once FindWithTag finds no
		// obj_plus object; this level has one, made just above.
		finish.GetComponent<ObjPlusFinisher>().zoneName = "zone1";
	}
	
	static void Fields() {
		Block("fan", Tags.fan, -17, -2, 2, 3, true, typeof(Fan)).GetComponent<Fan>().force = 0.5f;
		Block("fan sphere", Tags.fan, 17, -2, 2, 2, true, typeof(FanSphere)).GetComponent<FanSphere>().force = 0.2f;
		GameObject explo = Block("explo sphere", "Untagged", 12, -6.5f, 1, 1, true, typeof(ExploSphere));
		Body(explo, 1, false, true);
		explo.GetComponent<ExploSphere>().force = 50;
		GameObject teleports = Make("teleports", 0, 0);
		foreach(Vector3 p in new Vector3[] { new Vector3(8, -6.5f), new Vector3(-8, 3) }) {
			GameObject t = Block("teleport", "Untagged", p.x, p.y, 1, 2, true, typeof(Teleport));
			// teleports sits at the origin, so each teleport stays at p once moved under it.
			t.transform.parent = teleports.transform;
			t.GetComponent<Teleport>().objIn = Prefab("teleport in", false);
			t.GetComponent<Teleport>().objOut = Prefab("teleport out", false);
		}
		GameObject cloner = Make("cloner", 6, -3, null, typeof(ClonerObjects));
		cloner.GetComponent<ClonerObjects>().cloneObj = Prefab("drop", false);
	}
	
	static void Moving() {
		GameObject move = Make("mover", -8, -2, null, typeof(fxMove));
		Make("start", -1.5f, 0, move.transform);
		Make("stop", 1.5f, 0, move.transform);
		GameObject platform = Block("platform", "Untagged", 0, 0, 2, 0.5f);
		platform.transform.parent = move.transform;
		// Local x -1.5 is the start child's spot, putting the platform at world (-9.5, -2).
		platform.transform.localPosition = new Vector3(-1.5f, 0, 0);
		Body(platform, 1, false, true);
		move.GetComponent<fxMove>().stopTime = 0.5f;
		
		GameObject rotor = Block("rotor", "Untagged", 10, 0, 0.5f, 2, false, typeof(fxRotate));
		Body(rotor, 1, false, true);
		rotor.GetComponent<fxRotate>().moveBetweenVectors = false;
		rotor.GetComponent<fxRotate>().timeToMove = 90;
	}
	
	static void Extras() {
		GameObject view = Make("colli view", 0, 0, null, typeof(Fx_ColliView2));
		// y -20 and z 5 put it below the floor and behind the walls, outside the room.
		view.transform.position = new Vector3(0, -20, 5);
		for(int i = 0; i < 2; i++) {
			((BoxCollider)Make("colli box", i * 2, 0, view.transform, typeof(BoxCollider)).collider).size = new Vector3(-1, 2, 1);
		}
		GameObject music = Make("music", 0, 0, null, typeof(AudioSource), typeof(SoundCheck));
		music.tag = Tags.music;
	}
}
