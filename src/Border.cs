/*
 * Keeps players and registered objects inside a rectangular area, or moves them when they enter
 * it, depending on Type. Each frame, Update checks every Player-tagged object and every Transform
 * added through IncreaseArray against half-extents taken from MapSize. It then calls TP, which
 * drops the z coordinate and pins it to 13.5, hides trails for 0.3 seconds and, when a ball enters
 * a goal, reports a score to the WinState taken from the first player. A child object, if present,
 * marks the teleport destination; it is read and destroyed at the end of the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Border : MonoBehaviour {
	/// <summary>
	/// When true, TP zeroes the Rigidbody velocity of non-player objects it moves; the player
	/// branch of TP does not use it.
	/// </summary>
	public bool eliminateMomentum = false;
	public enum GoalType {Red,Blue};
	/// <summary>
	/// Chooses which team index TP passes to WinState.Score when a ball enters this goal: 0 for
	/// Red, 1 for Blue.
	/// </summary>
	public GoalType goalType;
		
	private WinState winstate;
	public enum type {Volume, Teleporter, Goal};
	public type Type;
	public GameObject teleportEffect = null;
	public bool borderActive = true;
	public bool spawnEffect = true;
	/// <summary>
	/// Destination for Teleporter and Goal borders; it is replaced by the first child's world
	/// position after the first frame when a child exists.
	/// </summary>
	public Vector3 TPlocation = new Vector3(0, 0, 0);
	/// <summary>
	/// Full width, height and depth of the area; Start halves x and y into edges, and OnDrawGizmos
	/// uses z as the depth of the corner markers.
	/// </summary>
	public Vector3 MapSize = new Vector3(4, 4, 13);
	/// <summary>
	/// Half-extents of the area; the default MapSize of 4 by 4 gives 2 by 2, so the area spans 2
	/// units on either side of the border's position.
	/// </summary>
	private Vector2 edges = new Vector2(1, 1);
	/// <summary>
	/// Replaced in Start by the objects carrying the Player tag, so its length follows the scene
	/// rather than the initial 4.
	/// </summary>
	private GameObject[] players = new GameObject[4];
	
	/// <summary>
	/// Non-player objects checked each frame, filled by IncreaseArray and emptied by RemoveStuff;
	/// Goal borders check only this list.
	/// </summary>
	private List<Transform> other = new List<Transform> ();

	// Use this for initialization
	void Start () {
		players = GameObject.FindGameObjectsWithTag("Player");
		edges.x = MapSize.x / 2;
		edges.y = MapSize.y / 2;
		// Requires at least one Player-tagged object with a DashAndBlock component; its WinState
		// is used for all scoring.
		winstate = players[0].GetComponent<DashAndBlock>().GetWinstate();
		if (transform.childCount > 0)
			StartCoroutine (WaitForEndFrame ());
	}
	/// <summary>
	/// Waits until the end of the first frame, then copies the child's position into TPlocation and
	/// destroys the child, so later gizmo drawing falls back to TPlocation.
	/// </summary>
	IEnumerator WaitForEndFrame(){
		yield return new WaitForEndOfFrame();
		TPlocation = transform.GetChild(0).position;
		Destroy (transform.GetChild (0).gameObject);
	}
	public void IncreaseArray(Transform obj){
		other.Add (obj);
	}
	public void IncreaseArray(GameObject obj){
		other.Add (obj.transform);
	}
	public void RemoveStuff(Transform obj){
		// The Contains check makes removing an unregistered object do nothing; an object added
		// twice needs two removals.
		if (other.Contains(obj))
		other.Remove (obj);
	}
	public void RemoveStuff(GameObject obj){
		if (other.Contains(obj.transform))
		other.Remove (obj.transform);
	}
	
	// Update is called once per frame
	void Update () {
		if (borderActive) {
			foreach (GameObject p in players) {
				// Volume wraps an object that crosses an edge to just inside the opposite edge:
				// for a border at x 0 with edges.x 2, a player at x 2.1 moves to -1.95, and the
				// 0.05 inset keeps the opposite check from firing on the next frame.
				if(Type == type.Volume){
					if (p.transform.position.x > transform.position.x + edges.x) {
						TP (p, new Vector3 ( transform.position.x - edges.x + 0.05f,p.transform.position.y));
					}
					if (p.transform.position.x < transform.position.x - edges.x) {
						TP (p, new Vector3 (transform.position.x + edges.x - 0.05f,p.transform.position.y));
					}
					if (p.transform.position.y > transform.position.y + edges.y) {
						TP (p, new Vector3 (p.transform.position.x, transform.position.y - edges.y + 0.05f));
					}
					if (p.transform.position.y < transform.position.y - edges.y) {
						TP (p, new Vector3 (p.transform.position.x, transform.position.y + edges.y - 0.05f));
					}
				}
				
				else if(Type == type.Teleporter){
					// Strict comparisons mean an object lying exactly on an edge is not inside and
					// is not teleported.
					if (p.transform.position.x < transform.position.x + edges.x && p.transform.position.x > transform.position.x - edges.x
						&& p.transform.position.y < transform.position.y + edges.y && p.transform.position.y > transform.position.y - edges.y) {
						if(spawnEffect){
							Instantiate(teleportEffect, new Vector3(p.transform.position.x, p.transform.position.y, -14), Quaternion.identity);
							Instantiate(teleportEffect, new Vector3(TPlocation.x, TPlocation.y, -14), Quaternion.identity);
						}
						TP (p, TPlocation);
					}
				}
			}
			foreach(Transform g in other){
				if(Type == type.Volume){
					if (g.position.x > transform.position.x + edges.x) {
						TP (g.gameObject, new Vector3 (transform.position.x - edges.x + 0.05f, g.position.y));
					}
					if (g.position.x < transform.position.x - edges.x) {
						TP (g.gameObject, new Vector3 (transform.position.x + edges.x - 0.05f, g.position.y));
					}
					if (g.position.y > transform.position.y + edges.y) {
						TP (g.gameObject, new Vector3 (g.position.x, transform.position.y - edges.y + 0.05f));
					}
					if (g.position.y < transform.position.y - edges.y) {
						TP (g.gameObject, new Vector3 (g.position.x, transform.position.y + edges.y - 0.05f));
					}
				}
				
				else if(Type == type.Teleporter){
					if (g.position.x < transform.position.x + edges.x && g.position.x > transform.position.x - edges.x
						&& g.position.y < transform.position.y + edges.y && g.position.y > transform.position.y - edges.y) {
						if(spawnEffect){
							Instantiate(teleportEffect, new Vector3(g.transform.position.x, g.transform.position.y, -14), Quaternion.identity);
							Instantiate(teleportEffect, new Vector3(TPlocation.x, TPlocation.y, -14), Quaternion.identity);
						}
						TP (g.gameObject, TPlocation);
					}
				}
				else if(Type == type.Goal){
					// Goal borders act only on objects in this list, so players pass through; TP
					// decides whether the entering object scores.
					if (g.position.x < transform.position.x + edges.x && g.position.x > transform.position.x - edges.x
						&& g.position.y < transform.position.y + edges.y && g.position.y > transform.position.y - edges.y) {
						if(spawnEffect){
							Instantiate(teleportEffect, new Vector3(g.transform.position.x, g.transform.position.y, -14), Quaternion.identity);
							Instantiate(teleportEffect, new Vector3(TPlocation.x, TPlocation.y, -14), Quaternion.identity);
						}
						TP (g.gameObject, TPlocation);
					}
				}
			}
		}
	}
	/// <summary>
	/// Uses the same half-extents as the Volume wrap; a point exactly on an edge counts as inside.
	/// </summary>
	public bool IsOutOfBounds(Vector3 position){
		if (position.x > transform.position.x + edges.x) {
			return true;
		}
		if (position.x < transform.position.x - edges.x) {
			return true;
		}
		if (position.y > transform.position.y + edges.y) {
			return true;
		}
		if (position.y < transform.position.y - edges.y) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Draws the area in the editor: blue or red for goals, cyan for teleporters and magenta
	/// otherwise, plus corner spheres and a yellow line to the destination for teleporters and
	/// goals.
	/// </summary>
	void OnDrawGizmos(){
		if (Type == type.Goal){
			if(goalType == GoalType.Blue)
				Gizmos.color = Color.blue;
			else
				Gizmos.color = Color.red;
		}
		else if(Type == type.Teleporter)
			Gizmos.color = Color.cyan;
		else
			Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (transform.position,MapSize);
		if (Type == type.Teleporter || Type == type.Goal) {
			Gizmos.color = new Color(1, 1, 1, 0.9f);
			Gizmos.DrawSphere(new Vector3(transform.position.x-MapSize.x/2, transform.position.y+MapSize.y/2, MapSize.z), 0.3f);
			Gizmos.DrawSphere(new Vector3(transform.position.x+MapSize.x/2, transform.position.y+MapSize.y/2, MapSize.z), 0.3f);
			Gizmos.DrawSphere(new Vector3(transform.position.x-MapSize.x/2, transform.position.y-MapSize.y/2, MapSize.z), 0.3f);
			Gizmos.DrawSphere(new Vector3(transform.position.x+MapSize.x/2, transform.position.y-MapSize.y/2, MapSize.z), 0.3f);
			// Before play the child still exists, so the destination is drawn from its position;
			// once Start destroys it, TPlocation is drawn instead.
			if(transform.childCount>0){
				Vector3 InspectorTDworld = transform.GetChild(0).position;
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(transform.position, InspectorTDworld);
				Gizmos.color = Color.white;
				Gizmos.DrawCube(InspectorTDworld, new Vector3(1, 1, 0));
			}
			else{
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(transform.position, TPlocation);
				Gizmos.color = Color.white;
				Gizmos.DrawCube(TPlocation, new Vector3(1, 1, 0));
			}
		}
	}
	
	/// <summary>
	/// The Vector2 parameter discards any z passed in, so every moved object lands at z 13.5, the
	/// same depth CharacterMoveScript2D enforces in LateUpdate.
	/// </summary>
	void TP(GameObject obj, Vector2 where)
	{
		Vector3 newPos = new Vector3(where.x, where.y, 13.5f);
		try
		{
			TrailRenderer tR;
			if(obj.tag == "Player")
			{
				// The player's trail is cleared and disabled before the move so no streak is drawn
				// across the jump, then restored 0.3 seconds later.
				tR = obj.GetComponent<AvatarManager>().trail;
				tR.time = 0;
				tR.enabled = false;
				obj.transform.position = newPos;

				StartCoroutine(ReenableRenderer(tR));
			}
			else
			{
				// A score counts only in Soccer games, only while nobody is already winning, only
				// for an object tagged as the ball and only when this border is a goal; the scorer
				// passed on is whoever last hit the ball.
				if(winstate.gameType == WinState.GameType.Soccer &&
				   !winstate.IsWinning() && obj.tag == "Other/Ball" && Type == type.Goal)
				{ 
					if(goalType == GoalType.Red)

						winstate.Score(obj.GetComponent<CrystalScript>().GetPlayer(),0);

					else if(goalType == GoalType.Blue)

						winstate.Score(obj.GetComponent<CrystalScript>().GetPlayer(),1);
				}
				ParticleSystem pS = obj.transform.GetComponentInChildren<ParticleSystem>();
				tR = obj.transform.GetComponentInChildren<TrailRenderer>();
				float emRate = pS.emissionRate;
				tR.time = 0;
				tR.enabled = false;

				obj.transform.position = newPos;
				if(eliminateMomentum && obj.GetComponent<Rigidbody>() != null)
				{
					obj.GetComponent<Rigidbody>().velocity = Vector3.zero;

				}
				
				StartCoroutine(ReenableRenderer(pS,emRate,tR));
			}
		}
		catch(System.Exception error)
		{
			// If anything fails, such as a missing trail or particle system, the error is logged
			// and the object is still moved.
			Debug.LogError(error); obj.transform.position = newPos;
		}
		
	}

	/// <summary>
	/// Restores the trail after 0.3 seconds, skipping it if the trail has been destroyed in the
	/// meantime.
	/// </summary>
	IEnumerator ReenableRenderer(ParticleSystem obj, float rate, TrailRenderer TrailRend)
	{
		yield return new WaitForSeconds(0.3f);
		if (TrailRend != null) {
			TrailRend.time = 0.3f;
			TrailRend.enabled = true;
		}
	}
	IEnumerator ReenableRenderer(TrailRenderer TrailRend)
	{
		yield return new WaitForSeconds(0.3f);
		TrailRend.time = 0.3f;
		TrailRend.enabled = true;
	}
}
