/*
 * Dresses a player object in one of nine avatar skins chosen by an enum. Start, also reached
 * through RefreshAvatars or ChangeAvatar, acts only on an object tagged Player. It picks an index
 * into the avatars array from AvatarType and assigns that entry's five animation materials to the
 * five LinkedSpriteManager objects in spriteManagers, waking each one. It then hands the death
 * animation and shield prefab to the DashAndBlock component on the same object and sets the trail
 * material. The Avatar class holds the per-skin assets that the inspector fills in.
 */
using UnityEngine;

public class AvatarManager : MonoBehaviour {
	/// <summary>
	/// Unity saves this enum by its number, so renumbering members changes which skin saved scenes
	/// select. The numbers do not pick the avatars entry: Start picks the index by branch, so
	/// Original (8) reads avatars[0] and Squid (1) reads avatars[8].
	/// </summary>
	[System.Serializable]
	public enum avatarType
	{
		Original = 8,
		Bunny = 7,
		Husky = 6,
		Panda = 5,
		Ram = 4,
		Bat = 2,
		Lion = 3,
		NewPanda = 0,
		Squid = 1
	}

	/// <summary>
	/// Read when Start runs; a new value takes effect only through RefreshAvatars or ChangeAvatar,
	/// which rerun the selection.
	/// </summary>
	public avatarType AvatarType;

	/// <summary>
	/// Every Player branch writes the chosen avatar's Trail material here, so this reference must
	/// be set in the inspector.
	/// </summary>
	public TrailRenderer trail;

	/// <summary>
	/// Index into avatars of the skin last applied, 0 for Original up to 8 for Squid. It keeps its
	/// old value when the object is not tagged Player or AvatarType matches no branch.
	/// NonSerialized means it is not saved, so it starts at 0.
	/// </summary>
	[System.NonSerialized]public int usedAvatar;
	/// <summary>
	/// Indexed by branch order rather than enum value; the Squid branch reads index 8, so nine
	/// entries are needed for every type to work.
	/// </summary>
	public Avatar[] avatars;
	/// <summary>
	/// Slots in fixed animation order: 0 Dash, 1 Fall, 2 Idle, 3 Jump, 4 Run. Each object needs a
	/// LinkedSpriteManager component, and the array needs at least five entries.
	/// </summary>
	public GameObject[] spriteManagers;



