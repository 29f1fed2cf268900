/*
 * The game's two scenes and its resources, built in code in place of the Unity scene and asset
 * files: every object the scripts find by name, with blank sprites and silent clips.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builders run from Engine.LoadScene, which clears the scene first, so each load makes fresh
/// objects.
/// </summary>
public static class Scenes {
	/// <summary>
	/// One frame at 60 frames a second; Program and the tests step by it.
	/// </summary>
	public const float FRAME = 1f / 60;

	static readonly string[] buttons = {
		"buttonPlay", "buttonBuy", "buttonMore", "buttonRePlay", "buttonQuit", "btnRemove", "btnRestore", "btnCancel"
	};

	/// <summary>Registers the scenes and resources and loads "Splash".</summary>
	public static void Start() {
		// Scenes are registered before the load, because LoadScene calls the builder registered
		// under the name.
		Engine.AddScene("Splash", BuildSplash);
		Engine.AddScene("Main", BuildMain);
		AddResources();
		Engine.LoadScene("Splash");
	}

	static void BuildSplash() {
		Make("Splash", typeof(SpriteRenderer), typeof(Splash));
	}

	static void BuildMain() {
		// Buttons come first, so their Start (which loads the button sheet) runs before MainMenu's;
		// the runner and the ball update before Score.
		for (int i = 0; i < buttons.Length; i++) {
			var b = Make(buttons[i], typeof(SpriteRenderer), typeof(Collider2D), typeof(buttonScript));
			// Each button is parked off screen: index i stands at x 20 + 3i, y 20 (buttonQuit at
			// 32, 20) until a script moves it. Program.Screen lists only buttons within 10 units.
			b.transform.position = new Vector3(20 + 3 * i, 20, 0);
			// A 2 by 0.6 box, so a tap at (0, 0.5) hits a button centred there with 1 to spare
			// across and 0.3 up or down.
			b.GetComponent<Collider2D>().size = new Vector2(2, 0.6f);
		}
		// The runner stands on its position: a box of PlayerMovement's WIDTH by HEIGHT above it.
		var runner = Body("Miguelinho", typeof(PlayerMovement), 0.8f, 1.4f);
		runner.tag = "Player";
		// The offset is half of the 1.4 height, so the box's bottom edge lies on the runner's
		// position.
		runner.GetComponent<Collider2D>().offset = new Vector2(0, 0.7f);
		// The animator's state integer 7 reads as "Dead"; for the Ball, 1 reads as "Ball stop".
		Animate(runner, 7, "Dead");
		Animate(Body("Ball", typeof(BallMovement), 0.6f, 0.6f), 1, "Ball stop");
		Body("Rock", typeof(Rock), 0.6f, 0.6f);
		Body("Cangrejo", typeof(Cangrejos), 0.6f, 0.6f);
		for (int type = 1; type <= 2; type++) {
			var bird = Body("Bird" + type, typeof(Bird), 0.6f, 0.6f);
			bird.tag = "Bird";
			// The two birds share the Bird script and differ only by this type field, 1 or 2.
			bird.GetComponent<Bird>().type = type;
		}
		// Each of these objects is named after its class.
		foreach (var t in new[] { typeof(GameMaster), typeof(GameControl), typeof(Music), typeof(SFX), typeof(Ads),
				typeof(UnibilScript), typeof(Background), typeof(MainMenu), typeof(AfterMenu), typeof(Score), typeof(BallAlert) })
			Make(t.Name, t);
		Make("BuyAlert", typeof(SpriteRenderer), typeof(BuyAlert));
		Make("Tutorial", typeof(Tutorial));
		Make("MainMenu_Init", typeof(MainMenu_Init));
		Make("Logo", typeof(SpriteRenderer), typeof(bgLogoMovement));

		// Sprite-only objects found by name; Num0 to Num5 and NumSmall0 to NumSmall5 are the
		// digits Program reads.
		foreach (var name in new[] { "Title", "alertMsg", "Cell", "High", "Medal1", "Medal2", "Medal3", "Hand",
				"TextTut1", "TextTut2", "bigMedal1", "bigMedal2", "bigMedal3" }
				.Concat(Enumerable.Range(0, 6).SelectMany(i => new[] { "Num" + i, "NumSmall" + i })))
			Make(name, typeof(SpriteRenderer));
		Make("littleMig", typeof(SpriteRenderer), typeof(Animator));
	}

	/// <summary>
	/// A new object joins the scene at once, and adding a behaviour sends it OnEnable then. Start
	/// waits for the next Step and runs in the order added, which is why the build order matters.
	/// </summary>
	static GameObject Make(string name, params Type[] components) {
		var go = new GameObject(name);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Body(string name, Type script, float width, float height) {
		var go = Make(name, typeof(SpriteRenderer), typeof(Animator), typeof(Collider2D), script);
		go.GetComponent<Collider2D>().size = new Vector2(width, height);
		return go;
	}

	static void Animate(GameObject go, int state, string name) {
		go.GetComponent<Animator>().stateNames[state] = name;
	}

	static void AddResources() {
		// Prefabs stay out of the scene until Instantiate copies them in; bgMorro1 to bgMorro8 and
		// the others are numbered from 1.
		Resources.AddPrefab("bgSand", typeof(SpriteRenderer), typeof(bgLoopMovement));
		Resources.AddPrefab("bgSea", typeof(SpriteRenderer), typeof(bgLoopMovement));
		foreach (var (piece, count) in new[] { ("bgMorro", 8), ("bgSombrilla", 9), ("bgShip", 4), ("bgCloud", 4) })
			for (int i = 1; i <= count; i++)
				Resources.AddPrefab(piece + i, typeof(SpriteRenderer), typeof(bgDieMovement));

		Sheet("buttons", 4, i => new[] { "Play", "Buy", "More", "Quit" }[i]);
		Sheet("Tutorial", 3, i => "Tutorial_" + i);
		// Indexes 0 to 9 are big0 to big9, 10 is High, 11 is Text_11, and 12 to 21 are small0 to
		// small9; Program strips "big" or "small" to read the digit.
		Sheet("Text", 22, i => i < 10 ? "big" + i : i == 10 ? "High" : i == 11 ? "Text_11" : "small" + (i - 12));
		// The first three sprites are named medal and the last three noMedal.
		Sheet("Medals", 6, i => i < 3 ? "medal" : "noMedal");

		// Lengths are in seconds: a non-looping source stops once its clip's length has passed on
		// the clock.
		foreach (var (clip, length) in new[] { ("IntroAB.mono", 6f), ("IntroB.mono", 12f), ("GameTABC.mono", 197.911f),
				("GameC.mono", 230.115f), ("Tutorial.mono", 8f), ("BORREGA2", 1f), ("BORREGA3", 1f), ("OUCH", 0.5f), ("WHISTLE", 1f) })
			Resources.Add(clip, new AudioClip(clip, length));
	}

	static void Sheet(string name, int count, Func<int, string> spriteName) {
		// Sprites are stored under the sheet name in index order, so LoadAll returns them in that
		// order.
		Resources.Add(name, Enumerable.Range(0, count).Select(i => (UnityEngine.Object)new Sprite(spriteName(i))).ToArray());
	}
}
