// Match scenes 1-4 and 6-8: one arena as a designer would lay it out, the game type taken from the
// scene index (1 KOTH, 2 Deathmatch, 3 TDM, 4 crystal hunt, 6 Soccer, 7 Juggernaut, 8 Tutorial),
// plus each mode's own objects. Everything the match scripts find by name, tag, child or field.
//
// Layout (players stand at z 13.5): a floor whose top is y -8 from x -20 to 20, two side platforms
// (top y -2) and a middle one (top y 4). The Border volume spans x -30..30, y -12..14, so anything
// that falls off the floor wraps to the top; the map features of scenes 2 and 3 go beyond x ±20.
// Spawn points are within x -18..18 and clear of the hill spawns.
using System.Collections.Generic;
using UnityEngine;

public static class ArenaScene
{
	public const float Depth = 13.5f;

	/// <summary>The floor and platforms: centre x, top y, width.</summary>
	public static readonly float[,] Platforms = { { 0, -8, 40 }, { -12, -2, 8 }, { 12, -2, 8 }, { 0, 4, 12 } };

	public static readonly Vector2[] SpawnPoints = { new Vector2(-17, -7), new Vector2(17, -7), new Vector2(-15, -1), new Vector2(15, -1), new Vector2(-5, 5), new Vector2(5, 5) };
	public static readonly Vector2[] RedSpawns = { new Vector2(-17, -7), new Vector2(-13, -7), new Vector2(-14, -1) };
	public static readonly Vector2[] BlueSpawns = { new Vector2(17, -7), new Vector2(13, -7), new Vector2(14, -1) };
	public static readonly Vector2[] HillSpawns = { new Vector2(0, -7), new Vector2(-10, -1), new Vector2(10, -1), new Vector2(0, 5) };

	/// <summary>Avatar slots in AvatarManager order, and the names WinState shows for them.</summary>
	static readonly string[] AvatarSlots = { "Original", "Bunny", "Husky", "Panda", "Ram", "Lazarus", "Kibo", "Xian Yu", "Ceto" };

	public static WinState.GameType TypeOf(int scene)
	{
		switch (scene)
		{
			case 1: return WinState.GameType.KOTH;
			case 3: return WinState.GameType.TDM;
			case 4: return WinState.GameType.HeadHunter;
			case 6: return WinState.GameType.Soccer;
			case 7: return WinState.GameType.Juggernaut;
			case 8: return WinState.GameType.Tutorial;
			default: return WinState.GameType.Deathmatch;
		}
	}

