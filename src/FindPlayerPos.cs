using UnityEngine;

/// <summary>
/// The range zone under an archer: alerted while the player is inside, with the direction from the
/// zone to him.
/// </summary>
public class FindPlayerPos : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            alerted = true;
            direction = coll.transform.position - transform.position;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            alerted = false;
            direction = Vector3.zero;
        }
    }

    [HideInInspector]
    public bool alerted;
    [HideInInspector]
    public Vector3 direction;
}
