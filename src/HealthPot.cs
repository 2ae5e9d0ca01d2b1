/*
 * A pickup that, when an object tagged Player enters its trigger, plays the shared potion sound,
 * spawns a particle effect, passes -50 to DecreaseHealth and destroys itself.
 */
using UnityEngine;

public class HealthPot : MonoBehaviour
{
    private PlayerBehaviour pb;
    public ParticleSystem potionParticle;
    private AudioSource potionAudio;

    void Start()
    {
        pb = FindObjectOfType<PlayerBehaviour>();
        potionAudio = GameObject.Find("EventSystem").GetComponent<UIManager>().potionSound;
    }

    private void OnTriggerEnter2D(Collider2D coll) {

        if (coll.gameObject.tag == "Player")
        {
           potionAudio.Play();
           Instantiate(potionParticle, transform.position, Quaternion.identity);
           pb.DecreaseHealth(-50);
           Destroy(gameObject);
        }

    }
}
