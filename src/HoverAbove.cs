/*
 * Keeps a marker floating at a fixed offset from Target and, in HeadHunter games, shows the
 * target's crystal count on its CrystalCounter child. Start registers the marker with the target's
 * DashAndBlock through AssignHover, and ChangeText and ChangeColor let other code set the display.
 * If a reference used in Update has been destroyed, the marker logs it and destroys itself.
 */
using UnityEngine;

public class HoverAbove : MonoBehaviour {
	
	public float inclinationY = 1.4f;
	public float inclinationZ = 1.4f;
	
	private Transform mTrans;
	public Transform Target;
	private DashAndBlock dashNBlockScript;
	private TextMesh headHunterDisplay;

	private Renderer headhuntergraphic;

	private WinState winStateComp;

	public Material[] headHunterTextures = new Material[2];

	void Start (){
		mTrans = transform;
		dashNBlockScript = Target.gameObject.GetComponent<DashAndBlock>();
		headhuntergraphic = mTrans.FindChild("CrystalCounter").gameObject.GetComponent<Renderer>();
		headHunterDisplay = (headhuntergraphic.transform.FindChild ("CrystalCount").gameObject.GetComponent<TextMesh> ());
		winStateComp = GameObject.Find("WinState").GetComponent<WinState>();
		dashNBlockScript.AssignHover (this);

		// Update only touches the counter in HeadHunter, so in these modes it is blanked once
		// here.
		if(winStateComp.gameType == WinState.GameType.CTF || winStateComp.gameType == WinState.GameType.TDM || winStateComp.gameType == WinState.GameType.Soccer){
			ChangeText(string.Empty);
		}
	}

	void Update () 
	{
		try {
			// With the default offsets, a target at (2, 0, 5) puts the marker at (2, 1.4, 6.4).
			mTrans.position = new Vector3 (Target.position.x, Target.position.y + inclinationY, Target.position.z + inclinationZ);
			if (winStateComp.gameType == WinState.GameType.HeadHunter) {
				// A positive count shows the number with material 1 and its shadow; zero or less
				// blanks it with material 0 and hides the shadow.
				if (dashNBlockScript.crystals > 0) {
					headhuntergraphic.material = headHunterTextures [1];
					headHunterDisplay.text = dashNBlockScript.crystals.ToString();
					(transform.FindChild ("CrystalCounter").FindChild ("CrystalCount").FindChild ("Shadow").GetComponent<Renderer> ()).enabled = true;
				} else if (dashNBlockScript.crystals <= 0) {
					headHunterDisplay.text = string.Empty;
					headhuntergraphic.material = headHunterTextures [0];
					(transform.FindChild ("CrystalCounter").FindChild ("CrystalCount").FindChild ("Shadow").GetComponent<Renderer> ()).enabled = false;
				}
			}

		} catch (MissingReferenceException ex) {
			Debug.Log (ex.Message + ": Please assign stuff");
			Destroy(this.gameObject);
			return;
		}
	}

	public void ChangeText(string text){
		// Any non-empty text gets material 1 and the shadow; the empty string restores the blank
		// look.
		if (text != string.Empty) {
			headHunterDisplay.text = text;
			headhuntergraphic.material = headHunterTextures [1];
			(transform.FindChild ("CrystalCounter").FindChild ("CrystalCount").FindChild ("Shadow").GetComponent<Renderer> ()).enabled = true;
		} else {
			headHunterDisplay.text = string.Empty;
			headhuntergraphic.material = headHunterTextures [0];
			(transform.FindChild ("CrystalCounter").FindChild ("CrystalCount").FindChild ("Shadow").GetComponent<Renderer> ()).enabled = false;
		}
	}
	public void ChangeColor(Color color){
		GetComponent<TextMesh> ().color = color;
	}
	
}
