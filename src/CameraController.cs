/*
 * Eases the camera toward the player's x each frame while holding its starting y and z, and
 * activates the first child at Start if it is inactive.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.ogY = transform.position.y;
        this.ogZ = transform.position.z;
        this.targetPos = player.transform.position;

        pauseScreen = this.transform.GetChild(0);
        if (!pauseScreen.gameObject.activeInHierarchy)
        {
            pauseScreen.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        this.targetPos = player.transform.position;
        this.targetPos.y = this.ogY;
        this.targetPos.z = this.ogZ;

        // Lerp by camSpeed * deltaTime closes a fraction of the gap each frame, e.g. 2 * 0.016 ≈
        // 3% at 60 fps.
        transform.position = Vector3.Lerp(transform.position, targetPos, camSpeed * Time.deltaTime);

    }

    public GameObject player;
    public float camSpeed = 2.0f;
    public float shakeModifier = 0.1f;

    private Vector3 targetPos;
    [HideInInspector]
    public float ogY;
    [HideInInspector]
    public float ogZ;
    private Transform pauseScreen;
}
