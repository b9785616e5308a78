/*
 * Breaks when a dashing player touches the trigger: it spawns dieEffect, plays the platform
 * animation (and secondPl when twoAnis is set), toggles every readies entry and, if set, plays
 * triggerPart 0.15 s later. In a partner group, didThings is the flag each member reads from the
 * others through DidThings. The platform's pose is saved so it can be restored either resetWait
 * seconds later by WaitReset, or on WinState.OnPlayersRespawn, which is subscribed 0.1 s after
 * Start and dropped in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class Destructable : MonoBehaviour {

	public GameObject dieEffect;

	private bool didThings;

	public bool needAllPartners;

	public Destructable[] partners;

	public Animation platform;

	public bool twoAnis;

	public Animation secondPl;

	public ToggleTexture[] readies;

	private Vector3 targetStartPos;

	private Quaternion targetStartRot;

	public GameObject gfx;

	public ParticleSystem triggerPart;

	public bool resetOnRespawn = true;

	public float resetWait = 1f;

	public string animationName = string.Empty;

	void Start () {

		StartCoroutine(WaitTilStuff());
	}
	public bool DidThings(){
		return didThings;
	}
	void OnTriggerEnter(Collider intruder)
	{
		// Without needAllPartners the group acts once: if any partner has already fired, this one
		// marks itself done and the check below skips it.
		if (!needAllPartners && partners.Length > 0) {
			foreach(Destructable child in partners)
			{
				if (child.DidThings())
				{
					didThings = true;
					break;
				}
			}
		}
		if (!didThings && intruder.transform.tag == "Player" && intruder.GetComponent<DashAndBlock>().isDashing()) {
			
			Instantiate(dieEffect, transform.position, Quaternion.identity);

			// With needAllPartners every dashing hit sets didThings at the end, but the platform
			// only moves on the hit that finds all partners already done; e.g. with two partners,
			// hitting this one after both others gives amm 2 >= 2 and fires.
			if (needAllPartners) {
				if (partners.Length > 0) {
					int amm = 0;
					foreach(Destructable child in partners)
					{
						if (child.DidThings())
						{
							amm+=1;
						}
					}

					if (amm >= partners.Length) {

						// Captured right before the animation so both reset paths return the
						// platform to where it stood when triggered.
						targetStartPos = platform.transform.position;
						targetStartRot = platform.transform.rotation;
						if (twoAnis){
							secondPl.Play("MachineGo");
						}
						if (readies.Length > 0){
							foreach (ToggleTexture toggle in readies) {
								toggle.Toggle();
							}
						}
						
						platform.Play(animationName);
						if (triggerPart != null) {
							StartCoroutine(PartPlay());
						}

						if (!resetOnRespawn) {
							StartCoroutine (WaitReset ());
						} else {
							// Hides the first child's renderer; OnPlayersRespawn turns gfx's
							// renderer back on.
							transform.GetChild (0).GetComponent<Renderer> ().enabled = false;
						}
					}
				}
			}else {
				targetStartPos = platform.transform.position;
				targetStartRot = platform.transform.rotation;
				if (twoAnis){
					secondPl.Play("MachineGo");
				}
				if (readies.Length > 0){
					foreach (ToggleTexture toggle in readies) {
						toggle.Toggle();
					}
				}
				
				platform.Play(animationName);
				if (triggerPart != null) {
					StartCoroutine(PartPlay());
				}

				if (!resetOnRespawn) {
					StartCoroutine (WaitReset ());
				} else {
					transform.GetChild (0).GetComponent<Renderer> ().enabled = false;
					Camera.main.GetComponent<CameraAdjuster> ().Shake (0.25F, 0.2F, 0.2F);
				}
				gameObject.GetComponent<AudioSource>().Play();
			}
			didThings = true;
		}
	}

	/// <summary>
	/// Restores the saved pose, toggles readies a second time to flip them back, and clears
	/// didThings so this trigger can fire again.
	/// </summary>
	IEnumerator WaitReset(){

		yield return new WaitForSeconds(resetWait);
		platform.transform.position = targetStartPos;
		platform.transform.rotation = targetStartRot;
		if (readies.Length > 0){
			foreach (ToggleTexture toggle in readies) {
				toggle.Toggle();
			}
			if (twoAnis){
				secondPl.CrossFade("MachineIdle",2f);
			}
		}
		didThings = false;
	}

	IEnumerator PartPlay(){
		yield return new WaitForSeconds(0.15f);
		triggerPart.Play();
	}

	IEnumerator WaitTilStuff(){
		yield return new WaitForSeconds(0.1f);
		WinState.OnPlayersRespawn += OnPlayersRespawn;
		targetStartPos = platform.transform.position;
		targetStartRot = platform.transform.rotation;
	}

	void OnDestroy(){
		WinState.OnPlayersRespawn -= OnPlayersRespawn;
	}

	void OnPlayersRespawn(){
		if (resetOnRespawn) {
			if (platform != null)			{
				platform.Stop ();
				platform.transform.position = targetStartPos;
				platform.transform.rotation = targetStartRot;
				didThings = false;
			} else {
				// If the platform reference has gone, falls back to the object named Rock.
				platform = GameObject.Find("Rock").GetComponent<Animation>();
				platform.Stop ();
				platform.transform.position = targetStartPos;
				platform.transform.rotation = targetStartRot;
				didThings = false;
			}
			if (gfx != null) {
				gfx.GetComponent<Renderer> ().enabled = true;
			}
		}
	}
}
