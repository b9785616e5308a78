// Scene 2's map features (placeholder until built).
public static class MapFeatures
{
	public static void Build() { }
}
