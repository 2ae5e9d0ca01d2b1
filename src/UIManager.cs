using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the EventSystem object: holds the sounds the other scripts play and loads scenes for
/// them and for the menu buttons.
/// </summary>
public class UIManager : MonoBehaviour
{
    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }

    public AudioSource playerAtkAudio;
    public AudioSource playerDgdAudio;
    public AudioSource playerJmpAudio;
    public AudioSource enemyGetHit;
    public AudioSource coinAudio;
    public AudioSource potionSound;
    public AudioSource enemyShoot;
    public AudioSource bossWalking2;
    public AudioSource bossSpAttkPt2;
}
