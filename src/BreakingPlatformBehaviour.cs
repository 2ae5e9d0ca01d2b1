/*
 * When the player lands on the platform from above, it plays a crumble sound and calls the
 * CameraShake component on this same object, which jitters the platform. It also starts a
 * coroutine that, after timeAlive, hides the sprites, plays the particles and disables the
 * collider shortly afterwards. If respawnable, it re-enables everything after respawnTime and lets
 * Update fade the sprites back in. The collidable flag stops a second landing from restarting this
 * until Respawn resets it. While the player touches the platform, the player is parented to it,
 * and it is unparented on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakingPlatformBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        bc2d = GetComponent<BoxCollider2D>();
        rendArr = GetComponentsInChildren<SpriteRenderer>();
        psArr = GetComponentsInChildren<ParticleSystem>();
        cs = GetComponent<CameraShake>();
    }

    // Update is called once per frame
    void Update()
    {
        FadeIn();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player" && collidable)
        {
            // Only a contact from above starts the collapse; a touch from the side or below just
            // parents the player.
            if(collision.transform.position.y > this.transform.position.y)
            {
                collidable = false;
                StartCoroutine(Crumble());
                cs.Shake();
                crumble.Play();
            }
        }

        if (collision.transform.tag == "Player")
        {
            // Parenting happens on every player contact, whether or not collidable is set.
            collision.transform.parent = this.transform;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            collision.transform.parent = null;
        }
    }

    IEnumerator Crumble()
    {
        // wait for the platform to "almost" break apart
        yield return new WaitForSeconds(timeAlive);

        drop.Play();

        foreach (ParticleSystem ps in psArr)
        {
            ps.Play();
        }

        foreach (SpriteRenderer rend in rendArr)
        {
            rend.enabled = false;
        }
        // deactivate box collider
        yield return new WaitForSeconds(particleCollTimeDiff);
        // The collider outlives the hidden sprites by particleCollTimeDiff (0.15 s), so for that
        // moment the player stands on an invisible platform while the particles play.
        bc2d.enabled = false;

        // wait for respawn
        if (respawnable)
        {
            // wait for the set time before respawning
            yield return new WaitForSeconds(respawnTime);
            Respawn();
        }

        // if the respawn is not enable, then the fading in boolean will last until the platform is almost completely faded in
        yield return new WaitForSeconds(1f / fadeInSpeed);
        // With fadeInSpeed 0.7 this wait is about 1.43 s, the time alpha needs to climb from 0 to
        // 1 at that rate.
        fadingIn = false;
    }


    void Respawn()
    {
        foreach(SpriteRenderer rend in rendArr)
        {
            rend.enabled = true;
            // Sprites come back fully transparent, and FadeIn raises alpha from 0.
            rend.color = new Color(225, 255, 255, 0);
        }
        this.bc2d.enabled = true;
        fadingIn = true;
        collidable = true;
    }

    void FadeIn()
    {
        if (fadingIn)
        {
            foreach (SpriteRenderer rend in rendArr)
            {
                Color rendColor = rend.color;
                if (rendColor.a < 1)
                {
                    rendColor.a += Time.deltaTime * fadeInSpeed;
                    rend.color = rendColor;
                }
                else
                {
                    // The return leaves the whole method at the first renderer that is already
                    // opaque, so later renderers in the array are not touched that frame.
                    return;
                }
            }
        }
    }

    [Tooltip("Reference to the sound played when the platform shakes")]
    public AudioSource crumble;
    [Tooltip("Reference to the sound played when the platform collapses")]
    public AudioSource drop;
    bool fadingIn;
    BoxCollider2D bc2d;
    SpriteRenderer[] rendArr;
    ParticleSystem[] psArr;
    CameraShake cs;
    [Tooltip("How long can the platform stay up")]
    public float timeAlive = 1;
    [Tooltip("Can the platform respawn?")]
    public bool respawnable = true;
    [Tooltip("How long the platform will take to respawn")]
    public float respawnTime = 5;
    [Tooltip("Speed at which the platform fades in")]
    public float fadeInSpeed = 0.7f;
    bool collidable = true;
    float particleCollTimeDiff = 0.15f;
}
