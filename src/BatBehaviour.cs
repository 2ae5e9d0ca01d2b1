/*
 * Moves a thrown bat sideways each frame and destroys it when its life timer runs out. When it
 * hits an object tagged Enemy01, it damages that object, plays a hit sound and spawns a hit effect
 * at the contact point, then removes itself.
 */
using UnityEngine;

public class BatBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ui = FindObjectOfType<UIManager>();
        lm = FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
    }

    void Movement()
    {
        Vector3 thisPos = this.transform.position;

        // The sign of localScale.x sets the direction: with speed 10 and scale -1, the bat moves
        // 10 units per second to the left.
        thisPos.x = thisPos.x + speed * transform.localScale.x * Time.deltaTime;
        transform.position = thisPos;

        life -= Time.deltaTime;

        if (life < 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Enemy01")
        {
            coll.gameObject.GetComponent<EnemyHealth>().decreaseEnemyHealth(damage, true);
            ui.enemyGetHit.Play();

            GameObject thisHitFx = Instantiate(lm.hitFx, coll.contacts[0].point, Quaternion.identity);
            // Mirrors the hit effect to match the bat's facing.
            thisHitFx.transform.localScale = new Vector3(this.transform.localScale.x, 1, 1);

            Destroy(this.gameObject);
        }
        else if (coll.gameObject.tag != "Player")
        {
            // Any other collision except the player destroys the bat, so touching the player does
            // not remove it.
            Destroy(this.gameObject);
        }
    }

    UIManager ui;
    LevelManager lm;

    [Tooltip("How fast the thrown bat travels")]
    public float speed = 10;
    [Tooltip("How long the thrown bat last until it destroys itself")]
    public float life = 5;
    [Tooltip("Amount of damage done when it hits an enemy")]
    public float damage = 50;

}
