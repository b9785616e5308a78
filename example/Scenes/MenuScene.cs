// Scene 0, the menu (placeholder until built).
public static class MenuScene
{
	public static void Build() { }
}
