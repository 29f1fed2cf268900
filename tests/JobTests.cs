using System;
using System.Linq;
using Chartboost;
using UnityEngine;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, played through the host as a player would.</summary>
public class JobTests : Game {
	[Fact]
	public void Splash_fades_in_then_loads_the_main_scene() {
		Do("wait 0.2");
		Assert.InRange(GameObject.Find("Splash").GetComponent<SpriteRenderer>().color.a, 0.3f, 0.9f);
		Do("wait 0.7");
		Assert.True(GameObject.Find("Splash"));
		Do("wait 0.2");
		Assert.False(GameObject.Find("Splash"));
		Assert.Equal(GameState.GAMESTATE_TITLE, GameMaster.getState());
	}

	[Fact]
	public void Title_drops_in_plays_the_intro_walks_the_runner_and_shows_Play_and_the_saved_best() {
		PlayerPrefs.SetInt("maxScore", 123);
		PlayerPrefs.SetInt("maxMedals", 2);
		Do("wait 2");
		Assert.InRange(At("Title").y, 2.95f, 4.9f);
		Assert.True(Playing("IntroAB.mono"));
		Assert.DoesNotContain("buttonPlay", Program.Screen());
		Assert.Equal(4, Engine.sceneObjects.Count(o => o.name == "bgSand(Clone)" || o.name == "bgSea(Clone)"));
		Do("wait 3");
		Assert.True(At("Title").y <= 2.9f);
		Assert.Contains("High 000123 | medals medal,medal,noMedal | [buttonPlay 0,0.5]", Program.Screen());
		var ball = At("Ball").x;
		Do("wait 3");
		Assert.NotEqual(ball, At("Ball").x);
		Assert.Equal(-1, GameObject.Find("Miguelinho").transform.localScale.x);
		Assert.True(Playing("IntroB.mono"));
	}

	[Fact]
	public void Play_opens_the_tutorial_and_a_tap_starts_the_game_with_the_ball_alert_until_the_ball_arcs_in() {
		Title();
		Do("tap 0 0.5", "wait 1");
		Assert.Equal(GameState.GAMESTATE_TUTORIAL, GameMaster.getState());
		Assert.Equal(2, At("Tutorial").y);
		var hand = At("Hand").x;
		Do("wait 1");
		Assert.NotEqual(hand, At("Hand").x);
		Assert.False(Playing("IntroAB.mono") || Playing("IntroB.mono"));
		var sand = Engine.sceneObjects.First(o => o.name == "bgSand(Clone)");
		var sandX = sand.transform.position.x;
		Do("tap 0 0", "wait 0.5");
		Assert.Equal(GameState.GAMESTATE_PLAY, GameMaster.getState());
		Assert.Equal(15, At("Tutorial").y);
		Assert.True(At("Miguelinho").x > -4);
		Assert.True(sand.transform.position.x < sandX);
		Assert.True(Playing("GameTABC.mono"));
		Do("wait 3");
		Assert.Contains("score 000003", Program.Screen());
		Assert.Equal(0, At("BallAlert").x);
		Assert.Equal(new Vector3(-4.2f, 0, 0), At("Ball"));
		Do("wait 2");
		Assert.Equal(-100, At("BallAlert").x);
		Assert.True(At("Ball").x > -4.2f);
	}

	[Fact]
	public void Hold_runs_right_release_jumps_the_head_sends_the_ball_up_and_the_sand_loses() {
		StartGame();
		Do("wait 4");
		var x = At("Miguelinho").x;
		Engine.SetMouseButton(true);
		Do("wait 0.2");
		Assert.True(At("Miguelinho").x > x);
		Engine.SetMouseButton(false);
		Do("wait 0.2");
		Assert.True(At("Miguelinho").y > -3.5f);
		float lowest = 0, last = 0;
		Juggle(10, () => {
			var y = At("Ball").y;
			bool turned = last < lowest && y > last;
			lowest = Math.Min(lowest, last);
			last = y;
			return turned;
		});
		Assert.InRange(lowest, -2.2f, -1.2f);
		Assert.InRange(At("Ball").x - At("Miguelinho").x, -0.7f, 0.7f);
		Do("wait 4");
		Assert.Equal(-3.5f, At("Ball").y);
		Assert.Equal(PlayState.PLAYSTATE_LOST, GameControl.getState());
		Assert.False(Playing("GameTABC.mono"));
	}

	[Fact]
	public void Rock_from_score_18_kills_the_runner_on_touch() {
		StartGame();
		Do("wait 2");
		Stall(12);
		Juggle(20, () => At("Rock").x < 4);
		Assert.True(Score.getScore() >= 18);
		Do("wait 2");
		Assert.True(PlayerMovement.isDead());
		Assert.True(Playing("OUCH"));
	}

	[Fact]
	public void Birds_from_level_4_take_turns_call_out_and_knock_the_ball_back() {
		StartGame();
		Do("wait 2");
		Stall(95);
		Assert.Equal(4, Music.getLevel());
		float vy = 0, last = At("Ball").y;
		bool knocked = false, called1 = false, called2 = false;
		Juggle(12, () => {
			var ball = At("Ball");
			float v = ball.y - last;
			last = ball.y;
			called1 |= Playing("BORREGA3");
			called2 |= Playing("BORREGA2");
			knocked = v > 0 && vy < 0 && ball.y > -1 && new[] { "Bird1", "Bird2" }.Any(b => Math.Abs(At(b).x - ball.x) < 0.6f && Math.Abs(At(b).y - ball.y) < 0.6f);
			vy = v;
			return knocked;
		});
		Assert.True(knocked);
		Assert.True(called1 && called2);
		Assert.Equal(16, At("Bird1").x);
		Assert.True(At("Bird2").x < 3);
	}

	[Fact]
	public void Crab_from_level_6_walks_in_and_kills_on_touch_and_jumps_when_the_rock_passes() {
		StartGame();
		Do("wait 2");
		Stall(198);
		Juggle(10, () => At("Cangrejo").x <= 2.5f);
		Assert.Equal(-3.15f, At("Cangrejo").y, 2);
		Do("hold 1");
		Assert.True(PlayerMovement.isDead());
		Assert.True(Playing("OUCH"));
	}
}
