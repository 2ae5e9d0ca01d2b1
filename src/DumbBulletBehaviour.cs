/*
 * Moves a bullet horizontally against the sign of its x scale and counts down its life. On any
 * trigger hit or timeout it hides the bullet and destroys it three seconds later.
 */
using UnityEngine;

public class DumbBulletBehaviour : MonoBehaviour {


	public float bulletSpeed = 10.0f;
	public float bulletLife = 2.0f;

	Transform player;
	Rigidbody2D rb2d;
	SpriteRenderer rend;
	ParticleSystem ps;
	BoxCollider2D bc2d;
	// Use this for initialization
	void Start () {
		rend = GetComponent <SpriteRenderer>();
		ps = GetComponentInChildren <ParticleSystem>();
		bc2d = GetComponent <BoxCollider2D>();
		rb2d = GetComponent <Rigidbody2D>();
		// With scale x of 1 and speed 10 the velocity is (-10, 0), so a mirrored scale of -1 flies
		// right.
		rb2d.velocity = new Vector3(bulletSpeed*-transform.localScale.x, 0);
	}
	
	// Update is called once per frame
	void Update () {
		BulletDeath ();
	}

	public void BulletDeath () {
		if (bulletLife < 0)
			DestroyBullet();
		else
			bulletLife -= Time.deltaTime;
	}

	void OnTriggerEnter2D (Collider2D collision){
		if (collision.tag == "Player")
			collision.GetComponent<PlayerBehaviour>().DecreaseHealth(10.0f);
		DestroyBullet();
	}

	void DestroyBullet () {
		Destroy(this.gameObject, 3);
		bc2d.enabled = false;
		rend.enabled = false;
		var main = ps.main;
		main.loop = false;
		rb2d.velocity = Vector3.zero;
	}

} //Class
