/*
 * Trigger for a hill that tracks the players inside in intruders and playersInHill, which change
 * together. In KOTH a lone occupant gets capture started through WinState.StartCaptureKOTH and
 * DashAndBlock.EnterKOTH, a second entrant pauses everyone, and the parent's material switches
 * between States[0] with one or no occupant and States[1] when contested. Respawn moves the parent
 * to a random HillSpawn and Die destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class KOTHScript : MonoBehaviour {
	
	private WinState winScript;

	public string SearchTag = "Player";

	public GameObject changeToContested;
	public GameObject changeToNotContested;

	List<Collider> intruders = new List<Collider>();

	private bool dying;

	private int playersInHill;

	public Material[] States;

	// Use this for initialization
	void Start () {
		winScript = GameObject.Find ("WinState").GetComponent<WinState>();
	}
	
	void OnTriggerEnter(Collider intruder)
	{
		if(intruder.tag == SearchTag && !dying){

			// Contains keeps a repeated enter from counting the same collider twice.
			if (!intruders.Contains(intruder)){
				intruders.Add(intruder);
				playersInHill+=1;
			}
			if (winScript.gameType == WinState.GameType.KOTH) {
				if(playersInHill == 1){
					winScript.StartCaptureKOTH(intruder.GetComponent<DashAndBlock>().assignedPLayer);
					intruder.GetComponent<DashAndBlock>().EnterKOTH();
				} else{
					// Contested: pauses capture for every occupant, the newcomer included.
					foreach(Collider child in intruders)
					{
						winScript.PauseCaptureKOTH(child.GetComponent<DashAndBlock>().assignedPLayer);
						child.GetComponent<DashAndBlock>().PauseKOTH();
					}
				}
				if(playersInHill > 1 ){
					transform.parent.GetComponent<Renderer>().material = States[1];
					changeToContested.GetComponent<ParticleSystem>().Play();
				} else {
					transform.parent.GetComponent<Renderer>().material = States[0];
					changeToNotContested.GetComponent<ParticleSystem>().Play();
				}
			} 
			else if (winScript.gameType == WinState.GameType.HeadHunter) {
				intruder.GetComponent<DashAndBlock>().EnterKOTH();
			}
		}
	}

	void OnTriggerExit(Collider extruder)
	{
		if(extruder.tag == SearchTag){

			if (intruders.Contains(extruder)){
				intruders.Remove(extruder);
				playersInHill-=1;
			}
            winScript.PauseCaptureKOTH(extruder.GetComponent<DashAndBlock>().assignedPLayer-1);
            extruder.GetComponent<DashAndBlock>().ExitKOTH();
			// When one occupant is left, capture resumes for that player.
			if(playersInHill == 1){
				winScript.StartCaptureKOTH(intruders[0].GetComponent<DashAndBlock>().assignedPLayer);
				intruders[0].GetComponent<DashAndBlock>().EnterKOTH();
			}
			if(playersInHill > 1 ){
				transform.parent.GetComponent<Renderer>().material = States[1];
			} else {
				transform.parent.GetComponent<Renderer>().material = States[0];
			}
		}
	}

	/// <summary>
	/// Removes a player without an exit event; if the collider isn't in the list, the list and
	/// counter are reset to empty instead.
	/// </summary>
	public void RemovePlayerDirectly(Collider player){
		if (intruders.Contains(player)){
			intruders.Remove(player);
			playersInHill-=1;
			if(playersInHill == 1){
				winScript.StartCaptureKOTH(intruders[0].GetComponent<DashAndBlock>().assignedPLayer);
				intruders[0].GetComponent<DashAndBlock>().EnterKOTH();
			}
			if(playersInHill > 1 ){
				transform.parent.GetComponent<Renderer>().material = States[1];
			} else {
				transform.parent.GetComponent<Renderer>().material = States[0];
			}
		}else {
			intruders.Clear();
			playersInHill = 0;
		}
	}


	public void Respawn(){
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("HillSpawn");
		// Random.Range with ints excludes the upper bound, so the index stays within spawns.
		int randomSpawn = Random.Range(0, spawns.Length);
		Vector3 donePos = spawns[randomSpawn].transform.position;

		// Only x and y come from the spawn point; z is always set to 14.
		donePos.z = 14;
		transform.parent.position = donePos;
	}

	public void Die(){
		Destroy(transform.parent.gameObject);
	}
}
