/*
 * Destroys this object once its particle system's main duration, read once at Start, has elapsed.
 */
using UnityEngine;

public class DestroyThisParticleAfterSomeTime : MonoBehaviour {

	ParticleSystem ps;
	float duration;
	// Use this for initialization
	void Start () {
		ps = GetComponent <ParticleSystem>();
		duration = ps.main.duration;
		Destroy (this.gameObject, duration);
	}
} //Class
