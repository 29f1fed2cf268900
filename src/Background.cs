/*
 * Builds and recycles a scrolling beach backdrop out of prefabs loaded by name through Resources.
 * resetElements destroys whatever sits in the ten-slot elements array and refills it. Slots 0–3
 * hold sand and sea strips that loop through bgLoopMovement. Slots 4–9 hold pieces driven by
 * bgDieMovement, which call willDestroy with their category string and slot index once they pass
 * their left limit, and willDestroy puts a random variant of the same category back in that slot.
 * Start must run before reset or willDestroy, because it allocates the array and the per-variant
 * headland tables.
 */
using System;
using UnityEngine;

public class Background : MonoBehaviour {
	/// <summary>
	/// Scroll speeds in world units per second; the movement scripts subtract speed times frame
	/// time from x each frame.
	/// </summary>
	const float SOMBRILLA_SPEED = 10.0f;
	const float SAND_SPEED = 3f;
	const float BARCO_SPEED = 1.3f;
	const float SEA_SPEED = 1.5f;
	const float MORRO_SPEED = 0.3f;
	const float NUBE_SPEED = 0.1f;

	static bool moving;

	/// <summary>
	/// Variant number last spawned in each category, so willDestroy can avoid picking the same
	/// prefab twice in a row.
	/// </summary>
	static int lastSombrilla = 1;
	static int lastMorro = 3;
	static int lastBarco = 2;
	static int lastNube = 2;
	/// <summary>
	/// Indexed by headland variant number 3–8 for random picks, plus 1 and 2; index 0 and 9 are
	/// never set. MorroMinX is the left limit and MorroStartX the base spawn x.
	/// </summary>
	static float[] MorroMinX;
	static float[] MorroStartX;

	static GameObject[] elements;
	static int nElements = 10;
	/// <summary>
	/// Variant 1 is forced exactly once after the level reaches 4, and both flags clear again
	/// whenever the level is below 4.
	/// </summary>
	static bool hasShownMorro1 = false;
	static bool readyforMorro1 = false;


	void Start () {
		MorroMinX = new float[10];
		MorroMinX[1] = -10;
		MorroMinX[2] = -10;
		MorroMinX[3] = -5.5f;
		MorroMinX[4] = -6.2f;
		MorroMinX[5] = -6.7f;
		MorroMinX[6] = -6.7f;
		MorroMinX[7] = -6.65f;
		MorroMinX[8] = -7;

		MorroStartX = new float[10];
		MorroStartX[1] = 9.5f;
		MorroStartX[2] = 9.2f;
		MorroStartX[3] = 4.6f;
		MorroStartX[4] = 5.2f;
		MorroStartX[5] = 5.7f;
		MorroStartX[6] = 5.7f;
		MorroStartX[7] = 5.4f;
		MorroStartX[8] = 5.7f;

		elements = new GameObject[nElements];
	}
	
