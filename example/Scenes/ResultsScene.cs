// Scene 5, the results (placeholder until built).
public static class ResultsScene
{
	public static void Build() { }
}
