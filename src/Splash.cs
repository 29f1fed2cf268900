/*
 * Fades the splash sprite in from transparent and loads the "Main" scene once one second has
 * passed.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	private static SpriteRenderer sr;
	private static float count;
	private const float ANIMATION_LENGTH = 1f;
	
	// Use this for initialization
	void Start () {
		sr = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		sr.color = new Color(1,1,1,0);
	}
	
	// Update is called once per frame
	void Update () {
		count += Time.deltaTime;
		
		// Alpha is count times 3, so it reaches 1 after about a third of a second and the sprite
		// stays opaque for the rest.
		sr.color = new Color(1,1,1, count*3);
		
		if(count >= ANIMATION_LENGTH) {
			Application.LoadLevel ("Main");
		}
	}
}
