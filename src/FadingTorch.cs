using UnityEngine;

public class FadingTorch : MonoBehaviour {

	SpriteRenderer rend;
	Color newColor;
	bool dimming = true;
	// Use this for initialization
	void Start () {
		rend = GetComponent<SpriteRenderer>();
		newColor = rend.color;
	}
	
	// Update is called once per frame
	void Update () {
		// Reads the current alpha each frame so changes made elsewhere are kept.
		newColor = rend.color;
		// Fades between roughly 0.45 and 0.70 alpha at 0.2 per second, about 1.25 seconds for each
		// direction.
		if (dimming){
			newColor.a -= 0.2f*Time.deltaTime;
			if (newColor.a < .45)
				dimming = false;
		}
		else {
			newColor.a += 0.2f*Time.deltaTime;
			if (newColor.a > .70)
				dimming = true;
		}
		rend.color = newColor;
	}
}