	public static void Build(int scene)
	{
		WinState.GameType type = TypeOf(scene);

		// The match's keeper first, so its Start runs before the players'.
		WinState win = Kit.Add<WinState>(Kit.Obj("WinState"));
		win.gameType = type;

		BuildCamera();
		BuildMap(scene);

		GameObject music = Tagged(Kit.Obj("Music", null, 0, 0, -20), "Music-A");
		Kit.Sound(music, 120, true).Play();
		Kit.Add<MusicFade>(music);
		Kit.Rend(Kit.Obj("UserChange", null, -3.6f, 59, -10.8f), "Controller disconnected - press A for the menu");
		Kit.Rend(Kit.Obj("ControllerDC", null, -3.6f, 59, -12), "Reconnect the controller - press A");

		GameObject tut = Kit.Obj("Tutorial", null, -3.2f, 2, -12);
		Kit.Rend(tut, "How to play - press A to join");
		Kit.Anim(tut, "Tut", 1f, "TutBack", 1f);
		for (int i = 1; i <= 4; i++)
			Kit.Rend(Kit.Obj("Pl" + i, tut.transform, -4.5f + 3 * (i - 1), -3), "P" + i + " joined");

		// The counters above the heads, before the players (whose Awake finds them).
		TextMesh[] ps = new TextMesh[4];
		HoverAbove[] hovers = new HoverAbove[4];
		for (int i = 0; i < 4; i++)
		{
			ps[i] = Kit.Text("P" + (i + 1), null, "P" + (i + 1));
			hovers[i] = Kit.Add<HoverAbove>(ps[i].gameObject);
			hovers[i].headHunterTextures = Kit.Mats("Counter empty", "Counter full");
			GameObject counter = Kit.Obj("CrystalCounter", ps[i].transform, 0, 0.8f);
			Kit.Rend(counter, "Counter empty");
			TextMesh count = Kit.Text("CrystalCount", counter.transform);
			Kit.Rend(Kit.Obj("Shadow", count.transform, 0.05f, -0.05f, 0.1f), "Shadow");
		}

		Prefabs fx = new Prefabs();
		List<GameObject> players = new List<GameObject>();
		Vector2[] start = type == WinState.GameType.TDM || type == WinState.GameType.Soccer
			? new[] { RedSpawns[0], RedSpawns[1], BlueSpawns[0], BlueSpawns[1] }
			: new[] { SpawnPoints[0], SpawnPoints[1], SpawnPoints[2], SpawnPoints[3] };
		for (int i = 0; i < 4; i++)
		{
			GameObject p = BuildPlayer(i + 1, start[i], fx, ps[i].gameObject);
			hovers[i].Target = p.transform;
			players.Add(p);
		}

		ControllerManager cm = Kit.Add<ControllerManager>(Kit.Obj("ControllerManager"));
		cm.Player = players.ToArray();

		// WinState's own settings and prefabs.
		win.Ps = ps;
		win.playersInScene = players;
		win.CountDownEffect = new[] { TextEffect("CountDown3", "3", 1), TextEffect("CountDown2", "2", 1), TextEffect("CountDown1", "1", 1), TextEffect("CountDownFight", "FIGHT!", 1.5f) };
		win.SpawnEffect = Kit.Effect("SpawnEffect", 0.5f);
		win.HHScoreEffect = Kit.Effect("CrystalScoreEffect", 1);
		win.winRoundEffect = TextEffect("RoundWin", "ROUND WON!", 3);
		win.winGameEffect = TextEffect("GameWin", "VICTORY!", 5);
		win.goalEffect = TextEffect("GoalEffect", "GOAL!", 2);
		win.countDownSounds = Kit.Sounds("CountDownSound", win.transform, 3, "Round-A");
		win.TimerNumbers = Kit.Fill(5, i => Kit.Tex("Timer " + (i + 1)));
		win.TeamColours = Kit.Fill(4, i => Kit.Tex("Team colour " + i));
		win.pauseMenu = Kit.Tex("Pause menu");
		win.charIcons = Kit.Fill(9, i => Kit.Mat("Icon " + ((AvatarManager.avatarType)i)));
		if (type == WinState.GameType.KOTH || type == WinState.GameType.HeadHunter)
			win.objectives.Hill = HillPrefab();

		if (type == WinState.GameType.Soccer)
			BuildSoccer(win);
		if (type == WinState.GameType.Tutorial)
			BuildTargets(fx);
	}

	// ------------------------------------------------------------------ camera and its UI

	static void BuildCamera()
	{
		GameObject cam = Tagged(Kit.Obj("Main Camera", null, 0, 1, -20), "MainCamera");
		Camera c = Kit.Add<Camera>(cam);
		c.orthographicSize = 14;
		Kit.Add<CameraAdjuster>(cam);

		GameObject fade = Kit.Obj("FadeIn", cam.transform, 0, 0, 1);
		Kit.Rend(fade, "Darkener");
		Kit.Anim(fade, "TutDarkenerOpen", 0.5f, "TutDarkernerClose", 0.5f, "TutDarkernerEnd", 1f);

		string[] teams = { "RedTeamUI", "BlueTeamUI" };
		for (int t = 0; t < 2; t++)
		{
			GameObject ui = Kit.Obj(teams[t], cam.transform, t == 0 ? -12 : 12, 12, 2);
			GameObject one = Kit.Obj("1Player", ui.transform);
			Kit.Rend(Kit.Obj("P1t", one.transform, -2, 0), "Team icon");
			Kit.Text("Name", one.transform.FindChild("P1t"), "", 0, -1);
			TextMesh points = Kit.Text("points", one.transform, "0", 1, 0);
			Kit.Particles(points.gameObject);
			Kit.Text("shadow", points.transform, "0", 0.05f, -0.05f, 0.1f);
			Kit.Rend(Kit.Obj("P2t", ui.transform, -4, 0), "Team icon");
			Kit.Text("Name", ui.transform.FindChild("P2t"), "", 0, -1);
		}

		for (int i = 1; i <= 4; i++)
		{
			GameObject ui = Kit.Obj("P" + i + "UI", cam.transform, -15 + 10 * (i - 1), 12, 2);
			Kit.Rend(Kit.Obj("Graphic", ui.transform), "Icon");
			Kit.Text("Player", ui.transform, "", 1.5f, 0.5f);
			Kit.Particles(Kit.Text("Points", ui.transform, "0", 1.5f, -0.5f).gameObject);
		}
	}

	// ------------------------------------------------------------------ the map

