/*
 * Launches a shock wave whose tag sets its direction: WaveRight moves along transform.right,
 * WaveLeft against it, and it self-destroys after waveDuration.
 */
using UnityEngine;

public class ShockWaveBehaviour : MonoBehaviour {

	Rigidbody2D rb2d;

	public float waveSpeed = 8f;

	public float waveDuration = 2.07f;

	void Start () {
		rb2d = GetComponent<Rigidbody2D> ();
		if(gameObject.tag.Equals("WaveRight"))
		{
			rb2d.velocity = transform.right * waveSpeed;
		}
		if(gameObject.tag.Equals("WaveLeft"))
		{
			rb2d.velocity = transform.right * -waveSpeed;
		}
		Destroy (gameObject, waveDuration);
	}
	
}
