/*
 * The start: plays the game on the engine stand-in from commands typed one a line (wait S, tap X Y,
 * hold S, back), 60 frames a second, and prints a line of what the screen shows after each.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	const string USAGE = "usage: wait S | tap X Y | hold S | back";

	public static void Main() {
		Scenes.Start();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line) ? Screen() : USAGE);
		}
	}

	/// <summary>Plays one command; false when the line can't be read.</summary>
	public static bool Run(string line) {
		// Every word after the verb must read as an invariant-culture float or it becomes NaN,
		// which rejects the whole line.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
		if (n.Any(float.IsNaN)) return false;
		// Chooses on the verb and the count of numbers, so "tap 1 2" matches "tap/2", while "tap
		// 1" or an unknown verb falls through to false; a blank line gives "/0".
		switch (words.FirstOrDefault() + "/" + n.Length) {
		case "wait/1":
			Frames(n[0]);
			return true;
		case "tap/2":
			// The pointer is set before the press, so the down frame and the up frame both see it
			// over the same collider.
			Engine.pointer = new Vector2(n[0], n[1]);
			Press(Scenes.FRAME);
			return true;
		case "hold/1":
			Press(n[0]);
			return true;
		case "back/0":
			// Step copies the key to Input for one frame and then clears it, so exactly one frame
			// sees the key-up.
			Engine.ReleaseKey(KeyCode.Escape);
			Frames(Scenes.FRAME);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The button is held for the given time, then one released frame lets the engine see it come
	/// up; a tap holds for one frame.
	/// </summary>
	static void Press(float seconds) {
		Engine.SetMouseButton(true);
		Frames(seconds);
		Engine.SetMouseButton(false);
		Frames(Scenes.FRAME);
	}

	/// <summary>
	/// Seconds round to whole frames with at least one: 0.2 gives 12 frames and 0 gives 1. The loop
	/// stops early once the game quits.
	/// </summary>
	static void Frames(float seconds) {
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Scenes.FRAME)) && !Application.isQuitting; i++)
			Engine.Step(Scenes.FRAME);
	}

	/// <summary>One line: time, states, then what shows on screen.</summary>
	public static string Screen() {
		// While the splash object exists, only the clock is shown.
		if (GameObject.Find("Splash")) return string.Format("{0:0.00}s splash", AudioSettings.dspTime);
		// Buttons are listed only within 10 units of the origin, since Scenes parks them at y 20.
		// A big medal counts when it is at y 2, and an alert when it has moved to 0.
		var parts = new[] {
			string.Format("{0:0.00}s {1} {2}", AudioSettings.dspTime, GameMaster.getState(), GameControl.getState()),
			Digits("score ", "Num", "big"),
			Digits("High ", "NumSmall", "small"),
			Sprites("medals", "Medal1", "Medal2", "Medal3"),
			string.Join(" ", Enumerable.Range(1, 3).Select(i => "bigMedal" + i).Where(m => At(m).y == 2)),
			string.Join(" ", Engine.FindAll<buttonScript>().Select(b => (b.name, p: b.transform.position))
				.Where(b => Math.Abs(b.p.x) < 10 && Math.Abs(b.p.y) < 10).Select(b => string.Format("[{0} {1:0.##},{2:0.##}]", b.name, b.p.x, b.p.y))),
			Tutorial.isShowing() ? "tutorial" : "",
			At("BallAlert").x == 0 ? "ball alert" : "",
			At("BuyAlert").y == 0 ? "buy dialog" : "",
			Chartboost.CBBinding.isImpressionVisible() ? "ad: " + Chartboost.CBBinding.impression : "",
			"clips: " + string.Join(",", Engine.FindAll<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name)),
			string.Format("runner {0:0.00},{1:0.00} ball {2:0.00},{3:0.00}", At("Miguelinho").x, At("Miguelinho").y, At("Ball").x, At("Ball").y),
		};
		// Empty parts are dropped so that the separators don't double.
		return string.Join(" | ", parts.Where(p => p != ""));
	}

	/// <summary>
	/// Find gives null for an unknown name, so a missing object throws here.
	/// </summary>
	public static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	static Sprite Sprite(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite; }

	static string Digits(string label, string prefix, string spritePrefix) {
		// Reads Num5 down to Num0, most significant first. Each sprite name loses its prefix, so
		// big0,big0,big0,big1,big2,big3 reads as 000123; any unset digit hides the whole number.
		var digits = Enumerable.Range(0, 6).Reverse().Select(i => Sprite(prefix + i)).ToArray();
		return digits.Any(s => s == null) ? "" : label + string.Concat(digits.Select(s => s.name.Substring(spritePrefix.Length)));
	}

	static string Sprites(string label, params string[] names) {
		// Lists the names of the sprites that are set, in argument order; if none is set the part
		// is empty.
		var shown = names.Where(n => Sprite(n) != null).Select(n => Sprite(n).name).ToArray();
		return shown.Length == 0 ? "" : label + " " + string.Join(",", shown);
	}
}
