// Replacement for the sprite-sheet library's Sprite: written from the game's calls (SpriteData, PreciseAni), not the original.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One quad drawn by a SpriteManager for a client object, holding its animations.
/// </summary>
public class Sprite
{
	readonly List<UVAnimation> animations = new List<UVAnimation>();
	UVAnimation current;
	float frameTime;
	int loopsDone;

	public Sprite()
	{
	}

	internal Sprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector3 offset)
	{
		this.client = client;
		this.width = width;
		this.height = height;
		this.lowerLeftUV = lowerLeftUV;
		this.offset = offset;
	}

	/// <summary>A hidden sprite is not drawn, and its animation does not advance.</summary>
	public bool hidden { get; set; }

	// Read-only state for hosts and tests.
	public GameObject client { get; private set; }
	public float width { get; private set; }
	public float height { get; private set; }
	/// <summary>The lower-left UV shown now: the one given to AddSprite, then the current frame's.</summary>
	public Vector2 lowerLeftUV { get; private set; }
	public Vector3 offset { get; private set; }
	/// <summary>Name of the animation last started by PlayAnim, or null.</summary>
	public string CurrentAnimation { get { return current == null ? null : current.name; } }
	/// <summary>Index of the frame shown in the current animation.</summary>
	public int CurrentFrame { get; private set; }
	/// <summary>True while an animation is running (not yet at the end of its last loop).</summary>
	public bool IsAnimating { get; private set; }

	public void AddAnimation(UVAnimation anim)
	{
		if (anim != null)
			animations.Add(anim);
	}

	/// <summary>
	/// Starts the named animation from its first frame. An unknown name changes nothing.
	/// </summary>
	public void PlayAnim(string name)
	{
		UVAnimation found = null;
		foreach (UVAnimation a in animations)
		{
			if (a.name == name)
			{
				found = a;
				break;
			}
		}
		if (found == null)
			return;
		current = found;
		CurrentFrame = 0;
		frameTime = 0;
		loopsDone = 0;
		IsAnimating = found.FrameCount > 0;
		if (found.FrameCount > 0)
			lowerLeftUV = found.FrameAt(0);
	}

	/// <summary>Advances the running animation by dt seconds (the manager calls this each frame).</summary>
	internal void Step(float dt)
	{
		if (!IsAnimating || hidden || current == null || dt <= 0)
			return;
		int count = current.FrameCount;
		if (count == 0 || current.framerate <= 0)
			return;
		float perFrame = 1f / current.framerate;
		frameTime += dt;
		while (frameTime >= perFrame && IsAnimating)
		{
			frameTime -= perFrame;
			if (CurrentFrame + 1 < count)
			{
				CurrentFrame++;
			}
			else if (current.loopCycles < 0 || loopsDone < current.loopCycles)
			{
				loopsDone++;
				CurrentFrame = 0;
			}
			else
			{
				IsAnimating = false;
				frameTime = 0;
			}
		}
		lowerLeftUV = current.FrameAt(CurrentFrame);
	}
}
