using UnityEngine;

/// <summary>
/// The map's beam: Pusle plays its pulse animation and, if it has one, its particle burst.
/// </summary>
public class Beam : MonoBehaviour {

	public void Pusle () {
		Animation ani = GetComponent<Animation>();
		if (ani != null) {
			ani.Play("Pulse");
		}
		ParticleSystem part = GetComponent<ParticleSystem>();
		if (part != null) {
			part.Play();
		}
	}
}
