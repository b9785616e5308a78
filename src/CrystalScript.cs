/*
 * Runs either a collectible crystal or a ball, chosen by isBall. A crystal is collected by the
 * nearest Player within radius: that player gains a crystal, and the crystal is removed from the
 * list of the object named Border and destroyed. A ball registers with every teleporter border at
 * Start, is stopped by a blocking player, is struck in the dash direction by a dashing player, and
 * remembers who hit it for goal scoring.
 */
using UnityEngine;

public class CrystalScript : MonoBehaviour {

	public bool isBall;
	public float ballHitSpeed = 5;
	public GameObject PickUpEffect;
	public float radius = 1.5f;
	public float yStart = 5.5f;
	private int playerHit;
	private RandomSoundOnStart soundComp;

	// Use this for initialization
	void Start () {
		if(isBall){
			GameObject[] TPs = GameObject.FindGameObjectsWithTag("Border/Teleporter");
			foreach(GameObject tp in TPs){
				tp.GetComponent<Border>().IncreaseArray(this.gameObject.transform);
			}
			soundComp = GetComponent<RandomSoundOnStart>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!isBall) {
			float distance;
			GameObject closeOne = PriveTro.Search.ClosestGameObject (this.transform, "Player", out distance);
			if(distance <= radius)
			{
				Instantiate(PickUpEffect, new Vector3(transform.position.x, transform.position.y+yStart, transform.position.z-8), Quaternion.identity);
				closeOne.GetComponent<DashAndBlock>().IncreaseCrystals();
				GameObject.Find("Border").GetComponent<Border>().RemoveStuff(transform);
				Destroy(this.gameObject);
			}
		} else {
			float distance;
			GameObject closeOne = PriveTro.Search.ClosestGameObject (this.transform, "Player", out distance);
			if (distance <= radius) {
				if (closeOne != null) {
					DashAndBlock db = closeOne.GetComponent<DashAndBlock> ();
					if (db.isBlocking ()) {
						GetComponent<Rigidbody> ().velocity = Vector3.zero;
						GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
					}
					
					if (db.isDashing ()) {
						HitMe(closeOne.transform.position, db.GetDashInput, db.assignedPLayer);
						db.StopDashing ();
					}
				}
			}
		}
	}

	public void HitMe(Vector3 position, Vector3 direction, int player){
		// Example: direction (3, 4, 0) normalizes to (0.6, 0.8, 0), and with ballHitSpeed 5 this
		// gives an impulse of (3, 4, 0).
		GetComponent<Rigidbody>().AddForce(direction.normalized * ballHitSpeed, ForceMode.Impulse);
		GetComponent<Animation>().CrossFade("BallFire");
		playerHit = player;
        Instantiate(PickUpEffect, position, Quaternion.identity);
		soundComp.SoundPlay();
    }
	void OnDrawGizmos(){
		Gizmos.DrawWireSphere (this.transform.position, radius);
	}
	public int GetPlayer(){ return playerHit; }
}
