/*
 * When the attached enemy's health reaches zero, plays a particle effect and slows game time to a
 * quarter. After the wait it stops the effect, restores normal time and moves the object to layer
 * 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClimaticDeath : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        eh = GetComponent<EnemyHealth>();
        ps = transform.GetChild(0).GetComponentInChildren<ParticleSystem>();
        cs = FindObjectOfType<CameraShake>();
        ui = FindObjectOfType<UIManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (eh.current_EHealth <= 0 && !theEnd)
        {
            ps.Play();
            StartCoroutine(SetTimeBack());
        }
    }

    IEnumerator SetTimeBack()
    {
        // Setting theEnd before yielding keeps Update from starting the coroutine again on later
        // frames.
        theEnd = true;
        Time.timeScale = 0.25f;
        // WaitForSeconds uses scaled time, so at 0.25 this lasts about 4 real seconds.
        yield return new WaitForSeconds(1);
        ps.Stop();
        Time.timeScale = 1f;
        this.gameObject.layer = 11;
    }

    void PlayOnDeath()
    {
        ui.bossSpAttkPt2.Play();
        cs.Shake();
    }

    EnemyHealth eh;
    ParticleSystem ps;
    CameraShake cs;
    UIManager ui;
    bool theEnd;

}
