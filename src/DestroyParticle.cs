using UnityEngine;

/// <summary>
/// Removes the effect object once its particle system has finished playing.
/// </summary>
public class DestroyParticle : MonoBehaviour {
	public ParticleSystem particleEffects;
	// Use this for initialization
	void Start () {
		particleEffects = GetComponent <ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (particleEffects.isPlaying)
		{
			return;
		}
		if (particleEffects.isStopped)
		{
			Destroy(this.gameObject);
		}
		
	}
}
