/*
 * Gives a spawned coin an upward impulse. When the player touches it, by collision or trigger, it
 * plays effects, removes the coin and adds one to the level score and to two stat counters.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {


	public ParticleSystem coinParticle;
	LevelManager lm;
	UIManager ui;
	StatManager sm;
	// Use this for initialization
	void Start () {
		lm = FindObjectOfType<LevelManager> ();
		GetComponent <Rigidbody2D> ().AddForce (Vector2.up * 7.0f, ForceMode2D.Impulse);
		ui = FindObjectOfType<UIManager> ();
		sm = FindObjectOfType<StatManager> ();
	}

	void OnCollisionEnter2D (Collision2D coll){

		if (coll.gameObject.tag == "Player") {
			Instantiate (coinParticle, transform.position, Quaternion.identity);
			ui.coinAudio.Play ();
			Destroy (this.gameObject);
			// These increments still run after Destroy because Unity removes the object only at
			// the end of the frame.
			lm.Score++;
			sm.score++;
			sm.TotalCoinsCollected++;
		}

	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "Player") {
			Instantiate(coinParticle, transform.position, Quaternion.identity);
			ui.coinAudio.Play ();
			Destroy(this.gameObject) ;
			lm.Score++;
			sm.score++;
			sm.TotalCoinsCollected++;
		}
	}


} //class
