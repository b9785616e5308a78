using UnityEngine;
using System.Collections;

public class SpriteAnimationManager : MonoBehaviour {
	public GameObject client;
	public SpriteManager manager;
	public SpriteData[] SpriteAnimations = new SpriteData[1];
	public int PlayOnStartIndex;
	public bool PlayOnStart = true;

	Vector3 oldPos = Vector3.zero;

	void Start() 
	{
		SetUpAnim(false);	
	}

	void Update()
	{
		// oldPos is never assigned here, so this runs every frame once the object is away from the
		// origin.
		if(transform.position != oldPos)
		{
			foreach(SpriteData t in SpriteAnimations)
			{
				t.manager.UpdateBounds();
			}
		}
	}

	void SetUpAnim(bool recreate)
	{
		// First setup builds each sprite via Play and hides it right away, so only the chosen
		// start animation is shown.
		if(!recreate)
		{
			foreach(SpriteData t in SpriteAnimations)
			{
				t.Play();
				t.Stop();
			}
			// A negative PlayOnStartIndex passes this check and throws on indexing.
			if(PlayOnStart && PlayOnStartIndex <= (SpriteAnimations.Length - 1))
			{
				if(SpriteAnimations[PlayOnStartIndex].delay > 0)
				{
					StartCoroutine(PlayWait(SpriteAnimations[PlayOnStartIndex]));
				}
				else
				{
					SpriteAnimations[PlayOnStartIndex].Play();
				}
			}
		}
		else
		{
            foreach(SpriteData data in SpriteAnimations)
			{
				data.RecreateSprite();
				data.Stop();
            }
			// Recreation ignores delay and starts the chosen animation at once.
			if(PlayOnStart && PlayOnStartIndex <= (SpriteAnimations.Length - 1))
			{
                SpriteAnimations[PlayOnStartIndex].Play();
			}
		}
	}

	//Play the anim at the index as int from the inspector;
	public void Play(int index)
	{
		// Only one animation is shown at a time; every other one is hidden first.
		foreach(SpriteData data in SpriteAnimations)
		{
			data.Stop();
		}
		SpriteAnimations[index].Play();
	}

	//Stop all of the Animations
	public void Stop()
	{
		foreach(SpriteData data in SpriteAnimations)
		{
			data.Stop();
		}
	}

	//Stop the Animation at the given index.
	public void Stop(int index)
	{
		SpriteAnimations[index].Stop();
	}

	//used to check if any of the animations are playing
	public bool IsPlaying()
	{
		foreach(SpriteData data in SpriteAnimations)
		{
			if(data.IsPlaying)
				return true;
		}
		return false;
	}

	//used to check if an animations at the given index is playing
	public bool IsPlaying(int index)
	{
		return SpriteAnimations[index].IsPlaying;
	}

	//Call this if the world dimentions for the creature change during gameplay.
	public void ResetWorldDimentions(Vector3 newDimentions)
	{
		StartCoroutine(ResetWorldDimentionsWait(newDimentions));
	}

	//Call this if you need to regenerate your offset at runtime.
	public void ResetOffset(Vector3 offSet)
	{
		foreach(SpriteData data in SpriteAnimations)
		{
			data.offSet = offSet;
		}
		SetUpAnim(true);
	}

	//Only use this if you need to change the animations speed at runtime.
	public void setSpeedScale(float scale)
	{
		foreach(SpriteData data in SpriteAnimations)
		{
			// Scaling multiplies on each call, so 0.5 twice leaves a quarter of the original rate.
			data.FrameRateActual *= scale;
			data.FrameRate *= scale;
		}
		SetUpAnim(true);
	}

	IEnumerator ResetWorldDimentionsWait(Vector3 newDimentions)
	{
		// Waits until the frame ends before resizing so changes made this frame are in place.
		yield return new WaitForEndOfFrame();
		foreach(SpriteData data in SpriteAnimations)
		{
			// Dash keeps its own world size and is never rescaled here.
			if(data.AnimationName != "Dash")
			{
				data.WorldWidth = newDimentions.x;
				data.WorldHeight = newDimentions.y;
			}
		}
		SetUpAnim(true);
	}


	IEnumerator PlayWait(SpriteData data)
	{
		yield return new WaitForSeconds(data.delay);
		data.Play();
	}
}
