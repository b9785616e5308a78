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
	/// <summary>False when the last UpdateBounds found no visible sprite.</summary>
	public bool hasBounds { get; private set; }
	/// <summary>Lower corner of the box holding all visible sprites at the last UpdateBounds.</summary>
	public Vector3 boundsMin { get; private set; }
	/// <summary>Upper corner of the box holding all visible sprites at the last UpdateBounds.</summary>
	public Vector3 boundsMax { get; private set; }

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions,
	                        Vector3 offset, bool billboarded)
	{
		Sprite s = new Sprite(this, client, width, height, lowerLeftUV, uvDimensions, offset, billboarded);
		sprites.Add(s);
		return s;
	}

	/// <summary>Hides the sprite; a null sprite throws.</summary>
	public void HideSprite(Sprite s)
	{
		if (s == null)
			throw new ArgumentNullException("s", "HideSprite was given no sprite.");
		s.hidden = true;
	}

	/// <summary>
	/// Recomputes the box holding every visible sprite: each is width by height (in x and y) centred
	/// on its client's position plus its offset.
	/// </summary>
	public void UpdateBounds()
	{
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (Sprite s in sprites)
		{
			if (s.hidden || s.client == null)
				continue;
			Vector3 c = s.client.transform.position + s.offset;
			float hw = Mathf.Abs(s.width) * 0.5f;
			float hh = Mathf.Abs(s.height) * 0.5f;
			Vector3 lo = new Vector3(c.x - hw, c.y - hh, c.z);
			Vector3 hi = new Vector3(c.x + hw, c.y + hh, c.z);
			if (!any)
			{
				min = lo;
				max = hi;
				any = true;
			}
			else
			{
				min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
				max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
			}
		}
		hasBounds = any;
		boundsMin = min;
		boundsMax = max;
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
