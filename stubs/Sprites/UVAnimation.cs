// Replacement for the sprite-sheet library's UVAnimation: written from the game's calls (SpriteData, PreciseAni), not the original.
using UnityEngine;

/// <summary>
/// A named run of frames on a sprite sheet. Each frame is the lower-left UV of one cell.
/// </summary>
public class UVAnimation
{
	public string name;
	/// <summary>
	/// -1 loops forever; 0 plays the frames once; N plays them once and then repeats them N more times.
	/// </summary>
	public int loopCycles = 0;
	/// <summary>
	/// Frames a second. BuildUVAnim sets it to the rate it is given.
	/// </summary>
	public float framerate = 0;

	Vector2[] frames = new Vector2[0];

	/// <summary>
	/// The frames built by the last BuildUVAnim (lower-left UV of each cell, in play order).
	/// </summary>
	public Vector2[] Frames
	{
		get { return (Vector2[])frames.Clone(); }
	}

	public int FrameCount
	{
		get { return frames.Length; }
	}

	/// <summary>
	/// Builds, keeps and returns the frames of a sheet: starting at the cell whose lower-left UV is
	/// start, reading left to right across cols columns, then the next row down, for totalCells
	/// frames. With start (0,.5), cells .25 by .5, 4 columns and 2 rows the eight frames are the top
	/// row (v = .5) left to right, then the bottom row (v = 0). fps becomes the framerate.
	/// </summary>
	public Vector2[] BuildUVAnim(Vector2 start, Vector2 cellSize, int cols, int rows, int totalCells, float fps)
	{
		int columns = cols > 0 ? cols : 1;
		int count = totalCells > 0 ? totalCells : 0;
		frames = new Vector2[count];
		for (int i = 0; i < count; i++)
		{
			int col = i % columns;
			int row = i / columns;
			frames[i] = new Vector2(start.x + col * cellSize.x, start.y - row * cellSize.y);
		}
		framerate = fps;
		return Frames;
	}

	internal Vector2 FrameAt(int index)
	{
		return frames[index];
	}
}