	static void BuildMap(int scene)
	{
		GameObject map = Kit.Obj("GameMap", null, 0, 0, 20);
		Kit.Rend(map, "Map art (scene " + scene + ")");
		if (scene == 2)
		{
			GameObject beam = Kit.Obj("Beam", map.transform, 0, 0, -1);
			Kit.Add<Beam>(beam);
			Kit.Anim(beam, "Pulse", 1.5f);
			Kit.Particles(beam);
		}

		GameObject level = Kit.Obj("Level");
		for (int i = 0; i < Platforms.GetLength(0); i++)
		{
			float thick = i == 0 ? 2 : 1;
			GameObject box = Kit.Obj(i == 0 ? "Floor" : "Platform" + i, level.transform, Platforms[i, 0], Platforms[i, 1] - thick / 2, Depth);
			Kit.Rend(box, "Stone");
			BoxCollider col = Kit.Add<BoxCollider>(box);
			col.size = new Vector3(Platforms[i, 2], thick, 10);
		}

		Points("SpawnPoint", "SpawnPoint", SpawnPoints, level.transform);
		Points("RedSpawn", "Spawn/Red", RedSpawns, level.transform);
		Points("BlueSpawn", "Spawn/Blue", BlueSpawns, level.transform);
		Points("HillSpawn", "HillSpawn", HillSpawns, level.transform);

		// The wrap-around volume; tagged as a teleporter so the soccer ball registers with it too.
		GameObject border = Tagged(Kit.Obj("Border", null, 0, 1, Depth), "Border/Teleporter");
		Border b = Kit.Add<Border>(border);
		b.Type = Border.type.Volume;
		b.MapSize = new Vector3(60, 26, 13);
		b.teleportEffect = Kit.Effect("TeleportEffect", 0.5f);
	}

	static void Points(string name, string tag, Vector2[] where, Transform parent)
	{
		for (int i = 0; i < where.Length; i++)
			Tagged(Kit.Obj(name + (i + 1), parent, where[i].x, where[i].y, Depth), tag);
	}

	// ------------------------------------------------------------------ players

	/// <summary>The effects and skins the four players share.</summary>
	sealed class Prefabs
	{
		public readonly GameObject Ground = Kit.Effect("GroundEffect", 0.5f);
		public readonly GameObject Jump = Kit.Effect("JumpEffect", 0.5f);
		public readonly GameObject Dash = Kit.Effect("DashEffect", 0.4f);
		public readonly GameObject DashHit = Kit.Prefab("DashHitEffect", go => { Kit.Particles(go); Kit.Add<HitRotate>(go); Kit.Add<DieOverTime>(go).time = 1; });
		public readonly GameObject DashReady = Kit.Effect("DashReadyEffect", 0.5f);
		public readonly GameObject BlockReady = Follower("BlockReadyEffect", 0.5f);
		public readonly GameObject BlockUnready = Follower("BlockUnreadyEffect", 1f);
		public readonly GameObject ShieldUp = Kit.Effect("ShieldUpEffect", 0.5f);
		public readonly GameObject Crystal = CrystalPrefab();
		public readonly Avatar[] Avatars = new Avatar[9];

		public Prefabs()
		{
			for (int i = 0; i < 9; i++)
			{
				string n = AvatarSlots[i], id = n.Replace(" ", "");
				Avatars[i] = new Avatar
				{
					name = n,
					Dash = Kit.Mat(n + " Dash"), Fall = Kit.Mat(n + " Fall"), Idle = Kit.Mat(n + " Idle"),
					Jump = Kit.Mat(n + " Jump"), Run = Kit.Mat(n + " Run"), Trail = Kit.Mat(n + " Trail"),
					DeathAni = Kit.Effect(id + "Death", 1),
					Shield = Follower(id + "Shield", 1),
					Taunt = Follower(id + "Taunt", 2),
				};
			}
		}
	}

	/// <summary>An effect that keeps to the object ShieldPosScript follows and then removes itself.</summary>
	static GameObject Follower(string name, float life)
	{
		return Kit.Prefab(name, go =>
		{
			Kit.Particles(go);
			Kit.Add<ShieldPosScript>(go);
			Kit.Add<DieOverTime>(go).time = life;
		});
	}

