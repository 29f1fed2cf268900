/*
 * Plays the game through Program's commands and Engine's input, one xUnit test per feature, and
 * checks positions, game states, the screen line, playing clips and saved prefs. Each test starts
 * from the Game base's reset, so statics and the prefs file begin fresh. Stall jumps the clock in
 * one long frame to reach later levels without playing through them, and Juggle keeps the ball up
 * in the meantime.
 */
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
		// About 0.2 s in, the splash is part-way through its fade, so its alpha lies strictly
		// between clear and full.
		Assert.InRange(GameObject.Find("Splash").GetComponent<SpriteRenderer>().color.a, 0.3f, 0.9f);
		Do("wait 0.7");
		// The splash is still there at 0.9 s and gone by 1.1 s, when the main scene has replaced
		// it.
		Assert.True(GameObject.Find("Splash"));
		Do("wait 0.2");
		Assert.False(GameObject.Find("Splash"));
		Assert.Equal(GameState.GAMESTATE_TITLE, GameMaster.getState());
	}

	[Fact]
	public void Title_drops_in_plays_the_intro_walks_the_runner_and_shows_Play_and_the_saved_best() {
		// Saved before the main scene loads, so the title reads them: High 000123 and two of three
		// medals.
		PlayerPrefs.SetInt("maxScore", 123);
		PlayerPrefs.SetInt("maxMedals", 2);
		Do("wait 2");
		Assert.InRange(At("Title").y, 2.95f, 4.9f);
		Assert.True(Playing("IntroAB.mono"));
		Assert.DoesNotContain("buttonPlay", Program.Screen());
		// Four copies of the sand and sea backgrounds are in the scene.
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
		// A press begun beside Play and let go over it is no click, and leaves Play where it stood.
		Engine.pointer = new Vector2(3, 3);
		Engine.SetMouseButton(true);
		Do("wait 0.1");
		Engine.pointer = new Vector2(0, 0.5f);
		Do("wait 0.1");
		Engine.SetMouseButton(false);
		Do("wait 0.1");
		// Nothing lay under (3, 3) at the press, so the engine's pressed collider is null and the
		// release over Play sends no OnMouseUpAsButton.
		Assert.Equal(GameState.GAMESTATE_TITLE, GameMaster.getState());
		Assert.Equal(0.5f, At("buttonPlay").y, 3);
		Do("tap 0 0.5", "wait 1");
		Assert.Equal(GameState.GAMESTATE_TUTORIAL, GameMaster.getState());
		// The tutorial shows at y 2; after the tap it sits at 15, out of view.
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
		// The ball waits at its start while the alert shows, and leaves once the alert has moved
		// off to x -100.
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
		// The stop test fires on the ball's first rise after dipping below 0. At that point lowest
		// holds the bottom of the bounce, which must fall between -2.2 and -1.2.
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
		// No input from here: up to 300 frames, 5 s, for the ball to drop to the sand at -3.5.
		for (int i = 0; i < 300 && !BallMovement.hasLost(); i++) Engine.Step(Scenes.FRAME);
		Assert.Equal(-3.5f, At("Ball").y);
		Assert.True(Playing("WHISTLE"));
		Do("wait 0.1");
		Assert.NotEqual(GameState.GAMESTATE_PLAY, GameMaster.getState());
		Assert.False(Playing("GameTABC.mono"));
	}

	[Fact]
	public void Rock_from_score_18_kills_the_runner_on_touch() {
		StartGame();
		Do("wait 2");
		// One 12-second frame lifts the score without juggling through it. Juggling then stops
		// once the rock is within x 4, and the runner stands still for it.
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
			// A knock is a fall turning into a rise above y -1 with a bird within 0.6 of the ball
			// on both axes; a head bounce turns lower than that.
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
	public void Crab_from_level_6_walks_in_and_kills_on_touch() {
		StartGame();
		Do("wait 2");
		// Skipping 198 s puts play at level 6. Juggling stops once the crab reaches x 2.5, then a
		// one-second hold runs the runner into it.
		Stall(198);
		Juggle(10, () => At("Cangrejo").x <= 2.5f);
		// The crab walks along y -3.15, checked to two decimals.
		Assert.Equal(-3.15f, At("Cangrejo").y, 2);
		Do("hold 1");
		Assert.True(PlayerMovement.isDead());
		Assert.True(Playing("OUCH"));
	}
}

public class MoreJobTests : Game {
	[Fact]
	public void Score_follows_the_music_clock_and_levels_3_and_5_earn_medals_with_a_big_medal() {
		StartGame();
		Do("wait 3");
		Assert.Contains("score 000003 | medals noMedal,noMedal,noMedal", Program.Screen());
		// 3 s played plus 89 skipped gives 92, past level 3: one medal, with the big medal shown
		// at y 2.
		Stall(89);
		Assert.Contains("score 000092 | medals medal,noMedal,noMedal", Program.Screen());
		Assert.Equal(2, At("bigMedal1").y);
		Do("wait 0.5");
		Stall(103);
		Assert.Contains("score 000196 | medals medal,medal,noMedal", Program.Screen());
		// Once the second medal shows, the first big medal has moved away to y 7.
		Assert.Equal(7, At("bigMedal1").y);
		Assert.Equal(2, At("bigMedal2").y);
	}

