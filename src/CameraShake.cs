/*
 * Jitters the object's position around a stored origin for shakeDuration seconds after Shake is
 * called, skipping frames while time is paused. In the scene named BossLevel the origin is fixed
 * at Start and restored when the shake ends. Elsewhere the origin is the position at each Shake
 * call, and no position is restored afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CameraShake : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "BossLevel") {
            this.oriPos = transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (shaking && Time.timeScale != 0)
        {
            // Each frame picks a random offset within shakeDistance of the origin, e.g. up to 0.1
            // units, and keeps z unchanged.
            Vector2 point = this.oriPos + Random.insideUnitCircle * shakeDistance;
            this.transform.position = new Vector3(point.x, point.y, transform.position.z);
        }
    }

    public void Shake()
    {
        if (SceneManager.GetActiveScene().name != "BossLevel") {
            this.oriPos = transform.position;
        }
        shaking = true;
        StartCoroutine(ShakeTimer());

    }

    IEnumerator ShakeTimer()
    {
        yield return new WaitForSeconds(shakeDuration);
        shaking = false;
        if (SceneManager.GetActiveScene().name == "BossLevel") {
            transform.position = new Vector3 (this.oriPos.x, this.oriPos.y, transform.position.z);
        }
    }

    [Tooltip("how long the shaking is for")]
    public float shakeDuration = 0.25f;
    [Tooltip("how far from the centre the shaking can go")]
    public float shakeDistance = 0.1f;
    [Tooltip("How often the shaking occurs")]
    public float shakeFrequency = 0.1f;
    private bool shaking;
    private Vector2 oriPos;
}