	// Use this for initialization
	void Start () {
		// Objects with any other tag are left untouched by this component, including on later
		// refreshes.
		if(tag == "Player"){
			// The nine branches share one shape and differ only in the avatars index they read and
			// store in usedAvatar.
			if(AvatarType == avatarType.Original){
				// Each pass handles one slot of spriteManagers, and the index tests match slot i
				// to its material, so five passes cover all five animation materials of Avatar.
				for(int i = 0; i < 5; i++){

					usedAvatar = 0;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[0].Dash;
						LSM.SetAwake();

				}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[0].Fall;
						LSM.SetAwake();

				}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[0].Idle;
						LSM.SetAwake();

				}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[0].Jump;
						LSM.SetAwake();

				}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[0].Run;
						LSM.SetAwake();

				}
			}

				// DashAndBlock is fetched from this same object, so the player must carry one; it
				// receives the death animation prefab and, through its BlockValues, the shield
				// prefab.
				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[0].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[0].Shield;

				trail.material = avatars[0].Trail;
			}
			else if(AvatarType == avatarType.Bunny){
				// Bunny (enum 7) maps to avatars[1]; the body is the Original branch with that
				// index.
				for(int i = 0; i < 5; i++){

					usedAvatar = 1;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[1].Dash;
						LSM.SetAwake();

				}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[1].Fall;
						LSM.SetAwake();

				}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[1].Idle;
						LSM.SetAwake();

				}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[1].Jump;
						LSM.SetAwake();

				}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[1].Run;
						LSM.SetAwake();

				}
			}

				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[1].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[1].Shield;

				trail.material = avatars[1].Trail;
			}
			else if(AvatarType == avatarType.Husky){
				// Husky (enum 6) maps to avatars[2].
				for(int i = 0; i < 5; i++){

					usedAvatar = 2;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[2].Dash;
						LSM.SetAwake();

				}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[2].Fall;
						LSM.SetAwake();

				}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[2].Idle;
						LSM.SetAwake();

				}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[2].Jump;
						LSM.SetAwake();

				}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[2].Run;
						LSM.SetAwake();

				}
			}

				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[2].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[2].Shield;

				trail.material = avatars[2].Trail;
			}
			else if(AvatarType == avatarType.Panda){
				// Panda (enum 5) uses avatars[3], an entry separate from NewPanda's avatars[7].
				for(int i = 0; i < 5; i++){

					usedAvatar = 3;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[3].Dash;
						LSM.SetAwake();

				}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[3].Fall;
						LSM.SetAwake();

				}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[3].Idle;
						LSM.SetAwake();

				}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[3].Jump;
						LSM.SetAwake();

				}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[3].Run;
						LSM.SetAwake();

				}
			}

				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[3].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[3].Shield;

				trail.material = avatars[3].Trail;
			}
			else if(AvatarType == avatarType.Ram){
				// Ram (enum 4) reads avatars[4], the only branch where enum value and array index
				// agree.
				for(int i = 0; i < 5; i++){

					usedAvatar = 4;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[4].Dash;
						LSM.SetAwake();

				}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[4].Fall;
						LSM.SetAwake();

				}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[4].Idle;
						LSM.SetAwake();

				}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[4].Jump;
						LSM.SetAwake();

				}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[4].Run;
						LSM.SetAwake();

				}
			}

				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[4].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[4].Shield;

				trail.material = avatars[4].Trail;
			}
			else if(AvatarType == avatarType.Bat){
				// Bat (enum 2) is tested before Lion (enum 3) and reads avatars[5]: branch order,
				// not enum order, fixes the index.
				for(int i = 0; i < 5; i++){

					usedAvatar = 5;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[5].Dash;
						LSM.SetAwake();


					}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[5].Fall;
						LSM.SetAwake();

					}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[5].Idle;
						LSM.SetAwake();

					}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[5].Jump;
						LSM.SetAwake();

					}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[5].Run;
						LSM.SetAwake();

					}
				}


				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[5].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[5].Shield;

				trail.material = avatars[5].Trail;
			}
			else if(AvatarType == avatarType.Lion){
				// Lion reads avatars[6].
				for(int i = 0; i < 5; i++){

					usedAvatar = 6;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[6].Dash;
						LSM.SetAwake();


					}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[6].Fall;
						LSM.SetAwake();

					}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[6].Idle;
						LSM.SetAwake();

					}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[6].Jump;
						LSM.SetAwake();

					}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[6].Run;
						LSM.SetAwake();

					}
				}


				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[6].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[6].Shield;

				trail.material = avatars[6].Trail;
			}
			else if(AvatarType == avatarType.NewPanda){
				// NewPanda has enum value 0, which a newly added AvatarManager holds by default,
				// and reads avatars[7].
				for(int i = 0; i < 5; i++){

					usedAvatar = 7;

					LinkedSpriteManager LSM;

					if(i == 0){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[7].Dash;
						LSM.SetAwake();


					}
					else if(i == 1){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[7].Fall;
						LSM.SetAwake();

					}
					else if(i == 2) {

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[7].Idle;
						LSM.SetAwake();

					}
					else if(i == 3){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[7].Jump;
						LSM.SetAwake();

					}
					else if(i == 4){

						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[7].Run;
						LSM.SetAwake();

					}
				}


				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[7].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[7].Shield;

				trail.material = avatars[7].Trail;
			}
			else if(AvatarType == avatarType.Squid){
				// Squid reads the highest index, avatars[8]; with fewer than nine avatars this
				// branch throws IndexOutOfRangeException.
				for(int i = 0; i < 5; i++){

					usedAvatar = 8;

					LinkedSpriteManager LSM;

					if(i == 0){
						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[8].Dash;
						LSM.SetAwake();

					}
					else if(i == 1){
						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[8].Fall;
						LSM.SetAwake();

					}
					else if(i == 2) {
						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[8].Idle;
						LSM.SetAwake();

					}
					else if(i == 3){
						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[8].Jump;
						LSM.SetAwake();

					}
					else if(i == 4){
						LSM = spriteManagers[i].GetComponent<LinkedSpriteManager>();
						LSM.material = avatars[8].Run;
						LSM.SetAwake();

					}
				}


				// As in every branch, the death animation and shield come from the same avatars
				// entry as the sprites.
				DashAndBlock DAB = GetComponent<DashAndBlock>();
				DAB.DeathAnimation = avatars[8].DeathAni;
				DAB.BlockValues.ShieldPrefab = avatars[8].Shield;

				trail.material = avatars[8].Trail;
			}
		}
	}

	/// <summary>
	/// Reapplies the current AvatarType by calling Start directly. Each run overwrites the same
	/// materials and references, so repeated calls add no extra state.
	/// </summary>
	public void RefreshAvatars(){
		Start();
	}
	/// <summary>
	/// The type is stored before the refresh so that the rerun of Start takes the matching branch.
	/// On an object not tagged Player, the type changes but nothing is reapplied.
	/// </summary>
	public void ChangeAvatar(avatarType avatar){
		AvatarType = avatar;
		RefreshAvatars();
	}
}

/// <summary>
/// Serializable lets Unity show and save these entries inside the avatars array. Start reads the
/// five animation materials, Trail, DeathAni and Shield from the chosen entry.
/// </summary>
[System.Serializable]
public class Avatar
{
	public  string name = "Avatar01";
	public  Material Dash;
	public  Material Fall;
	public  Material Idle;
	public  Material Jump;
	public  Material Run;
	public	Material Trail;
	public  Vector3 MeshSize = new Vector3(3f,3f,0f);
	public  Vector3 Offset = new Vector3(0f,0f,0f);
	public  GameObject DeathAni;
	public GameObject Shield;
	public GameObject Taunt;
	public float speedScale = 1f;
	public bool newSize;
}
