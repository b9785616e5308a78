// Replacement for the sprite-sheet library's LinkedSpriteManager: written from the game's calls (AvatarManager), not the original.

/// <summary>
/// A SpriteManager whose sprites follow their clients. AvatarManager sets its material and then
/// calls SetAwake.
/// </summary>
public class LinkedSpriteManager : SpriteManager
{
	/// <summary>Marks the manager awake, so its Update advances its sprites.</summary>
	public void SetAwake()
	{
		awake = true;
	}
}
