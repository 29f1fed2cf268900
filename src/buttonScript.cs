/*
 * A sprite button that switches each frame between its scene position and the visible position
 * given by init or init2. Mouse callbacks shift it down while pressed. They swap between the up
 * and down sprites only when init set switchy. A completed click is held until hasBeenClicked
 * reads and clears it.
 */
using UnityEngine;

public class buttonScript : MonoBehaviour {
	private bool visible = false;
	private bool clicked = false;
	private bool fingerDown = false;
	private bool draggedOn = false;
	private Vector3 hiddenPosition;
	private Vector3 visiblePosition;
	
	private Sprite btnUp;
	private Sprite btnDown;
	private float goDownPixels = 0.03f;
	
	private SpriteRenderer sr;
	/// <summary>
	/// This sheet is shared and loaded in every button's Start. init indexes into it, so init needs
	/// at least one Start to have run first.
	/// </summary>
	private static Sprite[] buttonSprites;
	
	private bool switchy = false;
	
	void Start () {
		buttonSprites = Resources.LoadAll<Sprite>("buttons");
        sr = GetComponent<SpriteRenderer> ();
		// The hidden spot keeps the x and y where the object was placed in the scene and uses z
		// -9.
		hiddenPosition = new Vector3(transform.position.x, transform.position.y, -9f);
		transform.position = hiddenPosition;
	}
	
	public void init(Vector2 pos, int up, int down) {
		visiblePosition = new Vector3(pos.x, pos.y, -9f);
		btnUp = buttonSprites[up];
		btnDown = buttonSprites[down];
		sr.sprite = btnUp;
		
		switchy = true;
	}
	
	public void init2(Vector2 pos) {
		// init2 sets no sprites and clears switchy, so the sprite never changes on press.
		visiblePosition = new Vector3(pos.x, pos.y, -10f);
		switchy = false;
	}
	
	public void setVisible(bool v) {
		visible = v;
	}
	
	public bool hasBeenClicked () {
		if(clicked) {
			clicked = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Dragging onto the button with the mouse already held shifts it down 0.03, matching a press.
	/// OnMouseExit undoes the shift, or the release does when it comes over the button.
	/// </summary>
	void OnMouseEnter() {
		if(fingerDown) {
			visiblePosition.y -= goDownPixels;
			draggedOn = true;
		}
		if(switchy)
			sr.sprite = btnDown;
	}
	void OnMouseExit() {
		if(fingerDown) {
			visiblePosition.y += goDownPixels;
			draggedOn = false;
		}
		if(switchy)
			sr.sprite = btnUp;
	}
	
	void OnMouseDown() {
		visiblePosition.y -= goDownPixels;
		if(switchy)
			sr.sprite = btnDown;
	}
	
	/// <summary>
	/// This fires only when the release happens over the same collider that received the press. The
	/// click then stays set until it is read.
	/// </summary>
	void OnMouseUpAsButton() {
		clicked = true;
		visiblePosition.y += goDownPixels;
		draggedOn = false;
		if(switchy)
			sr.sprite = btnUp;
	}
	
	void Update() {
		// fingerDown tracks the primary mouse button anywhere on screen, not just over this
		// button.
		if(Input.GetMouseButtonDown(0)) {
			fingerDown = true;
		}
		if(Input.GetMouseButtonUp(0)) {
			fingerDown = false;
			// A press begun elsewhere gets no OnMouseUpAsButton here, so its shift is undone now.
			if(draggedOn) {
				draggedOn = false;
				visiblePosition.y += goDownPixels;
				if(switchy)
					sr.sprite = btnUp;
			}
		}
		if(visible) {
			transform.position = visiblePosition;
		}else{
			transform.position = hiddenPosition;
		}
	}
}