	static GameObject BuildPlayer(int n, Vector2 at, Prefabs fx, GameObject hover)
	{
		GameObject p = Tagged(Kit.Obj("Player" + n, null, at.x, at.y, Depth), "Player");
		CharacterController cc = Kit.Add<CharacterController>(p);
		cc.height = 2;
		cc.radius = 0.5f;
		CharacterMotor motor = Kit.Add<CharacterMotor>(p);
		motor.jumping.baseHeight = 2;
		motor.jumping.extraHeight = 3;

		CharacterMoveScript2D move = Kit.Add<CharacterMoveScript2D>(p);
		move.speed = 12;
		move.assignedPLayer = n;
		move.GroundEffect = fx.Ground;
		move.JumpEffect = fx.Jump;
		move.SoundEffects = Kit.Sounds("StepSound", p.transform, 1, "Movement-A");

		DashAndBlock db = Kit.Add<DashAndBlock>(p);
		db.assignedPLayer = n;
		db.controllerCompTwo = cc;
		db.DashValues.DashSpeed = 40;
		db.DashValues.DashDuration = 0.25f;
		db.DashValues.DashStunDuration = 1;
		db.DashValues.hitRadius = 1.5f;
		db.DashValues.DashEffect = fx.Dash;
		db.DashValues.DashHitEffect = fx.DashHit;
		db.DashValues.DashReadyEffect = fx.DashReady;
		db.DashValues.dashEndEFX = Kit.Sound(Tagged(Kit.Obj("DashEndSound", p.transform), "Action-A"));
		db.DashValues.dashMidEFX = Kit.Sound(Tagged(Kit.Obj("DashMidSound", p.transform), "Action-A"));
		db.BlockValues.ShieldUpEffect = fx.ShieldUp;
		db.BlockValues.BlockReadyEffect = fx.BlockReady;
		db.BlockValues.BlockUnreadyEffect = fx.BlockUnready;
		db.BlockValues.ShieldPosition = Kit.Obj("ShieldPosition", p.transform, 0, 0, -0.5f).transform;
		db.BlockValues.ShieldPrefab = fx.Avatars[0].Shield;
		db.BlockValues.BashForce = 20;
		db.DeathAnimation = fx.Avatars[0].DeathAni;
		db.CrystalPrefab = fx.Crystal;
		db.SoundEffects = Kit.Sounds("HitSound", p.transform, 3);
		db.DashSounds = Kit.Sounds("DashSound", p.transform, 3);
		db.BlockSounds = Kit.Sounds("BlockSound", p.transform, 3);
		db.ThingsToDestroyOnDeath.Add(hover);

		GameObject trail = Kit.Obj("Trail", p.transform);
		AvatarManager am = Kit.Add<AvatarManager>(p);
		am.AvatarType = AvatarManager.avatarType.Original;
		am.trail = Kit.Add<TrailRenderer>(trail);
		am.avatars = fx.Avatars;
		string[] sheets = { "Dash", "Fall", "Idle", "Jump", "Run" };
		am.spriteManagers = new GameObject[5];
		LinkedSpriteManager[] lsm = new LinkedSpriteManager[5];
		for (int i = 0; i < 5; i++)
		{
			am.spriteManagers[i] = Kit.Obj(sheets[i] + "Sprites", p.transform);
			lsm[i] = Kit.Add<LinkedSpriteManager>(am.spriteManagers[i]);
		}

		// 0 the start pose (idle sheet, shown until the first move), 1 idle, 2 run, 3 fall, 4 jump,
		// 5 dash: the indices the movement and dash scripts play.
		SpriteAnimationManager sam = Kit.Add<SpriteAnimationManager>(p);
		sam.client = p;
		sam.manager = lsm[2];
		string[] names = { "Spawn", "Idle", "Run", "Fall", "Jump", "Dash" };
		int[] sheet = { 2, 2, 4, 1, 3, 0 };
		sam.SpriteAnimations = new SpriteData[6];
		for (int i = 0; i < 6; i++)
			sam.SpriteAnimations[i] = new SpriteData
			{
				AnimationName = names[i], client = p, manager = lsm[sheet[i]],
				WorldWidth = 3, WorldHeight = 3, FrameRate = 12, FrameRateActual = 12,
			};
		return p;
	}

	static GameObject CrystalPrefab()
	{
		return Kit.Prefab("Crystal", go =>
		{
			Kit.Rend(go, "Crystal");
			CrystalScript cs = Kit.Add<CrystalScript>(go);
			cs.PickUpEffect = Kit.Effect("CrystalPickUp", 0.5f);
			Rigidbody rb = Kit.Add<Rigidbody>(go);
			rb.mass = 20;
			rb.drag = 0.5f;
			Kit.Add<SphereCollider>(go).radius = 0.4f;
			GameObject glow = Kit.Obj("Glow", go.transform);
			Kit.Particles(glow);
			Kit.Add<TrailRenderer>(glow);
		});
	}

