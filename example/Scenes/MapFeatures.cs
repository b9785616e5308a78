// The map features of scenes 2 and 3, placed as the designer placed them around the arena (which
// keeps its fighting area and spawn points within x -20..20, floor top at y -8, players at z 13.5,
// inside the wrap-around Border of x -30..30). The features sit beside the fighting area, x 21..29
// on each side, on floors of their own at the arena's two heights (the floor, top -8, and the side
// platforms, top -2). What a dash breaks is reached by dashing back toward the arena, where the
// dash ends.
//   right ground: the Rock, the blocking ring, the right teleporter (to the upper left)
//   left ground:  the taunt zone, the left teleporter (to the upper right)
//   upper left:   the death zones, walking out from the teleporter's end: timed, triggered, constant
//   upper right:  two partner switches under their ready lamps, the platform and machine they start
using UnityEngine;

public static class MapFeatures
{
	const float Z = ArenaScene.Depth;
	const float Ground = -8f;
	const float Ledge = -2f;

	public static void Build()
	{
		Transform root = Kit.Obj("MapFeatures").transform;

		Floor("FeatureFloorLeft", root, -25, Ground, 10);
		Floor("FeatureFloorRight", root, 25, Ground, 10);
		Floor("LedgeLeft", root, -25, Ledge, 8);
		Floor("LedgeRight", root, 25, Ledge, 8);

		GameObject flash = Kit.Effect("TeleportFlash", 0.5f);
		Teleporter("TeleporterRight", root, 28.5f, Ground, flash, -22, Ledge);
		Teleporter("TeleporterLeft", root, -28.5f, Ground, flash, 28, Ledge);

		Zone("DeathZoneTimed", root, -24, DeathZone.Options.timed);
		Zone("DeathZoneTriggered", root, -26, DeathZone.Options.triggered);
		Zone("DeathZoneConstant", root, -28, DeathZone.Options.constant);

		Rock(root);
		Switches(root);
		Ring(root);
		TauntZone(root);
	}

	/// <summary>A box collider of that size on the object, solid or a trigger.</summary>
	static BoxCollider Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider box = Kit.Add<BoxCollider>(go);
		box.size = new Vector3(width, height, 2);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A solid floor of that width whose top is at y top.</summary>
	static void Floor(string name, Transform root, float x, float top, float width)
	{
		GameObject floor = Kit.Obj(name, root, x, top - 0.5f, Z);
		Kit.Rend(floor, "Stone");
		Box(floor, width, 1, false);
	}

	/// <summary>
	/// A teleporter standing on the floor at y floor, 2 wide and 3 high; its child marker, placed
	/// on the floor at (toX, toFloor), becomes the target.
	/// </summary>
	static void Teleporter(string name, Transform root, float x, float floor, GameObject effect, float toX, float toFloor)
	{
		GameObject tp = Kit.Obj(name, root, x, floor + 1.5f, Z);
		tp.tag = "Border/Teleporter";
		Kit.Rend(tp, "TeleporterGlow");
		Border border = Kit.Add<Border>(tp);
		border.Type = Border.type.Teleporter;
		border.MapSize = new Vector3(2, 3, Z);
		border.teleportEffect = effect;
		GameObject marker = Kit.Obj(name + "Target", tp.transform);
		marker.transform.position = new Vector3(toX, toFloor + 1, Z);
	}

	static void Zone(string name, Transform root, float x, DeathZone.Options mode)
	{
		GameObject zone = Kit.Obj(name, root, x, Ledge + 1, Z);
		Kit.Rend(zone, "Spikes");
		Box(zone, 1.5f, 2, true);
		DeathZone dz = Kit.Add<DeathZone>(zone);
		dz.mode = mode;
		dz.timeDeadly = 1;
		dz.pulseInterval = 2;
	}

