// The map features of scenes 2 and 3 and the tools: one test each, then the rules they rest
// on. Matches are reached through the menu (Match.Play); the tools scene is loaded
// directly.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FeatureTests
{
	/// <summary>
	/// Every position the tests build or expect uses this depth as z, so an exact Vector3
	/// comparison depends on it.
	/// </summary>
	const float Z = ArenaScene.Depth;

	static T Find<T>(string name) where T : class { return Harness.Find<T>(name); }

	/// <summary>Runs frames and returns what they logged.</summary>
	static string Logged(float seconds)
	{
		// The log's length is read before waiting, so the substring taken afterwards holds only
		// the text those frames wrote.
		int from = Harness.Log.GetStringBuilder().Length;
		Host.Wait(seconds);
		return Harness.Log.ToString().Substring(from);
	}

	static void Tap(string key)
	{
		// The key is held for 0.1 s and then released for another 0.1 s, so two taps in a row
		// register as two separate presses.
		Host.Key(key, true);
		Host.Wait(0.1f);
		Host.Key(key, false);
		Host.Wait(0.1f);
	}

	/// <summary>A crystal-like object (particles and a trail) registered with a border.</summary>
	static Transform Registered(string border, float x, float y)
	{
		// Registering through IncreaseArray is what makes a border act on this object; the goal
		// test's unregistered stray shows that a plain object is left alone.
		GameObject thing = Kit.Obj("Thing", null, x, y, Z);
		Kit.Particles(thing);
		Kit.Add<TrailRenderer>(thing);
		Find<Border>(border).IncreaseArray(thing);
		return thing.transform;
	}

	/// <summary>The map reached through the menu, past its first frame (every Start has run).</summary>
	static WinState Play(int scene, int pads)
	{
		WinState win = Match.Play(scene, pads);
		Host.Wait(Engine.FrameTime);
		return win;
	}

	/// <summary>Within the 0.05 a disabled player still sinks in its first frame off the ground.</summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.06f, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// Counts by exact name over all scene objects with no activity filter, so inactive clones are
	/// counted too.
	/// </summary>
	static int Count(string name) { return Engine.SceneObjects.Count(go => go.name == name); }

	// ------------------------------------------------------------------ features and tools

	[Fact]
	public void ADashBreaksTheRockAndShakesTheCamera()
	{
		// Standing at x 21.5 for 0.2 s must leave the rock whole; only the dash that follows the
		// move to x 24 breaks it.
		Match.Fight(2, 2);
		Destructable rock = Find<Destructable>("Rock");
		Match.Place(1, 21.5f, -7);
		Host.Wait(0.2f);
		Assert.False(rock.DidThings());

		Match.Place(1, 24, -7);
		Host.Wait(0.2f);
		Match.Dash(1, -1, 0, 0.05f);
		Assert.True(rock.DidThings());
		Assert.True(rock.GetComponent<Animation>().IsPlaying("RockCrumble"));
		Assert.False(Find<Renderer>("RockGfx").enabled);
		Assert.True(rock.GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(Camera.main.GetComponent<iTween>());
		Assert.Equal(1, Count("RockDust(Clone)"));
		// The sparks are checked only after another 0.2 s, not in the frame the rock breaks.
		Host.Wait(0.2f);
		Assert.True(Find<ParticleSystem>("RockSparks").isPlaying);
	}

	[Fact]
	public void GUIJumpShowsTheFrameRatePausesOnQAndLeavesOnW()
	{
		WinState win = Play(2, 2);
		Host.Wait(0.1f);
		// The text is one over the frame time; a frame time of 0.02 would show "GUI: 50".
		Assert.Contains("GUI: " + (1 / Engine.FrameTime), Host.Show());

		Tap("Q");
		Assert.True(win.paused);
		Assert.Equal(0f, Time.timeScale);
		Tap("Q");
		Assert.False(win.paused);

		// Leaving on W must undo the pause as well: level 0, all four playingPlayers false, as in
		// a new bool[4], and timeScale back at 1.
		Tap("W");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(new bool[4], Global.playingPlayers);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RightTriggerSetsTheSpeedOfClip01()
	{
		Harness.Fresh(9);
		Host.Attach(1);
		AnimationState clip = Find<Animation>("InputTester")["01"];
		Host.Wait(0.5f);
		Assert.True(clip.enabled);

		Host.Pad(1, "RightTrigger", 0.5f);
		Host.Wait(1);
		Assert.Equal(0.5f, clip.speed);
	}

	[Fact]
	public void DebugMyRotationLogsTheRotationEveryFrame()
	{
		Harness.Fresh(9);
		Transform turned = GameObject.Find("DebugMyRotation").transform;
		string log = Logged(3 * Engine.FrameTime);
		// Splitting on the rotation's text gives one more piece than there are matches, so three
		// frames give four pieces.
		Assert.Equal(3, log.Split(turned.rotation.ToString()).Length - 1);

		// Euler(0, 0, 90) is a 45° half-angle about z, so its text is (0.0, 0.0, 0.7, 0.7); F1
		// rounding means only a turn this large is sure to change the logged text.
		turned.rotation = Quaternion.Euler(0, 0, 90);
		Assert.Contains(turned.rotation.ToString(), Logged(Engine.FrameTime));
	}

	[Fact]
	public void PreciseAniPlaysItsSheetThroughTheManager()
	{
		Harness.Fresh(9);
		SpriteManager manager = Find<SpriteManager>("SpriteSheet");
		// The sheet is checked one frame later, and exactly one sprite must be registered with the
		// manager by then.
		Host.Wait(Engine.FrameTime);
		Sprite sprite = Assert.Single(manager.Sprites);
		Assert.Same(GameObject.Find("PreciseAni"), sprite.client);
		Assert.Equal("Walk", sprite.CurrentAnimation);
	}

	[Theory]
	[InlineData(0, AvatarManager.avatarType.Bunny)]
	[InlineData(1, AvatarManager.avatarType.Husky)]
	[InlineData(2, AvatarManager.avatarType.Panda)]
	[InlineData(3, AvatarManager.avatarType.Ram)]
	public void AssignPlayerAvatarsSkinsAConnectedPlayer(int avatar, AvatarManager.avatarType skin)
	{
		WinState win = Play(2, 2);
		// The second argument is the zero-based slot: 1 is the second player, whose entry is
		// playerAvatars[1].
		Find<ControllerManager>("ControllerManager").AssignPlayerAvatars(avatar, 1, true);
		AvatarManager am = Match.P(2).GetComponent<AvatarManager>();
		Assert.Equal(skin, am.AvatarType);
		Assert.Equal(avatar, win.playerAvatars[1]);
		string name = am.avatars[am.usedAvatar].name;
		Assert.Equal(skin.ToString(), name);
		// The materials are named after the avatar, so Husky must give "Husky Idle" on sprite
		// manager 2 and "Husky Trail" on the trail.
		Assert.Equal(name + " Idle", am.spriteManagers[2].GetComponent<LinkedSpriteManager>().material.name);
		Assert.Equal(name + " Trail", am.trail.material.name);
	}

	// ------------------------------------------------------------------ the map features' rules

	[Theory]
	[InlineData(30.5f, -7f, -29.95f, -7f)]
	[InlineData(-30.5f, -7f, 29.95f, -7f)]
	[InlineData(5f, 14.5f, 5f, -11.95f)]
	[InlineData(5f, -12.5f, 5f, 13.95f)]
	public void TheBorderWrapsAPlayerFromEachEdgeToTheOpposite(float x, float y, float toX, float toY)
	{
		Play(2, 2);
		// Leaving at x 30.5 should arrive at x -29.95 with y unchanged, and leaving at y 14.5
		// should arrive at y -11.95; Near allows 0.06 either way.
		Match.Place(1, x, y);
		Host.Wait(Engine.FrameTime);
		Near(new Vector3(toX, toY, Z), Match.At(1));
		// The trail is expected to be off right after the jump.
		Assert.False(Match.P(1).GetComponent<AvatarManager>().trail.enabled);
	}

	[Theory]
	[InlineData(27.5f, -6.5f, false)]
	[InlineData(29.5f, -6.5f, false)]
	[InlineData(28.5f, -8f, false)]
	[InlineData(28.5f, -5f, false)]
	[InlineData(27.51f, -6.5f, true)]
	public void ATeleporterTakesOnlyWhatIsStrictlyInside(float x, float y, bool moved)
	{
		Play(2, 2);
		Transform thing = Registered("TeleporterRight", x, y);
		Host.Wait(Engine.FrameTime);
		// The data put the box's edges at x 27.5 and 29.5 and at y -8 and -5, and an object
		// exactly on an edge stays put; 27.51 is just inside and goes to (-22, -1).
		Assert.Equal(moved ? new Vector3(-22, -1, Z) : new Vector3(x, y, Z), thing.position);
		// One teleport must spawn exactly two flashes; a stay spawns none.
		Assert.Equal(moved ? 2 : 0, Count("TeleportFlash(Clone)"));
	}

	[Fact]
	public void AGoalMovesOnlyRegisteredObjects()
	{
		Play(6, 2);
		Transform thing = Registered("RedGoal", 19, -6);
		// The registered thing also gets a Rigidbody; the stray and the player stand at the same
		// spot but neither is registered, so both must stay put.
		Kit.Add<Rigidbody>(thing.gameObject);
		GameObject stray = Kit.Obj("Stray", null, 19, -6, Z);
		Match.Place(1, 19, -6);
		Host.Wait(Engine.FrameTime);
		Assert.Equal(new Vector3(0, -4, Z), thing.position);
		Assert.Equal(new Vector3(19, -6, Z), stray.transform.position);
		Near(new Vector3(19, -6, Z), Match.At(1));
	}

	[Fact]
	public void TheTimedZoneIsDeadlyOneSecondInThree()
	{
		Match.Fight(2, 2);
		float zone = GameObject.Find("DeathZoneTimed").transform.position.x;
		// The zone's timing is read from level load, so the fight must have started about 5 s
		// after load for the checks below to land where they do.
		Assert.InRange(Time.timeSinceLevelLoad, 4.5f, 5.5f);
		Match.Place(1, zone, -1);
		// The player is alive at about 5.8 s and dead by about 6.2 s. After a respawn at 8.3 s it
		// is alive at 8.9 s and dead by 9.3 s, so the deadly second comes round every three
		// seconds.
		Host.Wait(0.8f);
		Assert.True(Match.P(1).activeInHierarchy);
		Host.Wait(0.4f);
		Assert.False(Match.P(1).activeInHierarchy);

		Host.Wait(2.1f);
		Assert.True(Match.P(1).activeInHierarchy);
		Match.Place(1, zone, -1);
		Host.Wait(0.6f);
		Assert.True(Match.P(1).activeInHierarchy);
		Host.Wait(0.4f);
		Assert.False(Match.P(1).activeInHierarchy);
	}

	[Theory]
	[InlineData("DeathZoneConstant", false, true)]
	[InlineData("DeathZoneTriggered", false, false)]
	[InlineData("DeathZoneTriggered", true, true)]
	public void TheOtherZonesKillByTheirMode(string zone, bool triggered, bool kills)
	{
		Match.Fight(2, 2);
		// The field name triggereded is used as the script declares it; the triggered zone kills
		// only when it is set.
		Find<DeathZone>(zone).triggereded = triggered;
		Match.Place(1, GameObject.Find(zone).transform.position.x, -1);
		Host.Wait(0.2f);
		Assert.Equal(!kills, Match.P(1).activeInHierarchy);
		// A zone's kill is one death.
		Assert.Equal(kills ? 1 : 0, Harness.Find<WinState>("WinState").playerDeaths[0]);
	}

	[Fact]
	public void PartnerSwitchesNeedEachOther()
	{
		Match.Fight(2, 2);
		Destructable one = Find<Destructable>("Switch1"), two = Find<Destructable>("Switch2");
		Animation platform = Find<Animation>("SwitchPlatform");
		Renderer lamp = Find<Renderer>("ReadyLamp1");
		Match.Place(1, 24.8f, -1);
		Host.Wait(0.2f);
		// Switch2 alone must not raise the platform, and lamp 1 reads LampReady while the partner
		// switch is still waiting.
		Match.Dash(1, -1);
		Assert.True(two.DidThings());
		Assert.False(platform.isPlaying);
		Assert.Equal("LampReady", lamp.material.name);

		Host.Wait(1);
		Match.Place(1, 27.5f, -1);
		Host.Wait(0.2f);
		// Switch1 is hit after a 1 s wait. That raises the platform, starts the machine, turns
		// both lamps to LampUnready and hides Switch1's graphic.
		Match.Dash(1, -1, 0, 0.1f);
		Assert.True(one.DidThings());
		Assert.True(platform.IsPlaying("PlatformRise"));
		Assert.True(Find<Animation>("SwitchMachine").IsPlaying("MachineGo"));
		Assert.Equal("LampUnready", lamp.material.name);
		Assert.Equal("LampUnready", Find<Renderer>("ReadyLamp2").material.name);
		Assert.False(Find<Renderer>("Switch1Gfx").enabled);
	}

	[Fact]
	public void BreakablesOfALeftMatchHearNoLaterRespawn()
	{
		// Scene 2 left for the menu (W), then a King of the hill round won: its respawn.
		Match.Fight(2, 2);
		Tap("W");
		WinState win = Match.Choose(1, 2);
		Host.Wait(5);
		Vector3 h = GameObject.Find("Hill(Clone)").transform.position;
		Match.Place(1, h.x, h.y);
		// Standing on the hill for 10 s must finish the round with one win for player 1, and the
		// hill must still exist after that round's respawn.
		Host.Wait(10);
		Assert.Equal(new[] { 1, 0, 0, 0 }, win.playerWins);
		Assert.NotNull(GameObject.Find("Hill(Clone)"));
	}

	[Fact]
	public void ARoundRespawnInTeamDeathmatchResetsTheBrokenRock()
	{
		Match.Fight(3, 2);
		Destructable rock = Find<Destructable>("Rock");
		Match.Place(1, 24, -7);
		Host.Wait(0.2f);
		Match.Dash(1, -1, 0, 1.5f);
		Assert.True(rock.DidThings());

		Match.Place(1, -3, -7);
		Match.Place(2, 0, -7);
		Host.Wait(0.1f);
		// Player 1 dashes into player 2, who stands 3 units away; the resulting kill starts a
		// round respawn, and after 4 s that respawn must have restored the rock and its graphic.
		Match.Dash(1, 1);
		Assert.False(Match.P(2).activeInHierarchy);
		Host.Wait(4);
		Assert.False(rock.DidThings());
		Assert.True(Find<Renderer>("RockGfx").enabled);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(4, true)]
	public void TheRingNeedsFourBlockers(int blockers, bool plays)
	{
		Match.Fight(2, 4);
		ParticleSystem hummer = Find<ParticleSystem>("Hummerpartikler");
		for (int n = 1; n <= 4; n++)
			Match.Place(n, 23 + n * 0.5f, -7);
		Host.Wait(0.2f);
		Match.Tap(Enumerable.Range(1, blockers).ToArray(), "LeftBumper", after: 0);
		Assert.Equal(plays, hummer.isPlaying);
		Match.Place(1, 15, -7);
		// The check at 29.5 s shows the ring still playing after a successful block, and by 30 s
		// it has stopped.
		Host.Wait(29.5f);
		Assert.Equal(plays, hummer.isPlaying);
		Host.Wait(0.5f);
		Assert.False(hummer.isPlaying);
		// Player 1 left the ring while it played: three are inside now.
		Match.Tap(new[] { 1, 2, 3, 4 }, "LeftBumper", after: 0);
		Assert.False(hummer.isPlaying);
	}

	[Fact]
	public void TheTauntZoneSpawnsItsSurpriseOnce()
	{
		Match.Fight(2, 4);
		for (int n = 1; n <= 4; n++)
			Match.Place(n, -24.5f + n * 0.5f, -7);
		Host.Wait(0.3f);
		// Any three (maxIntruders) of the four taunting are enough.
		Match.Tap(new[] { 1, 2, 4 }, "Action4", after: 0);
		Assert.Equal(1, Count("DirtySurprise(Clone)"));
		Assert.Equal(new Vector3(-23, 2, Z), Host.FindAny("DirtySurprise(Clone)").transform.position);
		Host.Wait(2.5f);
		// A second taunt by all four, 2.5 s later, must not spawn another surprise.
		Match.Tap(new[] { 1, 2, 3, 4 }, "Action4", after: 0);
		Assert.Equal(1, Count("DirtySurprise(Clone)"));
	}

	// ------------------------------------------------------------------ the sprite and avatar rules

	[Fact]
	public void AssignPlayerAvatarsDisablesADisconnectedPlayer()
	{
		WinState win = Play(2, 2);
		int before = Harness.Field<int>(win, "playerAmount");
		Find<ControllerManager>("ControllerManager").AssignPlayerAvatars(1, 1, false);
		// A disconnected slot turns off both the player and the object named P2. It also lowers
		// playerAmount by one and leaves that slot's avatar at 0.
		Assert.False(Match.P(2).activeInHierarchy);
		Assert.False(Host.FindAny("P2").activeInHierarchy);
		Assert.Equal(before - 1, Harness.Field<int>(win, "playerAmount"));
		Assert.Equal(0, win.playerAvatars[1]);
	}

	[Fact]
	public void PlayerSpritesShowOneAnimationAtATime()
	{
		Play(2, 2);
		SpriteAnimationManager sam = Match.P(1).GetComponent<SpriteAnimationManager>();
		Assert.True(sam.IsPlaying(0));
		// Playing index 2 must leave only sprite 2 playing and visible; the other five are hidden.
		sam.Play(2);
		Assert.Equal(new[] { false, false, true, false, false, false }, sam.SpriteAnimations.Select(d => d.IsPlaying));
		Assert.Equal(new[] { true, true, false, true, true, true }, sam.SpriteAnimations.Select(d => Harness.Field<Sprite>(d, "clientSprite").hidden));
		sam.Stop(2);
		Assert.False(sam.IsPlaying());
		sam.Play(5);
		// Stop with no index must stop whatever is playing, here index 5.
		sam.Stop();
		Assert.False(sam.IsPlaying());
	}

	[Fact]
	public void SpriteResetsRebuildEverySprite()
	{
		Play(2, 2);
		SpriteAnimationManager sam = Match.P(1).GetComponent<SpriteAnimationManager>();
		Func<int, Sprite> shown = i => Harness.Field<Sprite>(sam.SpriteAnimations[i], "clientSprite");
		Sprite first = shown(0);

		sam.ResetOffset(new Vector3(0, 1, 0));
		// The reset replaces the sprite objects rather than moving them. Every new sprite carries
		// offset (0, 1, 0), and only animation 0 plays afterwards.
		Assert.NotSame(first, shown(0));
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(new Vector3(0, 1, 0), shown(i).offset));
		Assert.Equal(new[] { true, false, false, false, false, false }, sam.SpriteAnimations.Select(d => d.IsPlaying));

		sam.setSpeedScale(0.5f);
		// After two calls with 0.5 the rate must be 3 frames per second. At that rate 0.35 s is
		// 1.05 frames, so frame 1 is showing.
		sam.setSpeedScale(0.5f);
		Assert.All(sam.SpriteAnimations, d => Assert.Equal(3f, d.FrameRateActual));
		Host.Wait(0.35f);
		Assert.Equal(1, shown(0).CurrentFrame);

		sam.ResetWorldDimentions(new Vector3(2, 4, 0));
		// The new size applies only on the next frame; until then sprite 1 keeps width 3.
		// Afterwards sprites 0 to 4 are 2 wide, sprite 5 stays 3 wide, and the height is 4.
		Assert.Equal(3f, shown(1).width);
		Host.Wait(Engine.FrameTime);
		Assert.Equal(new[] { 2f, 2, 2, 2, 2, 3 }, Enumerable.Range(0, 6).Select(i => shown(i).width));
		Assert.Equal(4f, shown(1).height);
		Assert.True(sam.IsPlaying(0));
	}
}