	// ------------------------------------------------------------------ mode objects

	/// <summary>The hill: a root showing its state, and the tagged trigger zone under it.</summary>
	static GameObject HillPrefab()
	{
		return Kit.Prefab("Hill", go =>
		{
			Kit.Rend(go, "Hill free");
			GameObject zone = Tagged(Kit.Obj("HillZone", go.transform), "Hill");
			BoxCollider box = Kit.Add<BoxCollider>(zone);
			box.isTrigger = true;
			box.size = new Vector3(5, 3, 6);
			KOTHScript k = Kit.Add<KOTHScript>(zone);
			k.States = Kit.Mats("Hill free", "Hill contested");
			k.changeToContested = Kit.Obj("Contested", zone.transform);
			Kit.Particles(k.changeToContested);
			k.changeToNotContested = Kit.Obj("NotContested", zone.transform);
			Kit.Particles(k.changeToNotContested);
		});
	}

	static void BuildSoccer(WinState win)
	{
		GameObject ball = Tagged(Kit.Obj("Ball", null, 0, -5, Depth), "Other/Ball");
		Kit.Rend(ball, "Ball");
		Rigidbody rb = Kit.Add<Rigidbody>(ball);
		rb.drag = 0.3f;
		Kit.Add<SphereCollider>(ball).radius = 0.5f;
		CrystalScript cs = Kit.Add<CrystalScript>(ball);
		cs.isBall = true;
		cs.ballHitSpeed = 14;
		cs.PickUpEffect = Kit.Effect("BallHitEffect", 0.5f);
		Kit.Anim(ball, "BallFire", 0.8f);
		Kit.Add<RandomSoundOnStart>(ball).sounds = Kit.Sounds("KickSound", ball.transform, 3);
		GameObject fire = Kit.Obj("BallTrail", ball.transform);
		Kit.Particles(fire);
		Kit.Add<TrailRenderer>(fire);

		// A goal is named for the team it scores for: red scores in the right goal, blue in the left.
		win.goals = new[] { Goal("RedGoal", Border.GoalType.Red, 19), Goal("BlueGoal", Border.GoalType.Blue, -19) };
	}

	static Border Goal(string name, Border.GoalType team, float x)
	{
		GameObject go = Tagged(Kit.Obj(name, null, x, -6, Depth), "Border/Teleporter");
		Kit.Rend(go, name);
		Border b = Kit.Add<Border>(go);
		b.Type = Border.type.Goal;
		b.goalType = team;
		b.MapSize = new Vector3(2, 4, 13);
		b.eliminateMomentum = true;
		b.teleportEffect = Kit.Effect("GoalBurst", 0.5f);
		// The marker child is where the ball comes back after a goal.
		Kit.Obj("BallReturn", go.transform, -x, 2);
		return b;
	}

	/// <summary>
	/// Tutorial targets: Enemy-tagged dummies a dash can kill. A hit calls the target's DashAndBlock
	/// Kill, which counts the death under its player number, so each target carries one (1-4) and
	/// the movement parts Kill resets; they float (no gravity) and read no pad.
	/// </summary>
	static void BuildTargets(Prefabs fx)
	{
		Vector2[] where = { new Vector2(-6, -6.5f), new Vector2(12, -0.5f), new Vector2(0, 6) };
		for (int i = 0; i < where.Length; i++)
		{
			GameObject t = Tagged(Kit.Obj("Target" + (i + 1), null, where[i].x, where[i].y, Depth), "Enemy");
			Kit.Rend(t, "Target dummy");
			CharacterMotor motor = Kit.Add<CharacterMotor>(t);
			motor.movement.gravity = 0;
			motor.movement.maxFallSpeed = 0;
			Kit.Add<CharacterMoveScript2D>(t);
			DashAndBlock db = Kit.Add<DashAndBlock>(t);
			db.assignedPLayer = i + 1;
			db.DeathAnimation = fx.Avatars[0].DeathAni;
		}
	}

	// ------------------------------------------------------------------ helpers

	static GameObject Tagged(GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	/// <summary>An effect showing a word (the countdown numbers, round and match wins).</summary>
	static GameObject TextEffect(string name, string text, float life)
	{
		return Kit.Prefab(name, go =>
		{
			Kit.Rend(go);
			go.AddComponent<TextMesh>().text = text;
			Kit.Particles(go);
			Kit.Add<DieOverTime>(go).time = life;
		});
	}
}
