/*
 * On start, registers a sprite with the SpriteData's sprite manager, builds one UV animation from
 * its grid and frame-rate settings, and plays it by name.
 */
using UnityEngine;


public class PreciseAni: MonoBehaviour 
{
	public SpriteData data;
	
	void Start()
	{
		Sprite mySprite =  data.manager.AddSprite(data.client,data.WorldWidth,data.WorldHeight,data.lowerLeftUV,data.UVDimentions,data.offSet,data.BillBoarded);
		UVAnimation ani = new UVAnimation();
		ani.name = data.AnimationName;
		ani.loopCycles = data.LoopCycles;
		ani.framerate = data.FrameRateActual;
		ani.BuildUVAnim(data.StartFrame,data.CellSize,data.Collums,data.Rows,data.TotalCells,data.FrameRateActual);
		mySprite.AddAnimation(ani);
		mySprite.PlayAnim(data.AnimationName);

	}




}
