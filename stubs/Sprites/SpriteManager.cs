// Replacement for the sprite-sheet library's SpriteManager: written from the game's calls (SpriteData, PreciseAni, SpriteAnimationManager), not the original.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Keeps the sprites drawn with one material and advances their animations every frame.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	public Material material;

	readonly List<Sprite> sprites = new List<Sprite>();

	/// <summary>Whether Update advances the sprites. Starts true; LinkedSpriteManager.SetAwake sets it.</summary>
	public bool awake { get; protected set; } = true;

	// Read-only state for hosts and tests.
	public ReadOnlyCollection<Sprite> Sprites { get { return sprites.AsReadOnly(); } }

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions,
	                        Vector3 offset, bool billboarded)
	{
		Sprite s = new Sprite(client, width, height, lowerLeftUV, offset);
		sprites.Add(s);
		return s;
	}

	/// <summary>Takes the sprite out of the manager; it is no longer drawn or advanced.</summary>
	public void RemoveSprite(Sprite s)
	{
		sprites.Remove(s);
	}

	/// <summary>Hides the sprite; a null sprite throws.</summary>
	public void HideSprite(Sprite s)
	{
		if (s == null)
			throw new ArgumentNullException("s", "HideSprite was given no sprite.");
		s.hidden = true;
	}

	/// <summary>Draws nothing, so it has no bounds to recompute.</summary>
	public void UpdateBounds()
	{
	}

	protected void Update()
	{
		if (!awake)
			return;
		float dt = Time.deltaTime;
		foreach (Sprite s in sprites)
			s.Step(dt);
	}
}
