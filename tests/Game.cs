using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: every static of the scripts and the stand-ins back at its start, an
/// empty prefs file, then the scenes as the host loads them. Commands are the host's.
/// </summary>
public abstract class Game : IDisposable {
	readonly string prefs = Path.GetTempFileName();

	// Each static of the scripts and the stand-ins with its value from before any game ran.
	static readonly (FieldInfo field, object value)[] start = new[] { typeof(GameMaster), typeof(Engine) }
		.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected Game() {
		// Arrays start as copies of their first contents, other objects (lists, tables) anew.
		foreach (var (field, value) in start)
			field.SetValue(null, value is Array a ? a.Clone() : value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Scenes.Start();
	}

	public void Dispose() { File.Delete(prefs); }

	protected static void Do(params string[] commands) {
		foreach (var c in commands) Assert.True(Program.Run(c), c);
	}

	protected static string Screen() { return Program.Screen(); }

	protected static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
}
