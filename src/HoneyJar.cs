/*
 * On contact with the Player, plays the honey sound, hides the sprite, moves the jar to layer 11
 * and, one second later, asks UIManager to load the FinalStory scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoneyJar : MonoBehaviour
{
    public float timer;
    public bool playerHit;
    public UIManager Manager;
    public AudioSource honeyMusic;

    private SpriteRenderer rend;

    void Start()
    {
        Manager = FindObjectOfType<UIManager>();
        rend = GetComponent<SpriteRenderer>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player") 
        {
            honeyMusic.Play();
            StartCoroutine(LoadLastCutScene());
            rend.enabled = false;
            gameObject.layer = 11;
        }
    }

    /// <summary>
    /// The one-second wait lets the honey sound play before the scene changes.
    /// </summary>
    IEnumerator LoadLastCutScene()
    {
        yield return new WaitForSeconds(1.0f);
        Manager.LoadLevel("FinalStory");
    }
}
