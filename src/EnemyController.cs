using UnityEngine;

/// <summary>
/// Walks the melee enemy toward the player and faces him, unless a flinch holds it or it is dead.
/// </summary>
public class EnemyController : MonoBehaviour
{
    void Start()
    {
        player = FindObjectOfType<PlayerBehaviour>().transform;
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
    }

    void Update()
    {
        if (eh.current_EHealth <= 0)
        {
            return;
        }
        float toPlayer = player.position.x - transform.position.x;
        if (unableToMove || Mathf.Abs(toPlayer) < stopDistance)
        {
            rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            anim.SetInteger("State", 0);
            return;
        }
        // A scale of -1 faces right, the way the archer's bullets assume.
        float dir = Mathf.Sign(toPlayer);
        transform.localScale = new Vector3(-dir, 1, 1);
        rb2d.velocity = new Vector2(dir * moveSpeed, rb2d.velocity.y);
        anim.SetInteger("State", 1);
    }

    [Tooltip("How fast the enemy walks")]
    public float moveSpeed = 2f;
    [Tooltip("How close the enemy comes before it stops")]
    public float stopDistance = 1f;
    [HideInInspector]
    public bool unableToMove;
    Transform player;
    Rigidbody2D rb2d;
    Animator anim;
    EnemyHealth eh;
}
