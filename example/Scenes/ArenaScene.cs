// Match scenes 1-4 and 6-8 (placeholder until built).
public static class ArenaScene
{
	public static void Build(int scene) { }
}