	/// <summary>A breakable with its graphic as first child, a dust effect and a break sound.</summary>
	static Destructable Breakable(string name, Transform root, float x, float y, string gfxMaterial)
	{
		GameObject go = Kit.Obj(name, root, x, y, Z);
		Box(go, 1, 2, true);
		Kit.Sound(go);
		GameObject gfx = Kit.Obj(name + "Gfx", go.transform);
		Kit.Rend(gfx, gfxMaterial);
		Destructable d = Kit.Add<Destructable>(go);
		d.gfx = gfx;
		d.dieEffect = Kit.Effect(name + "Dust");
		d.partners = new Destructable[0];
		d.readies = new ToggleTexture[0];
		return d;
	}

	/// <summary>The Rock on the right ground: a dash breaks it, its own animation crumbles it.</summary>
	static void Rock(Transform root)
	{
		Destructable rock = Breakable("Rock", root, 21.5f, Ground + 1, "Rock");
		rock.platform = Kit.Anim(rock.gameObject, "RockCrumble", 1f);
		rock.animationName = "RockCrumble";
		GameObject sparks = Kit.Obj("RockSparks", rock.transform);
		rock.triggerPart = Kit.Particles(sparks);
	}

	/// <summary>
	/// Two switches on the upper right that need each other: when both are broken the platform
	/// rises, the machine starts and the ready lamps go out.
	/// </summary>
	static void Switches(Transform root)
	{
		GameObject platform = Kit.Obj("SwitchPlatform", root, 25, 3, Z);
		Kit.Rend(platform, "Platform");
		Box(platform, 4, 0.5f, false);
		Animation rise = Kit.Anim(platform, "PlatformRise", 2f);
		GameObject machine = Kit.Obj("SwitchMachine", root, 25, 6, Z);
		Kit.Rend(machine, "Machine");
		Animation machineAnim = Kit.Anim(machine, "MachineIdle", 1f, "MachineGo", 2f);

		ToggleTexture[] lamps = new ToggleTexture[2];
		Destructable[] switches = new Destructable[2];
		float[] xs = { 26, 23.5f };
		for (int i = 0; i < 2; i++)
		{
			switches[i] = Breakable("Switch" + (i + 1), root, xs[i], Ledge + 1, "Switch");
			GameObject lamp = Kit.Obj("ReadyLamp" + (i + 1), root, xs[i], Ledge + 3, Z);
			Kit.Rend(lamp, "LampReady");
			lamps[i] = Kit.Add<ToggleTexture>(lamp);
			lamps[i].readyMaterial = lamp.GetComponent<Renderer>().material;
			lamps[i].unreadyMaterial = Kit.Mat("LampUnready");
		}
		for (int i = 0; i < 2; i++)
		{
			Destructable s = switches[i];
			s.needAllPartners = true;
			s.partners = new[] { switches[1 - i] };
			s.readies = lamps;
			s.platform = rise;
			s.animationName = "PlatformRise";
			s.twoAnis = true;
			s.secondPl = machineAnim;
		}
	}

	/// <summary>The blocking ring on the right ground, with its particle effect.</summary>
	static void Ring(Transform root)
	{
		GameObject ring = Kit.Obj("Drejehummer", root, 24.5f, Ground + 1.5f, Z);
		Kit.Rend(ring, "RingMarks");
		Box(ring, 4, 3, true);
		Kit.Add<Drejehummer>(ring);
		Kit.Particles(Kit.Obj("Hummerpartikler", ring.transform, 0, 2));
	}

	/// <summary>The taunt zone on the left ground; its surprise drops from above it once.</summary>
	static void TauntZone(Transform root)
	{
		GameObject zone = Kit.Obj("TauntZone", root, -23, Ground + 1.5f, Z);
		Box(zone, 4, 3, true);
		Dirty dirty = Kit.Add<Dirty>(zone);
		dirty.spawnPosition = new Vector3(-23, 2, Z);
		dirty.prefb = Kit.Prefab("DirtySurprise", go =>
		{
			Kit.Rend(go, "Surprise");
			Kit.Particles(go);
		});
	}
}
