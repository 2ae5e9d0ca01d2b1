/*
 * Flies a projectile horizontally toward the side where the player stood at Start, and counts down
 * its lifetime. Any trigger contact removes it; hitting the player also spawns a hit effect and
 * deals 10 damage. Removal hides the sprite and collider, stops the particle loop and zeroes
 * velocity at once, but the object itself is destroyed 3 seconds later.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        rb2d = GetComponent<Rigidbody2D>();
        // Direction is chosen once: a player to the right gives +bulletSpeed and flips the sprite
        // with scale x of -1; otherwise the bullet travels left at -bulletSpeed.
        if(player.transform.position.x > transform.position.x)
        {
            velocity = new Vector2(bulletSpeed, 0);
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            velocity = new Vector2(-bulletSpeed, 0);
        }
        rend = GetComponent<SpriteRenderer>();
        ps = this.GetComponentInChildren<ParticleSystem>();
        bc2d = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
        BulletDeath();
    }

    public void Movement()
    {
        // Rotating the stored velocity by the transform's rotation makes a tilted bullet fly along
        // its tilt; after DestroyBullet the velocity is zero, so it stops.
        rb2d.velocity = this.transform.rotation * velocity;
    }

    public void BulletDeath()
    {
        if(bulletLife < 0)
        {
            DestroyBullet();
        }
        else
        {
            bulletLife -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // The effect's z rotation is the bullet's angle minus 10 degrees, multiplied by scale
            // x so it mirrors for bullets moving right.
            GameObject thisArrowHitFX = Instantiate(arrowHitFX, this.transform.position, Quaternion.Euler(0, 0, (this.transform.rotation.eulerAngles.z - 10f) * this.transform.localScale.x) );
            thisArrowHitFX.transform.localScale = this.transform.localScale;

            collision.GetComponent<PlayerBehaviour>().DecreaseHealth(10);
        }

        // Any trigger, not just the player, ends the bullet.
        DestroyBullet();
    }

    // invokes when the bullet hit something
    void DestroyBullet()
    {
        // destroy the bullet after 3 seconds ( provided timeScale is not changed )
        Destroy(this.gameObject, 3f);
        // bullet collider
        bc2d.enabled = false;
        // bullet sprite
        rend.enabled = false;
        // bullet trail/particle
        var partMod = ps.main;
        // Without looping, the system stops emitting once its current duration ends.
        partMod.loop = false;

        // set the velocity to 0
        velocity = Vector2.zero;

    }

    [Tooltip("The VFX spawned when the bullet hits the player")]
    public GameObject arrowHitFX;
    [Tooltip("Speed of the bullet")]
    public float bulletSpeed = 20f;
    [Tooltip("How long the bullet last")]
    public float bulletLife = 5f;
    Vector2 velocity;
    Transform player;
    Rigidbody2D rb2d;
    SpriteRenderer rend;
    ParticleSystem ps;
    BoxCollider2D bc2d;
}
