/*
 * Describes one sprite-sheet animation and drives its Sprite through a SpriteManager. Play builds
 * the UVAnimation and Sprite on first use, then unhides and starts it; Stop hides it.
 * RecreateSprite removes the current sprite and builds a new one from the current field values.
 * Changes to sizes, offset or rates therefore take effect only through RecreateSprite or a first
 * Play. Exceptions from hiding and from adding a sprite are logged rather than thrown.
 */
using UnityEngine;

[System.Serializable]
public class SpriteData {

	public string AnimationName = "Walk";
	public int LoopCycles = -1;
	public float FrameRate = 8;
	public Vector2 StartFrame = new Vector2(0,.5f);
	public Vector2 CellSize = new Vector2(.25f,.5f);
	public int Collums = 4;
	public int Rows = 2;
	public int TotalCells = 8;
	/// <summary>
	/// Passed to BuildUVAnim, while FrameRate is set as the animation's framerate.
	/// </summary>
	public float FrameRateActual = 8;
	public GameObject client;
	public SpriteManager manager;
	public float WorldWidth = 1f;
	public float WorldHeight = 1f;
	public Vector2 lowerLeftUV = new Vector2(0,.5f);
	public Vector2 UVDimentions = new Vector2(.25f,.5f);
	public Vector3 offSet = Vector3.zero;
	public bool BillBoarded = false;
	/// <summary>
	/// Null until the first Play or RecreateSprite.
	/// </summary>
	Sprite clientSprite;
	public float delay;


	//Is the sprite being displayed on the screen? True : False
	bool isPlaying = false;
	public bool IsPlaying
	{
		get{return isPlaying;}	
 	}


	public void Play()
	{
		if(clientSprite == null)
		{
			var animation = buildAnimation(AnimationName, LoopCycles, FrameRate, StartFrame, CellSize, Collums, Rows, TotalCells, FrameRateActual);
			clientSprite = SetUpSprite(manager, client, WorldWidth, WorldHeight, lowerLeftUV, UVDimentions, offSet, BillBoarded, animation);
		}
		UnHide();		
		// AnimationName is also the name given to the UVAnimation in buildAnimation, so the two
		// always match.
		clientSprite.PlayAnim(AnimationName);
		isPlaying = true;
	}

	public void RecreateSprite()
	{
		// Hides and removes the old sprite before a new one is added with current sizes, offset
		// and rates.
		Stop();
		manager.RemoveSprite(clientSprite);
		var animation = buildAnimation(AnimationName, LoopCycles, FrameRate, StartFrame, CellSize, Collums, Rows, TotalCells, FrameRateActual);
		clientSprite = SetUpSprite(manager, client, WorldWidth, WorldHeight, lowerLeftUV, UVDimentions, offSet, BillBoarded, animation);
		UnHide();		
		clientSprite.PlayAnim(AnimationName);
		isPlaying = true;
	}

	public void Stop()
	{
		try
		{
			manager.HideSprite(clientSprite);
			isPlaying = false;
		}
		catch(System.Exception e)
		{
			// If hiding throws, isPlaying keeps its previous value.
			Debug.Log(e);
		}
	}

	public void UnHide()
	{
		clientSprite.hidden = false;
	}

	Sprite SetUpSprite(SpriteManager manager, GameObject client, float worldWidth, float worldHeight, Vector2 lowerleftUV, Vector2 UVdimentions,
	                                    Vector3 offSet, bool billBoarded, UVAnimation animation) 
	{
		try
		{
			var sprite = manager.AddSprite(client, worldWidth, worldHeight, lowerleftUV, UVdimentions, offSet, billBoarded);
			sprite.AddAnimation(animation);
			return sprite;
		}
		catch(System.Exception e)
		{

			Debug.Log(e.ToString());
			// This fallback Sprite was not added through the manager and has no animation
			// attached.
			return new Sprite();
		}
    }

	UVAnimation buildAnimation(string name, int loops, float frameRate, Vector2 start, Vector2 cellSize, int collums, int rows, 
						      int cells, float framerate2)
	{
		UVAnimation animation = new UVAnimation();
		animation.name = name;
		animation.loopCycles = loops;
		animation.framerate = frameRate;
		animation.BuildUVAnim(start, cellSize, collums, rows, cells, framerate2);
		return animation;
    }
}