	/// <summary>
	/// Unity's bool check on a GameObject skips entries already destroyed or never filled, and
	/// Destroy only takes effect at the end of the frame.
	/// </summary>
	static void resetElements() {
		if (elements.Length > 0) {
			foreach (GameObject element in elements) {
				if (element)
					Destroy(element);
			}
		}


		GameObject e;
		bgLoopMovement sm;

		// bgLoopMovement.init takes x, y, z, width, min x and speed. The two strips per layer
		// start 9.72 apart (-2 and 7.72). When one passes -8.65 it jumps ahead by 2 × 9.72, for
		// example from -8.7 to 10.74, which lands it behind its partner.
		e = (GameObject)Instantiate(Resources.Load("bgSand"));
		sm = (bgLoopMovement)e.GetComponent(typeof (bgLoopMovement));
		sm.init(-2f, -5.15f, 5f, 9.72f, -8.65f, SAND_SPEED);
		elements[0] = e;

		e = (GameObject)Instantiate(Resources.Load("bgSand"));
		sm = (bgLoopMovement)e.GetComponent(typeof (bgLoopMovement));
		sm.init(7.72f, -5.15f, 5f, 9.72f, -8.65f, SAND_SPEED);
		elements[1] = e;

		e = (GameObject)Instantiate(Resources.Load("bgSea"));
		sm = (bgLoopMovement)e.GetComponent(typeof (bgLoopMovement));
		sm.init(-2f, -3.15f, 6f, 9.72f, -8.65f, SEA_SPEED);
		elements[2] = e;

		e = (GameObject)Instantiate(Resources.Load("bgSea"));
		sm = (bgLoopMovement)e.GetComponent(typeof (bgLoopMovement));
		sm.init(7.72f, -3.15f, 6f, 9.72f, -8.65f, SEA_SPEED);
		elements[3] = e;


		GameObject g;
		bgDieMovement d;

		// bgDieMovement.init takes x, y, z, min x, speed, category and slot index. The index must
		// equal the array slot so that willDestroy replaces the right entry.
		g = (GameObject)Instantiate(Resources.Load("bgMorro2"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(5f, -1.55f, 7f, -11f, MORRO_SPEED, "MORRO", 4);
		elements[4] = g;


		g = (GameObject)Instantiate(Resources.Load("bgMorro3"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(15f, -1.55f, 7f, -5f, MORRO_SPEED, "MORRO", 5);
		elements[5] = g;

		g = (GameObject)Instantiate(Resources.Load("bgSombrilla1"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(4.84f, -5.3f, -9f, -4.5f, SOMBRILLA_SPEED, "SOMBRILLA", 6);
		elements[6] = g;


		g = (GameObject)Instantiate(Resources.Load("bgShip2"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(10f, -1.5f, 5f, -10f, BARCO_SPEED, "BARCO", 7);
		elements[7] = g;

		g = (GameObject)Instantiate(Resources.Load("bgCloud1"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(-1f, 4f, 11f, -5f, NUBE_SPEED, "NUBE", 8);
		elements[8] = g;


		g = (GameObject)Instantiate(Resources.Load("bgCloud2"));
		d = (bgDieMovement)g.GetComponent(typeof (bgDieMovement));
		d.init(3f, 1f, 11f, -5f, NUBE_SPEED, "NUBE", 9);
		elements[9] = g;
	}


	/// <summary>
	/// Rebuilds every backdrop piece, sets whether it scrolls, and clears the headland-1 flags so
	/// that variant can appear again.
	/// </summary>
	public static void reset(bool andPlay) {
		resetElements();
		moving = andPlay;

		resetElements();

		hasShownMorro1 = false;
		readyforMorro1 = false;
	}

	/// <summary>
	/// Called by a bgDieMovement when it passes its left limit. It destroys the object in slot n
	/// and spawns the next piece of category c into the same slot.
	/// </summary>
	public static void willDestroy(string c, int n) {
		Destroy(elements[n]);

		if (c == "MORRO") {
			int from1to8;
			// Below level 4 the flags are cleared. From level 4 on, the first headland respawn is
			// variant 1 and later ones are random.
			if (Music.getLevel() < 4) {
				readyforMorro1 = false;
				hasShownMorro1 = false;
			} else {
				readyforMorro1 = true;
			}
			if (readyforMorro1 == true && hasShownMorro1 == false) {
				hasShownMorro1 = true;
				from1to8 = 1;
			} else {
				// Convert.ToInt32 rounds to the nearest integer, with ties to even, so 3 + value ×
				// 5 gives 3–8. For example 0.5 gives 5.5, which rounds to 6. A repeat is bumped by
				// one, and 9 wraps back to 3.
				from1to8 = System.Convert.ToInt32(3 + UnityEngine.Random.value * (5));
				if (from1to8 == lastMorro) {
					from1to8 = lastMorro + 1;
					if (from1to8 == 9) from1to8 = 3;
				}
			}
			

			GameObject m = (GameObject)Instantiate(Resources.Load("bgMorro"+System.Convert.ToString(from1to8)));
			bgDieMovement d = (bgDieMovement)m.GetComponent(typeof (bgDieMovement));
			// Spawn x is the variant's base start plus up to 5 units. The left limit comes from
			// the same variant.
			d.init((MorroStartX[from1to8] + (UnityEngine.Random.value * (5))), -1.55f, 7f, MorroMinX[from1to8], MORRO_SPEED, c, n);	
			elements[n] = m;	
			lastMorro = from1to8;
		}
		if (c == "SOMBRILLA") {
			// Rounds 1 + value × 8 into the range 1–9. A repeat is bumped by one, and 10 wraps to
			// 1.
			int from1to9 = System.Convert.ToInt32(1+UnityEngine.Random.value*(8));
			if (from1to9 == lastSombrilla) {
				from1to9 = lastSombrilla + 1;
				if (from1to9 == 10) from1to9 = 1;	
			}
			GameObject s = (GameObject)Instantiate(Resources.Load("bgSombrilla"+System.Convert.ToString(from1to9)));
			bgDieMovement d = (bgDieMovement)s.GetComponent(typeof (bgDieMovement));
			d.init(4.84f+UnityEngine.Random.value*(2), -5.3f, -9f, -4.5f, SOMBRILLA_SPEED, c, n);		
			elements[n] = s;
			lastSombrilla = from1to9;
		}
		if (c == "BARCO") {
			// Rounds 1 + value × 3 into 1–4. A repeat is bumped by one, and 5 wraps to 1.
			int from1to4 = System.Convert.ToInt32(1+UnityEngine.Random.value*(3));
			if (from1to4 == lastBarco) {
				from1to4 = lastBarco + 1;
				if (from1to4 == 5) from1to4 = 1;	
			}
			GameObject b = (GameObject)Instantiate(Resources.Load("bgShip"+System.Convert.ToString(from1to4)));
			bgDieMovement d = (bgDieMovement)b.GetComponent(typeof (bgDieMovement));
			// Ships spawn between X 10 and 15.
			d.init((10f+UnityEngine.Random.value * (5)), -1.5f, 5f, -10f, BARCO_SPEED, c, n);		
			elements[n] = b;
			lastBarco = from1to4;
		}
		if (c == "NUBE") {
			int from1to4 = System.Convert.ToInt32(1+UnityEngine.Random.value*(3));
			if (from1to4 == lastNube) {
				from1to4 = lastNube + 1;
				if (from1to4 == 5) from1to4 = 1;	
			}
			GameObject v = (GameObject)Instantiate(Resources.Load("bgCloud"+System.Convert.ToString(from1to4)));
			bgDieMovement d = (bgDieMovement)v.GetComponent(typeof (bgDieMovement));
			// Clouds also get a random height between 0 and 4.
			d.init((4f+UnityEngine.Random.value * (4)), UnityEngine.Random.value*(4), 11f, -5f, NUBE_SPEED, "NUBE", n);		
			elements[n] = v;
			lastNube = from1to4;
		}
	}

	/// <summary>
	/// Read every frame by both movement scripts to decide whether to scroll.
	/// </summary>
	public static void setMoving(bool b) {
		moving = b;
	}

	public static bool isMoving() {
		return moving;
	}
}
