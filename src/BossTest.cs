/*
 * Walks the boss along x toward arenaX at walkSpeed, with animator State 1 while walking and 0 on
 * arrival. From then on it counts down a cool-down, and each time it runs out it fires the Attack
 * trigger and spawns both wave prefabs at the boss's position. Because the timer starts at 0, the
 * first waves come on the first frame after arrival. Once EnemyHealth's current health is 0 or
 * less, it does nothing.
 */
using UnityEngine;

/// <summary>
/// Walks the boss into the arena, then, while it lives, sends its shock waves both ways on a
/// cool-down.
/// </summary>
public class BossTest : MonoBehaviour
{
    void Start()
    {
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
    }

    void Update()
    {
        if (eh.current_EHealth <= 0)
        {
            return;
        }
        if (outsideArena)
        {
            Vector3 pos = transform.position;
            pos.x = Mathf.MoveTowards(pos.x, arenaX, walkSpeed * Time.deltaTime);
            transform.position = pos;
            // The exact comparison works because MoveTowards returns arenaX itself once the
            // remaining distance fits in one step.
            outsideArena = pos.x != arenaX;
            anim.SetInteger("State", outsideArena ? 1 : 0);
            return;
        }
        coolDownTimer -= Time.deltaTime;
        if (coolDownTimer <= 0)
        {
            anim.SetTrigger("Attack");
            Instantiate(waveRight, transform.position, Quaternion.identity);
            Instantiate(waveLeft, transform.position, Quaternion.identity);
            coolDownTimer = coolDown;
        }
    }

    [Tooltip("The x position where the boss stops walking in")]
    public float arenaX;
    [Tooltip("How fast the boss walks in")]
    public float walkSpeed = 2f;
    [Tooltip("How long the boss waits between shock waves")]
    public float coolDown = 4f;
    [Tooltip("The shock wave prefab tagged WaveRight")]
    public GameObject waveRight;
    [Tooltip("The shock wave prefab tagged WaveLeft")]
    public GameObject waveLeft;
    [HideInInspector]
    public bool outsideArena = true;
    float coolDownTimer;
    Animator anim;
    EnemyHealth eh;
}
