/*
 * Stops the camera from following while the player stays inside this trigger by disabling the
 * CameraController, and turns it back on when the player leaves.
 */
using UnityEngine;

public class CameraLock : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        cam = FindObjectOfType<CameraController>();
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            cam.enabled = false;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            cam.enabled = true;
        }
    }

    CameraController cam;
}
