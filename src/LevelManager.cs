/*
 * Holds the current checkpoint, the score and shared hit-effect prefabs. The score is carried over
 * from a StatManager when one exists, and every change made through the Score property refreshes
 * the score text. RespawnPlayer disables the player, reloads the scene if it is BossLevel, then
 * after returnDelay moves the player back to the checkpoint and resets its health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public GameObject currentCheckpoint;
    private PlayerBehaviour player;
    public GameObject DeathParticle;
    public GameObject RespawnParticle;
    public int score;
    public Text scoreText;
    public float returnDelay;

    public GameObject hitFx;
    public GameObject enHitFx;


    private Animator anim;

    void Start()
    {

        if(FindObjectOfType<StatManager>())
        {
            score = FindObjectOfType<StatManager>().score;
        }
        
        scoreText.text = ": " + score;
        player = FindObjectOfType<PlayerBehaviour>();
        anim = player.GetComponent<Animator>();

    }


    public void RespawnPlayer()
    {
        StartCoroutine("RespawnPlayerCo");
    }

    public IEnumerator RespawnPlayerCo()
    {
        // Disabling the PlayerBehaviour component stops its per-frame updates during both delays.
        player.enabled = false;

        yield return new WaitForSeconds(1.167f);

        if(SceneManager.GetActiveScene().name == "BossLevel")
        {
            SceneManager.LoadScene("BossLevel");
        }

        yield return new WaitForSeconds(returnDelay);

        
        player.enabled = true;

        // The Revive animation is skipped when the player died in water, and the flag is cleared
        // for the next death.
        if(!player.inWater)
        {
            anim.SetTrigger("Revive");
        }
        player.inWater = false;
        
        
        
        player.transform.position = currentCheckpoint.transform.position;

        player.ResetHealth();

        player.gameObject.layer = 8;
        
        Instantiate(RespawnParticle, currentCheckpoint.transform.position, currentCheckpoint.transform.rotation);
    }

    public int Score
    {
        set
        {
            score = value;
            scoreText.text = ": " + score;
        }
        get
        {
            return score;
        }
    }
}
