/*
 * Runs a purchase dialog made of this object's sprite and the "alertMsg" panel, all through static
 * state so other scripts can open and close it without a reference. showAlert resets the alphas
 * and the panel scale and starts a fade-in. Update first fades this sprite, then fades and grows
 * the panel, and only when both are done shows the three buttons and polls them. Remove starts a
 * purchase, Restore restores transactions, and Cancel closes the dialog and releases the main
 * menu's buy lock. Start must have run before showAlert, because showAlert writes to the cached
 * renderers.
 */
using UnityEngine;

public class BuyAlert : MonoBehaviour {
	private static GameObject go;
	private static SpriteRenderer sr;
	private static SpriteRenderer sr2;
	private static bool showing = false;
	private static float alpha = 0.0f;
	private static float alpha2 = 0.0f;
	private static bool animatingBack = false;
	private static bool animatingAlert = false;
	private static buttonScript btnRemove;
	private static buttonScript btnRestore;
	private static buttonScript btnCancel;
	
	private static float scale2 = 0.08f;
	
	private static bool hasClicked = false;
	// Use this for initialization
	void Start () {
		go = GameObject.Find("alertMsg").gameObject;
        sr = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		sr2 = go.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		
		btnRestore = GameObject.Find("btnRestore").GetComponent(typeof(buttonScript)) as buttonScript;
		btnCancel = GameObject.Find("btnCancel").GetComponent(typeof(buttonScript)) as buttonScript;
		btnRemove = GameObject.Find("btnRemove").GetComponent(typeof(buttonScript)) as buttonScript;
		
		btnRemove.init2(new Vector2(0, 0.5f));
		btnRestore.init2(new Vector2(0, -0.3f));
		btnCancel.init2(new Vector2(0, -1.1f));
	}
	
	// Update is called once per frame
	void Update () {
		if(showing){
			transform.position = new Vector3(0, 0, -9);
			go.transform.position = new Vector3(0, 0, -10);
			
			go.transform.localScale = new Vector3(scale2, scale2, 1);
			
			sr.color = new Color(1, 1, 1, alpha);
			sr2.color = new Color(1, 1, 1, alpha2);
			
			if(animatingBack){
				var animationendedyet = true;
				// primeiro o de baixo
				if(alpha <= 0.6f){
					animationendedyet = false;
					alpha += Time.deltaTime * 1.5f;
				}
				if(alpha >= 0.3f){
					if(alpha2 < 1f){
						animationendedyet = false;
						alpha2 += Time.deltaTime * 3f;
					}
					// Panel scale grows from 0.08 to 0.16 at 0.2 per second, which takes about 0.4
					// s. The last step overshoots slightly.
					if(scale2 < 0.16f){
						animationendedyet = false;
						scale2 += Time.deltaTime * 0.2f;
					}
				}
				
				// Nothing moved this frame, so every value is snapped to its exact target before
				// the buttons go live.
				if(animationendedyet){
					alpha = 0.6f;
					alpha2 = 1f;
					scale2 = 0.16f;
					animatingBack = false;
				}
				
			}else{
				
				btnRemove.setVisible(true);
				btnRestore.setVisible(true);
				btnCancel.setVisible(true);
				
				// hasBeenClicked clears each button's flag as it reports it. Remove and Restore
				// leave the dialog open until a purchase callback calls finishAlert.
				if(!hasClicked){
					if(btnRemove.hasBeenClicked()) {
						UnibilScript.buy();
					}
					if(btnRestore.hasBeenClicked()){
						UnibilScript.restore();
					}
					if(btnCancel.hasBeenClicked()){
						showing = false;
						MainMenu.finishedBuying();
					}
				}
			}
			
		}else{
			// A hidden dialog is moved 30 units up rather than disabled. Its alpha keeps whatever
			// value it last had.
			sr.color = new Color(1, 1, 1, alpha);
			transform.position = new Vector3(0, 30, -9);
			btnRemove.setVisible(false);
			btnRestore.setVisible(false);
			btnCancel.setVisible(false);
		}
	}
	
	/// <summary>
	/// Resets every animated value to its start before showing, so reopening always replays the
	/// full fade. Buttons stay hidden until Update finishes the animation.
	/// </summary>
	public static void showAlert(){
		alpha = 0;
		alpha2 = 0;
		scale2 = 0.08f;
		hasClicked = false;
		
		sr.color = new Color(1,1,1, alpha);
		sr2.color = new Color(1,1,1, alpha2);
		animatingBack = true;
		showing = true;
		
		
		btnRemove.setVisible(false);
		btnRestore.setVisible(false);
		btnCancel.setVisible(false);
	}
	
	public static void finishAlert(){
		showing = false;
	}
}
