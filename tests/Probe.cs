using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Probe : Game {
	readonly ITestOutputHelper o;
	public Probe(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Run() {
		Do("wait 4.5", "tap 0 0.5", "wait 0.5", "tap 0 0", "wait 0.1");
		Vector3 last = At("Ball");
		bool hold = false;
		int frames = 0;
		for (; frames < 60 * 60 && !BallMovement.hasLost(); frames++) {
			var b = At("Ball"); var r = At("Miguelinho");
			float vx = (b.x - last.x) * 60, vy = (b.y - last.y) * 60;
			last = b;
			// contact when ball centre reaches head + 0.3
			float yc = r.y + 1.7f;
			float disc = vy * vy + 20 * (b.y - yc);
			float t = disc < 0 ? 0 : (vy + (float)Math.Sqrt(disc)) / 10f;
			float xc = Math.Clamp(b.x + vx * t, -2.2f, 2.2f);
			float target = xc + (xc > 0 ? 0.2f : -0.2f);
			bool onFloor = r.y <= -3.49f;
			if (onFloor) hold = r.x < target;
			Engine.SetMouseButton(hold);
			Engine.Step(1f / 60);
			if (frames % 30 == 0) o.WriteLine($"{frames / 60f:0.0} ball {b.x:0.00},{b.y:0.00} v {vx:0.0},{vy:0.0} runner {r.x:0.00},{r.y:0.00} hold {hold} xc {xc:0.00} t {t:0.00}");
		}
		o.WriteLine($"survived {frames / 60f} s; {Screen()}");
	}
}
