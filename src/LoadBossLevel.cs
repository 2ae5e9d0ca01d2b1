/*
 * Loads the Story3 scene as soon as an object tagged Player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadBossLevel : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.tag == "Player")
        {
            
            SceneManager.LoadScene("Story3");
        }
    }
}
