using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: every static of the scripts and the stand-ins back at its start, an
/// empty prefs file, then the scenes as the host loads them, played through the host's commands.
/// </summary>
public abstract class Game : IDisposable {
	// Each static of the scripts and the stand-ins with its value from before any game ran.
	static readonly (FieldInfo field, object value)[] start = new[] { typeof(GameMaster), typeof(Engine) }
		.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	readonly string prefs = Path.GetTempFileName();

	protected Game() { Restart(); }

	public void Dispose() { File.Delete(prefs); }

	/// <summary>Starts the game anew as a new launch would: only the saved prefs stay.</summary>
	protected void Restart() {
		// Arrays start as copies of their first contents, other objects (lists, tables) anew.
		foreach (var (field, value) in start)
			field.SetValue(null, value is Array a ? a.Clone() : value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		UnityEngine.Random.InitState(2);
		Scenes.Start();
	}

	protected static void Do(params string[] commands) {
		foreach (var c in commands) Assert.True(Program.Run(c), c);
	}

	/// <summary>Splash, then the title until Play shows.</summary>
	protected static void Title() { Do("wait 5"); }

	/// <summary>Play, then a tap that closes the tutorial.</summary>
	protected static void StartGame() {
		Title();
		Do("tap 0 0.5", "wait 0.5", "tap 0 0", "wait 0.1");
		Assert.Equal(GameState.GAMESTATE_PLAY, GameMaster.getState());
	}

	/// <summary>One long frame, as when the device stalls: the clock and the score jump ahead.</summary>
	protected static void Stall(float seconds) { Engine.Step(seconds); }

	/// <summary>
	/// Plays as a simple player would for the given time, or until the round is lost or stop says:
	/// holds to run right while the runner stands left of where the ball will come down, lets go
	/// otherwise, so that the ball meets the head a little off centre and goes back to the middle.
	/// </summary>
	protected static void Juggle(float seconds, Func<bool> stop = null) {
		var last = At("Ball");
		bool hold = false;
		for (int i = 0; i < seconds * 60 && GameControl.getState() == PlayState.PLAYSTATE_PLAYING && (stop == null || !stop()); i++) {
			Vector3 ball = At("Ball"), runner = At("Miguelinho");
			float vx = (ball.x - last.x) * 60, vy = (ball.y - last.y) * 60;
			last = ball;
			float rise = vy * vy + 20 * (ball.y - runner.y - 1.7f);
			float x = Math.Clamp(ball.x + vx * (rise < 0 ? 0 : (vy + (float)Math.Sqrt(rise)) / 10), -2.2f, 2.2f);
			if (runner.y <= -3.49f) hold = runner.x < x + (x > 0 ? 0.2f : -0.2f);
			Engine.SetMouseButton(hold);
			Engine.Step(Scenes.FRAME);
		}
		Engine.SetMouseButton(false);
	}

	protected static Vector3 At(string name) { return Program.At(name); }

	protected static bool Playing(string clip) {
		return Engine.FindAll<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
	}

	protected static void SetStatic(Type type, string field, object value) {
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}
}
