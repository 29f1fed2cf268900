/*
 * Plays the title intro: once setPlay(true) is called, the title falls from y 4.9 to 2.9,
 * shrinking and fading in. It then raises finished. reset must be called before each run, because
 * it sets the start and target positions and the counter.
 */
using UnityEngine;

public class MainMenu_Init : MonoBehaviour {

	bool playing;
	bool finished;

	GameObject gameTitle;
	SpriteRenderer sr;
	Vector3 titleCurrentPosition;
	Vector3 titleTargetPosition;
	Vector3 titleCurrentScale;
	float counter;

	public void setPlay (bool b) {
		playing = b;
	}

	public bool hasFinished () {
		return finished;
	}

	// Use this for initialization
	void Start () {
		gameTitle = GameObject.Find("Title").gameObject;
		sr = (SpriteRenderer)GameObject.Find("Title").GetComponent(typeof (SpriteRenderer));

		 sr.color = new UnityEngine.Color(1, 1, 1, 0);
	}

	public void reset() {
		sr.color = new UnityEngine.Color(1, 1, 1, 0);


		playing = false;
		finished = false;
		counter = 0;
		titleCurrentPosition = new Vector3(0,4.9f,-9);
		titleCurrentScale = new Vector3(1,1,1);
		titleTargetPosition = new Vector3(0,2.9f,-9);
	}
	
	// Update is called once per frame
	void Update () {
		if (playing) {
			bool b = true;
			counter = counter + Time.deltaTime;
			if (titleCurrentPosition.y > titleTargetPosition.y) {
				b = false;
				// The fall follows y = 4.9 - 0.7t², which reaches 2.9 after about 1.69 s. Over the
				// fall, scale goes from 1.0 at y 4.9 to about 0.62 at 2.9, and alpha goes from 0
				// to 1.
				titleCurrentPosition.y = 4.9f - 0.7f*counter*counter;
				float s = (0.19f*titleCurrentPosition.y) + 0.069f;
				titleCurrentScale.x = s;
				titleCurrentScale.y = s;
				sr.color = new UnityEngine.Color(1, 1, 1, 1-(0.5f*(titleCurrentPosition.y - 2.9f)));
			}
			gameTitle.transform.position = titleCurrentPosition;
			gameTitle.transform.localScale = titleCurrentScale;
			// b stays true only on a frame that starts with the title at or below the target, and
			// that frame ends the animation.
			if (b) {
				finished = true;
				playing = false;
			}
		}
	}
}
