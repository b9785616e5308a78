// Scene 9, tools (placeholder until built).
public static class ToolsScene
{
	public static void Build() { }
}
