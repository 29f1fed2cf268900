/*
 * xUnit facts check the game's rules through helpers inherited from Game: they set the game to a
 * starting state, write static fields by name, and script input and time with Do. Results are then
 * read from static queries, the screen text, object positions and PlayerPrefs. The tests share
 * static game state, so each one sets the fields it reads before asserting.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : Game {
	[Fact]
	public void Level_bands_follow_the_music_cut_points_and_C_loops_past_the_last() {
		Title();
		// Each pair is a score and the level getLevel must return for it, taken on both sides of
		// each cut: for example, 91 gives 2 and 92 gives 3. The last pair, 889, lies past the
		// final cut.
		var bands = new[] { (4, 1), (5, 2), (91, 2), (92, 3), (95, 3), (96, 4), (194, 4), (195, 5), (197, 5), (198, 6),
			(428, 6), (429, 7), (432, 7), (433, 8), (658, 8), (659, 9), (889, 10) };
		foreach (var (score, level) in bands) {
			SetStatic(typeof(Score), "theScore", score);
			// The score sits inside both tuples so that a failure shows which score gave the wrong
			// level.
			Assert.Equal((score, level), (score, Music.getLevel()));
		}
	}

	[Fact]
	public void Level_7_earns_all_three_medals_and_the_third_big_medal() {
		StartGame();
		Do("wait 2");
		Stall(428);
		Assert.Equal(7, Music.getLevel());
		Assert.Contains("medals medal,medal,medal", Program.Screen());
		Assert.Equal(2, At("bigMedal3").y);
		Assert.Equal(7, At("bigMedal2").y);
	}

	[Fact]
	public void A_finished_game_saves_score_and_medals_each_only_where_beaten() {
		Title();
		PlayerPrefs.SetInt("maxScore", 10);
		PlayerPrefs.SetInt("maxMedals", 1);
		SetStatic(typeof(Score), "theScore", 5);
		SetStatic(typeof(Score), "currentMedals", 2);
		// A score of 5 does not beat the stored 10, but 2 medals beat 1, so only maxMedals
		// changes.
		Score.finishedGame();
		Assert.Equal((10, 2), (PlayerPrefs.GetInt("maxScore"), PlayerPrefs.GetInt("maxMedals")));
		SetStatic(typeof(Score), "theScore", 20);
		SetStatic(typeof(Score), "currentMedals", 0);
		// Now 20 beats 10 while 0 medals do not beat 2, giving (20, 2).
		Score.finishedGame();
		Assert.Equal((20, 2), (PlayerPrefs.GetInt("maxScore"), PlayerPrefs.GetInt("maxMedals")));
	}

	[Fact]
	public void An_interstitial_is_finished_only_after_show_and_dismiss_and_then_caches_anew() {
		Do("wait 7");
		Assert.True(Ads.canShowIntersitial());
		Assert.False(Ads.isFinishedWithIntersitial());
		Ads.showIntersitial();
		Assert.False(Ads.isFinishedWithIntersitial());
		Assert.False(Ads.canClick());
		Do("back");
		Assert.True(Ads.canClick());
		Assert.True(Ads.isFinishedWithIntersitial());
		// The finished flag reads true once and then false, so reading it clears it.
		Assert.False(Ads.isFinishedWithIntersitial());
		Do("wait 5.1");
		Assert.True(Ads.canShowIntersitial());
	}

	[Fact]
	public void Billing_that_fails_to_start_turns_ads_off() {
		Title();
		var billing = Engine.FindAll<UnibilScript>().Single();
		// onInitialised is non-public, so reflection calls it with CRITICAL_ERROR to act as a
		// failed billing start.
		typeof(UnibilScript).GetMethod("onInitialised", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(billing, new object[] { UnibillState.CRITICAL_ERROR });
		Assert.False(UnibilScript.ready());
		Assert.False(Ads.haveAds());
		Do("wait 0.1");
		Assert.DoesNotContain("buttonBuy", Program.Screen());
	}

	[Fact]
	public void Morro_1_shows_once_from_level_4_and_no_piece_follows_itself() {
		Title();
		string last = null;
		foreach (var (score, count) in new[] { (50, 6), (100, 12) }) {
			SetStatic(typeof(Score), "theScore", score);
			for (int i = 0; i < count; i++) {
				var before = Engine.sceneObjects.ToList();
				Background.willDestroy("MORRO", 4);
				// The new piece is found as the scene objects that were not there before, and
				// Single requires exactly one.
				var morro = Engine.sceneObjects.Except(before).Single().name;
				Assert.NotEqual(last, morro);
				// At score 50 bgMorro1 must never appear, and at 100 only the first piece may be
				// it, since 96 is where level 4 begins.
				Assert.Equal(score >= 96 && i == 0, morro == "bgMorro1(Clone)");
				last = morro;
			}
		}
	}

	[Fact]
	public void A_longer_hold_jumps_further_and_a_jump_at_the_edge_goes_half_as_far() {
		StartGame();
		Do("wait 2");
		// Each jump is measured as the runner's x shift over the hold plus 0.6 seconds.
		float Jump(float hold) {
			var from = At("Miguelinho").x;
			Do("hold " + hold, "wait 0.6");
			return At("Miguelinho").x - from;
		}
		float edge = Jump(1f / 60);
		Do("wait 1");
		float shortHold = Jump(0.1f);
		Do("wait 1");
		float longHold = Jump(0.3f);
		Assert.True(longHold > shortHold + 0.1f);
		Assert.InRange(edge, 0.2f, 0.45f);
		Assert.InRange(shortHold, 0.6f, 1.2f);
		// A press and release in the air adds nothing to the next jump.
		Do("wait 1", "hold 0.1", "hold 0.3", "wait 1");
		Assert.Equal(edge, Jump(1f / 60), 2);
		// Nor does a hold cut short by the end of the last round.
		Do("hold 10", "wait 5", "tap 0 0.5", "wait 1", "tap 0 0", "wait 2");
		// The state must be back to play before the edge jump is measured again.
		Assert.Equal(GameState.GAMESTATE_PLAY, GameMaster.getState());
		Assert.Equal(edge, Jump(1f / 60), 2);
	}

	[Fact]
	public void The_ball_leaves_the_head_at_an_angle_set_by_where_it_meets_it() {
		Title();
		var runner = Engine.FindAll<PlayerMovement>().Single();
		float x = At("Miguelinho").x;
		// An offset of 0.6 to the right gives 1, but one of 2.4 to the left gives only -2, so the
		// two sides scale differently.
		Assert.Equal(1f, runner.getHeadPercentRelativeTo(x + 0.6f), 3);
		Assert.Equal(-2f, runner.getHeadPercentRelativeTo(x - 2.4f), 3);
		Assert.Equal(0f, runner.getHeadPercentRelativeTo(x), 3);
		Assert.Equal(6f, runner.getJumpPercent(-1.8f), 3);
		Assert.Equal(-6f, runner.getJumpPercent(-3.5f), 3);
	}
}
