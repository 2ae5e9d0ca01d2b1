/*
 * Applies damage and hit feedback for attack hitboxes. Wave hitboxes and hitboxes whose parent is
 * tagged Enemy01 hurt the player on trigger contact, while hitboxes parented to the Player damage
 * Enemy01 objects or trigger a Hit animation on Dummy objects on collision contact. The parent tag
 * is cached in Start, and effect prefabs, the hit sound and camera shake come from the
 * LevelManager, UIManager and CameraShake found there.
 */
using UnityEngine;

public class HitBoxCollision : MonoBehaviour
{
    /// <summary>
    /// Stays empty for a hitbox with no parent, so neither parent-tag branch below can match it.
    /// </summary>
    private string parentTag = string.Empty;
    private UIManager ui;
    private CameraShake cam;
    private LevelManager lm;
    
    void Start() {

        if(transform.parent != null) {
            parentTag = gameObject.transform.parent.tag;
        }

        ui = FindObjectOfType<UIManager>();
        lm = FindObjectOfType<LevelManager>();
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>();

    }

    private void OnTriggerEnter2D(Collider2D collision) {
        

        if(this.gameObject.tag == "WaveRight" || this.gameObject.tag == "WaveLeft") {
            
            if(collision.tag == "Player") {
                
                collision.GetComponent<PlayerBehaviour>().DecreaseHealth(20);
                // The effect tilts toward the wave's facing: a localScale.x of -1 gives -20
                // degrees, and the mirrored x scale flips the sprite to match.
                var enHit = Instantiate(lm.enHitFx, collision.transform.position, Quaternion.Euler(0f, 0f, 20f * transform.localScale.x));
                enHit.transform.localScale = new Vector3(-transform.localScale.x, 1f, 1f);
                // Returning keeps a wave hit from also passing through the Enemy01 check below.
                return;

            }

        }

        if(parentTag == "Enemy01" && collision.tag == "Player") {

                collision.GetComponent<PlayerBehaviour>().DecreaseHealth(20);
                var hit = Instantiate(lm.enHitFx, collision.transform.position, Quaternion.Euler(0f, 0f, 20f * transform.parent.localScale.x));
                hit.transform.localScale = new Vector3(-transform.parent.localScale.x, 1f, 1f);

        }
    }

    private void OnCollisionEnter2D(Collision2D coll) {

        if(parentTag == "Player" && coll.gameObject.tag == "Enemy01") {

            if(gameObject.tag == "StunAtk") {
                coll.gameObject.GetComponent<EnemyHealth>().decreaseEnemyHealth(30, true);
            } else if (gameObject.tag == "Atk") {
                coll.gameObject.GetComponent<EnemyHealth>().decreaseEnemyHealth(15, true);
            }
            
            var hit = Instantiate(lm.hitFx, coll.contacts[0].point, Quaternion.identity);
            hit.transform.localScale = new Vector3(transform.parent.localScale.x, 1f, 1f);
            // Deactivating the hitbox after the first enemy contact keeps the same swing from
            // registering further hits.
            gameObject.SetActive(false);
            ui.enemyGetHit.Play();
            cam.Shake();
        } else if(parentTag == "Player" && coll.gameObject.tag == "Dummy") {

            var hit = Instantiate(lm.hitFx, coll.contacts[0].point, Quaternion.identity);
            hit.transform.localScale = new Vector3(transform.parent.localScale.x, 1f, 1f);
            coll.gameObject.GetComponent<Animator>().SetTrigger("Hit");
            ui.enemyGetHit.Play();
            cam.Shake();

        }
    }
}