	[Fact]
	public void Game_over_saves_the_best_and_the_after_play_menu_replays_or_quits_to_the_title() {
		StartGame();
		// With no input the ball falls and the round ends within 10 s; the 6 points are saved as
		// the best.
		Do("wait 10");
		Assert.Equal(GameState.GAMESTATE_AFTERPLAY, GameMaster.getState());
		Assert.False(Playing("GameTABC.mono"));
		Assert.Equal(6, PlayerPrefs.GetInt("maxScore"));
		Assert.Contains("[buttonRePlay 0,0.5] [buttonQuit 0,-0.5]", Program.Screen());
		// Replay at (0, 0.5) goes straight to the tutorial; later, Quit at (0, -0.5) goes back to
		// the title.
		Do("tap 0 0.5", "wait 0.1");
		Assert.Equal(GameState.GAMESTATE_TUTORIAL, GameMaster.getState());
		Assert.True(Tutorial.isShowing());
		Do("tap 0 0", "wait 3");
		Assert.Contains("score 000003", Program.Screen());
		Do("wait 10", "tap 0 -0.5", "wait 4");
		Assert.Equal(GameState.GAMESTATE_TITLE, GameMaster.getState());
		Assert.Contains("High 000006", Program.Screen());
		// A new launch keeps only the prefs file, and the best still shows.
		Restart();
		Title();
		Assert.Contains("High 000006", Program.Screen());
	}

	[Fact]
	public void An_interstitial_shows_before_the_after_play_menu_and_the_back_key_moves_on() {
		StartGame();
		GameMaster.showAd = true;
		Do("wait 10");
		Assert.Equal(GameState.GAMESTATE_AD, GameMaster.getState());
		Assert.Equal("interstitial", CBBinding.impression);
		Assert.False(Ads.canClick());
		// Two seconds on, the ad still holds the game; only the back key closes it and fires the
		// dismiss event.
		Do("wait 2");
		Assert.Equal(GameState.GAMESTATE_AD, GameMaster.getState());
		Do("back", "wait 0.1");
		Assert.Equal(GameState.GAMESTATE_AFTERPLAY, GameMaster.getState());
		Assert.Contains("[buttonRePlay 0,0.5]", Program.Screen());
		Assert.False(GameMaster.showAd);
	}

	[Fact]
	public void More_shows_once_cached_and_opens_more_apps_which_takes_the_taps_until_back() {
		// More is still hidden at 6 s and shown by 7 s, at (0, -1.5).
		Do("wait 6");
		Assert.DoesNotContain("buttonMore", Program.Screen());
		Do("wait 1");
		Do("tap 0 -1.5", "wait 0.1");
		Assert.Equal("more apps", CBBinding.impression);
		// While more apps shows, a tap on Play leaves the game on the title.
		Do("tap 0 0.5", "wait 0.2");
		Assert.Equal(GameState.GAMESTATE_TITLE, GameMaster.getState());
		Do("back", "wait 0.1");
		Assert.False(CBBinding.isImpressionVisible());
		Assert.False(Application.isQuitting);
	}

	[Fact]
	public void Back_with_no_ad_showing_quits() {
		Title();
		// With nothing showing, the back key quits, and isQuitting ends Program.Main's loop.
		Do("back");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void Buy_opens_the_dialog_whose_buttons_reach_billing_which_answers_unpaid() {
		Title();
		Do("tap 0 -0.5", "wait 0.2");
		Assert.DoesNotContain("btnRemove", Program.Screen());
		Do("wait 1");
		// The dialog's buttons reach their places within a second of the tap on Buy.
		Assert.Contains("[btnRemove 0,0.5] [btnRestore 0,-0.3] [btnCancel 0,-1.1] | buy dialog", Program.Screen());
		Do("tap 0 -1.1", "wait 0.1");
		Assert.DoesNotContain("buy dialog", Program.Screen());
		int failed = 0, restored = 0;
		Unibiller.onPurchaseFailed += i => failed++;
		Unibiller.onTransactionsRestored += ok => restored++;
		Do("tap 0 -0.5", "wait 1", "tap 0 0.5", "wait 0.1");
		Assert.Equal(1, failed);
		Assert.DoesNotContain("buy dialog", Program.Screen());
		Do("tap 0 -0.5", "wait 1", "tap 0 -0.3", "wait 0.1");
		Assert.Equal(1, restored);
		Assert.DoesNotContain("buy dialog", Program.Screen());
		// With nothing bought, ads stay on, and Play still works after the dialog.
		Assert.True(Ads.haveAds());
		Do("tap 0 0.5", "wait 0.2");
		Assert.Equal(GameState.GAMESTATE_TUTORIAL, GameMaster.getState());
	}

	[Fact]
	public void Billing_restores_on_the_first_launch_only_and_a_purchase_turns_ads_off() {
		int restored = 0;
		Unibiller.onTransactionsRestored += ok => restored++;
		Title();
		Assert.Equal(1, restored);
		// The first launch restores and marks ALREADY_OPENED, which the second launch finds, so it
		// skips the restore.
		Assert.Equal(1, PlayerPrefs.GetInt("ALREADY_OPENED"));
		Assert.Contains("buttonBuy", Program.Screen());
		Restart();
		restored = 0;
		// Restart sets each static field back to its start, event handlers included, so the
		// handler has to be added again.
		Unibiller.onTransactionsRestored += ok => restored++;
		Title();
		Assert.Equal(0, restored);
		Assert.True(UnibilScript.ready());
		UnibilScript.purchaseComplete(null);
		Do("wait 0.1");
		Assert.False(Ads.haveAds());
		Assert.DoesNotContain("buttonBuy", Program.Screen());
	}
}
