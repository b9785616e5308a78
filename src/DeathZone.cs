/*
 * Kills any collider tagged Player that enters or stays in this trigger while deadly is set, first
 * calling WinState.Score with 90 and the victim's team when the game type is TDM. Start makes
 * constant mode deadly; Update drives the timed and triggered modes each frame.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {

	public enum Options
	{
		timed,
		triggered,
		constant
	};
	private Transform[] players;

	public Options mode;

	private bool deadly;

	public bool triggereded;

	private float nextPulse;

	public float pulseInterval = 1;

	public float timeDeadly = 1;
	
	void Start ()
	{
		deadly = mode == Options.constant;
	}
	
	void Update ()
	{
		// Timed mode starts with nextPulse at 0, so with the defaults the zone is deadly for 0–1
		// s, off for 1–2 s and deadly again from 2 s; the off gap counts from the end of each
		// deadly phase.
		if (mode == Options.timed) {
			if (Time.timeSinceLevelLoad >= nextPulse) {
				deadly = true;
			}
			if (Time.timeSinceLevelLoad >= nextPulse + timeDeadly) {
				deadly = false;
				nextPulse = Time.timeSinceLevelLoad + pulseInterval;
			}
		} else if (mode == Options.triggered) {
			if (triggereded) {
				deadly = true;
			}else deadly = false;
		}
	}

	void OnTriggerEnter(Collider intruder){
		if(deadly && intruder.transform.tag == "Player")
		{
			DashAndBlock dashScript = intruder.GetComponent<DashAndBlock>();
			WinState winScript = dashScript.GetWinstate();
			if (winScript.gameType == WinState.GameType.TDM) {
				winScript.Score(90, dashScript.team);
			}
			dashScript.Kill();
		}
	}

	/// <summary>
	/// Same check as OnTriggerEnter, so players already inside when the zone turns deadly are
	/// killed too.
	/// </summary>
	void OnTriggerStay(Collider intruder){
		if(deadly && intruder.transform.tag == "Player")
		{
			DashAndBlock dashScript = intruder.GetComponent<DashAndBlock>();
			WinState winScript = dashScript.GetWinstate();
			if (winScript.gameType == WinState.GameType.TDM) {
				winScript.Score(90, dashScript.team);
			}
			dashScript.Kill();
		}
	}
}
