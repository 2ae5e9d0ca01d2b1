/*
 * Raises the camera's ogY by adjustY when a PlayerBehaviour enters this trigger and lowers it by
 * the same amount on exit, so each matched enter and exit cancel out.
 */
using UnityEngine;

public class FirstTrigger : MonoBehaviour {
	CameraController cam;
	public float adjustY;
	public Vector3 camPos;
	// Use this for initialization
	void Start () {
		cam = Camera.main.GetComponent<CameraController> ();
	}

	void OnTriggerEnter2D (Collider2D coll){
		PlayerBehaviour player = coll.GetComponent <PlayerBehaviour>();
		if (player != null)
			cam.ogY += adjustY;
	}

	void OnTriggerExit2D (Collider2D coll){
		PlayerBehaviour player = coll.GetComponent <PlayerBehaviour>();
		if (player != null)
			cam.ogY -= adjustY;
	}
}
