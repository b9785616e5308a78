// Scene 9, tools: the developers' test bench. A clip "01" whose speed follows the right trigger
// (InputTester), an object that logs its rotation (DebugMyRotation), and a sprite sheet played
// through a SpriteManager (PreciseAni).
using UnityEngine;

public static class ToolsScene
{
	public static void Build()
	{
		GameObject cam = Kit.Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		Kit.Add<Camera>(cam);

		// The clip loops from the start; the trigger only sets its speed.
		GameObject tester = Kit.Obj("InputTester", null, -4, 0, 0);
		Kit.Rend(tester, "TestCube");
		Animation anim = Kit.Anim(tester);
		anim.AddClip("01", 2f, true);
		anim.playAutomatically = true;
		Kit.Add<InputTester>(tester);

		GameObject turned = Kit.Obj("DebugMyRotation", null, 0, 0, 0);
		turned.transform.rotation = Quaternion.Euler(0, 0, 45);
		Kit.Rend(turned, "RotationArrow");
		Kit.Add<DebugMyRotation>(turned);

		// The sheet's default layout (4 by 2 cells, 8 frames a second), drawn by its own manager.
		GameObject sheet = Kit.Obj("SpriteSheet", null, 4, 0, 0);
		SpriteManager manager = Kit.Add<SpriteManager>(sheet);
		manager.material = Kit.Mat("WalkSheet");
		GameObject client = Kit.Obj("PreciseAni", null, 4, 0, 0);
		PreciseAni ani = Kit.Add<PreciseAni>(client);
		ani.data = new SpriteData { client = client, manager = manager, AnimationName = "Walk" };
	}
}
