/*
 * Snaps this object to (-8, 2) every frame while the menu is in its ready-to-reset state.
 */
using UnityEngine;

public class bgLogoMovement : MonoBehaviour {

	void Update () {
		if (MainMenu.getState() ==  MenuState.MENUSTATE_READY_TO_RESET) {
			transform.position = new Vector3(-8f,2f);
		}
	}
}
