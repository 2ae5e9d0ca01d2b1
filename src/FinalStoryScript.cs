using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalStoryScript : MonoBehaviour {

	public float timer;
	// Use this for initialization
	void Start () {
		// The win screen loads after 8 seconds; a timer set in the Inspector is overwritten here.
		timer = 8.0f;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0)
			SceneManager.LoadScene ("WinScreen");
	}
}
