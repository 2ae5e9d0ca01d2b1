/*
 * Shows a menu made of objects tagged ShowOnProceed, pausing time, while the Player stands in this
 * trigger, and hides it with time restored when the Player leaves. LoadLevelTwo and LoadBossLevel
 * load the Story2 and Story3 scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LoadLevel2 : MonoBehaviour
{

    private GameObject[] proceedObjects;
    EventSystem ES;
    public GameObject firstSelectedGameObject;
    public bool proceedMenuActive = false;

    private void Start()
    {
        Time.timeScale = 1;
        // The objects are gathered while still active, because the tag search only returns active
        // objects, and then hidden.
        proceedObjects = GameObject.FindGameObjectsWithTag("ShowOnProceed");
        HideProceedMenu();
    }
    
    IEnumerator highlightBtn()
    {
        ES.SetSelectedGameObject(null);
        yield return null;
        ES.SetSelectedGameObject(ES.firstSelectedGameObject);
    }

    public void HideProceedMenu()
    {

        // The time scale and flag change only inside the loop, so if no tagged objects were found
        // these calls leave them as they are.
        foreach (var gm in proceedObjects)
        {
            Time.timeScale = 1;
            gm.SetActive(false);
            proceedMenuActive = false;
        }
    }

    public void ShowProceedMenu()
    {
        foreach (var gm in proceedObjects)
        {
            Time.timeScale = 0;
            proceedMenuActive = true;
            gm.SetActive(true);
            // Selecting the configured button gives keyboard or gamepad navigation a starting
            // point in the paused menu.
            EventSystem.current.SetSelectedGameObject(firstSelectedGameObject);
        }
    }

    public void LoadLevelTwo()
    {
        SceneManager.LoadScene("Story2");
    }

    public void LoadBossLevel()
    {
        SceneManager.LoadScene("Story3");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ShowProceedMenu();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            HideProceedMenu();
        }
    }
}
