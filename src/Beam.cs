using UnityEngine;

/// <summary>
/// The map's beam: Pulse plays its pulse animation and, if it has one, its particle burst.
/// </summary>
public class Beam : MonoBehaviour {

	public void Pulse () {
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
