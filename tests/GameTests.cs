// Each test starts the game afresh through the scene that example/ builds, with empty prefs and a seeded Random.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Resting height of the ball on the ground. Tests compare BallY to it exactly to prove the
	/// ball never left the ground, and Play only taps when the ball is at or below it.
	/// </summary>
	const float Ground = -0.286f;
	/// <summary>
	/// Set again by every Launch, because each launch rebuilds the scene and the old controller is
	/// gone.
	/// </summary>
	GameController gc;

	/// <summary>
	/// Resets the host with seed 1, lets the caller change state, builds the scene and then runs
	/// 1.5 seconds by default so menu fades finish. A test may call it twice to relaunch from saved
	/// prefs.
	/// </summary>
	void Launch(Action before = null, float seconds = 1.5f) {
		Host.Reset(1);
		// Runs after the reset but before the scene starts, so prefs written here are the ones the
		// game reads at startup.
		before?.Invoke();
		Scenes.Launch();
		Host.Run(seconds);
		gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	static void Tap(string name) => Host.Tap(Host.Find(name));
	static string Text(string name) => Host.Find(name).GetComponent<TextMesh>().text;
	/// <summary>
	/// Substring match over the whole log, so "achievement" counts every achievement line from any
	/// service, and a count of 1 also means the line did not repeat.
	/// </summary>
	static int Count(string text) => Host.log.Count(l => l.Contains(text));
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so obstacles or coins that went back to
	/// the pool drop out of the result.
	/// </summary>
	static float[] X(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(o => o.transform.position.x).ToArray();
	float BallY() => gc.playerBall.transform.position.y;

	/// <summary>Plays like a player who jumps over each obstacle and for each coin.</summary>
	void Play(float seconds) {
		// Treats one step as one frame at 60 per second, so Play(3.5f) has a budget of 210 frames.
		for(int frame = 0; frame < seconds * 60; frame++) {
			// An obstacle whose x lies between -1 and -0.5, or a coin between -1.3 and -0.8,
			// counts as close enough to jump for.
			bool near = X("ObstacleContainer").Any(x => x > -1 && x < -0.5f) || X("CoinContainer").Any(x => x > -1.3f && x < -0.8f);
			// Tapping only on the ground gives one jump per obstacle and never a mid-air extra
			// jump.
			if(near && BallY() <= Ground) {
				Host.Tap(null);
				// With the loop increment, each tap uses up 8 frames of the budget.
				frame += 7;
			} else {
				Host.Step();
			}
		}
	}

	/// <summary>Stops jumping, runs into the next obstacle and waits for the score screen.</summary>
	void Die() {
		// Without taps the ball runs into the next obstacle. The 600-frame cap (10 seconds) stops
		// the loop if the game never ends, and the 1.5 seconds that follow let the score screen
		// appear.
		for(int frame = 0; frame < 600 && !gc.gameOver; frame++) Host.Step();
		Host.Run(1.5f);
	}

	void Restart() {
		Tap("restart");
		Host.Run(1);
	}

	[Fact]
	public void LaunchBringsUpTheMenuWithSavedGemsAndStartsTheServices() {
		Launch(() => PlayerPrefs.SetInt("GemCount", 7));
		Assert.Equal("7 x ", Text("gems"));
		Assert.Equal(4, gc.logoGO.transform.position.y, 2);
		Assert.Equal(1, Host.Find("shop").GetComponent<SpriteRenderer>().color.a, 2);
		Assert.Contains(gc.bGSprite.sprite, gc.bGSpriteArray);
		// An alpha strictly between 0 and 1 shows the prompt is still fading when the test checks
		// it.
		Assert.InRange(Host.Find("tapToPlay").GetComponent<SpriteRenderer>().color.a, 0.01f, 0.99f);
		foreach(string service in new[] { "billing: connected", "play games: signed in", "analytics", "ads: started" }) Assert.Equal(1, Count(service));
	}

	[Fact]
	public void PlayStartsTheGameOnlyOnceTheMenuHasFadedIn() {
		// After only 0.2 seconds the menu has not faded in, so the tap on the start collider just
		// below must leave the game over.
		Launch(null, 0.2f);
		Host.Tap(gc.startGameCollider);
		Assert.True(gc.gameOver);
		Host.Run(1);
		Tap("play");
		Host.Run(1);
		Assert.False(gc.gameOver);
		Assert.Equal("0", Text("scoreText"));
		Assert.Null(Host.Find("shop"));
		Assert.Single(X("ObstacleContainer"));
		Assert.True(Time.timeScale > 1);
		Assert.Equal(1, Count("banner hidden"));
	}

	[Fact]
	public void TheBallJumpsThreeTimesInTheAirAndNeverInTheMenu() {
		Launch();
		// A tap in the menu must not lift the ball, so its height stays exactly at Ground.
		Host.Tap(null);
		Assert.Equal(Ground, BallY());
		Tap("play");
		for(int i = 0; i < 3; i++) {
			Host.Tap(null);
			Host.Run(0.1f);
		}
		// Three jumps spaced 0.1 seconds apart, then 0.3 seconds of falling. A fourth tap must not
		// stop the fall, so the height keeps dropping.
		Host.Run(0.3f);
		float falling = BallY();
		Host.Tap(null);
		Assert.True(BallY() < falling);
	}

	[Fact]
	public void PassedObstaclesBringTheNextAndCoinsThenGoBackToThePool() {
		Launch();
		Tap("play");
		// The first obstacle is captured while it is still active. It is inactive after 3.5
		// seconds, once passed and pooled, and active again 1.8 seconds later when it is reused.
		GameObject first = GameObject.FindGameObjectWithTag("ObstacleContainer");
		Play(3.5f);
		Assert.False(first.activeSelf);
		Play(1.8f);
		Assert.True(first.activeSelf);
		Assert.Single(X("CoinContainer"));
	}

	[Fact]
	public void EachPassedObstacleScoresAPoint() {
		Launch();
		Tap("play");
		Play(5);
		// Five seconds of jumping passes two obstacles, so the score reads 2.
		Assert.Equal("2", Text("scoreText"));
	}

	[Fact]
	public void CollectedGemsAreSavedAtGameOverAndShownInTheMenu() {
		Launch();
		Tap("play");
		// Twelve seconds of play gives the coin jumps time to collect gems. They are saved only
		// when the game ends.
		Play(12);
		Die();
		int gems = PlayerPrefs.GetInt("GemCount", 0);
		Assert.True(gems > 0);
		Restart();
		Assert.Equal(gems + " x ", Text("gems"));
	}

	[Fact]
	public void HittingAnObstacleEndsTheGameWithTheScoreScreenAndANewBest() {
		Launch();
		Tap("play");
		Play(3);
		Die();
		// The obstacle's x is the same 0.5 seconds later, which shows the obstacles stop moving
		// after the hit.
		float x = X("ObstacleContainer")[0];
		Host.Run(0.5f);
		Assert.Equal(x, X("ObstacleContainer")[0]);
		Assert.Equal("1", Text("score"));
		Assert.Equal("1", Text("best"));
		Assert.NotNull(Host.Find("newBest"));
		Assert.NotNull(Host.Find("newBestLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
		Assert.Equal(1, Count("play games: score 1 to triple_leaderboard"));
	}

	[Fact]
	public void RestartClearsThePlayAndBringsTheMenuBack() {
		Launch();
		Tap("play");
		Play(3);
		Die();
		Restart();
		Assert.Empty(X("ObstacleContainer"));
		Assert.Null(GameObject.FindGameObjectWithTag("NewHighScoreLabel"));
		Assert.Null(Host.Find("score"));
		Assert.Equal(Ground, BallY());
		Assert.NotNull(Host.Find("play"));
		Assert.Equal(4, gc.logoGO.transform.position.y, 2);
	}

	[Fact]
	public void TheBestChangesOnlyWhenBeaten() {
		Launch();
		Tap("play");
		Play(3);
		Die();
		Restart();
		// The second game ends at the first obstacle, so it scores 0, the best stays at 1 and the
		// new-best marker is absent.
		Tap("play");
		Die();
		Assert.Equal("0", Text("score"));
		Assert.Equal("1", Text("best"));
		Assert.Null(Host.Find("newBest"));
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
	}

	[Fact]
	public void TheSameObstacleNeverComesTwiceRunning() {
		Launch();
		Tap("play");
		string last = "";
		for(int i = 0; i < 20; i++) {
			GameObject[] before = GameObject.FindGameObjectsWithTag("ObstacleContainer");
			gc.CreateNewObstacle();
			// Single requires each call to add exactly one new active container, whose name is
			// compared with the previous spawn.
			string next = GameObject.FindGameObjectsWithTag("ObstacleContainer").Except(before).Single().name;
			Assert.NotEqual(last, next);
			last = next;
		}
	}

	[Fact]
	public void InterstitialsShowAfterTheThirdGameThenEveryFifth() {
		Launch();
		string shownAfter = "";
		for(int game = 1; game <= 8; game++) {
			int before = Count("interstitial");
			Tap("play");
			Die();
			// Appends the number of each game after which an interstitial line appeared. "38"
			// means after game 3 and then five games later, after game 8.
			if(Count("interstitial") > before) shownAfter += game;
			Restart();
		}
		Assert.Equal("38", shownAfter);
	}

	[Fact]
	public void ScoresAndAchievementTiersGoToPlayGamesOnlyWhenSignedIn() {
		Launch();
		Tap("play");
		// 130 points, added directly, reach two achievement tiers but not the 250 one.
		gc.AddPoints(130);
		Die();
		Assert.Equal(1, Count("score 130"));
		Assert.Equal(2, Count("achievement"));
		Assert.Equal(0, Count("triple_score250"));
		Restart();
		// Set between games, so only the second game over finds Play Games disconnected. It sends
		// neither the 260 score nor further achievements, and the count stays at 2.
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Tap("play");
		gc.AddPoints(260);
		Die();
		Assert.Equal(0, Count("score 260"));
		Assert.Equal(2, Count("achievement"));
	}

	void ToggleSound(int times) {
		for(int i = 0; i < times; i++) Tap("sound");
	}

	void HighScoreGame() {
		Tap("play");
		// Scores 51 points directly, then runs into an obstacle to reach game over.
		gc.AddPoints(51);
		Die();
	}

	[Fact]
	public void TheSoundButtonMutesAndSavesItAndAMutedGameStartsMuted() {
		Launch();
		// Muting writes Volume 0 to prefs and hides the volume sprite. Relaunching with that pref
		// starts the game already muted.
		Tap("sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(Host.Find("volume"));
		Assert.Equal(0, PlayerPrefs.GetInt("Volume", 1));
		Tap("sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.NotNull(Host.Find("volume"));
		Launch(() => PlayerPrefs.SetInt("Volume", 0));
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(Host.Find("volume"));
	}

	[Fact]
	public void SixSoundTogglesThenInfoMakeTheNextScoreScreenHoly() {
		Launch();
		// Six sound toggles followed by info switch the background to the holy sprite at once.
		// Only the next score screen shows the holy object; the game after it does not.
		ToggleSound(6);
		Tap("info");
		Assert.Equal(gc.holyMolySprite, gc.bGSprite.sprite);
		Host.Run(1);
		Tap("back");
		Host.Run(1);
		Tap("play");
		Die();
		Assert.NotNull(Host.Find("holy"));
		Restart();
		Tap("play");
		Die();
		Assert.Null(Host.Find("holy"));
	}

	[Fact]
	public void HolyColoursNeedSixTogglesInsideTwoSeconds() {
		Launch();
		// Five toggles are too few. Six toggles followed by a 2-second wait before info also fail,
		// so the info tap must come soon after the sixth toggle.
		ToggleSound(5);
		Tap("info");
		Assert.NotEqual(gc.holyMolySprite, gc.bGSprite.sprite);
		Host.Run(1);
		Tap("back");
		Host.Run(1.2f);
		ToggleSound(6);
		Host.Run(2);
		Tap("info");
		Assert.NotEqual(gc.holyMolySprite, gc.bGSprite.sprite);
	}

	[Fact]
	public void TheInfoScreenShowsTheInstructionsAndGoesBack() {
		Launch();
		Tap("info");
		Host.Run(1);
		// The camera moves to y 20 for the info screen, to -40 for the shop and to 0 for the menu.
		Assert.Equal(20, Camera.main.transform.position.y, 2);
		Assert.StartsWith(Language.Get("INSTRUCTIONS1"), Text("instructions"));
		Assert.Null(Host.Find("restore"));
		// There is no restore button to tap, so the handler is invoked by message. The restore
		// shows up as one pro_version purchase line.
		GameObject.FindGameObjectWithTag("InfoScreen").SendMessage("RestoreIAPBtn");
		Assert.Equal(1, Count("billing: purchase of pro_version"));
		Tap("back");
		Host.Run(1.2f);
		Assert.Equal(0, Camera.main.transform.position.y, 2);
		Assert.Null(GameObject.FindGameObjectWithTag("InfoScreen"));
	}

	[Fact]
	public void StorePagesAndScoreScreensFollowThePlatform() {
		Launch();
		Tap("rate");
		Tap("info");
		Host.Run(1);
		Tap("game1");
		// Store links opened before this line use the Android form and those after use the iPhone
		// form. Leaderboard and achievements go to Game Center once the platform is iPhone.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Tap("game2");
		Tap("back");
		Host.Run(1.2f);
		Tap("rate");
		Tap("leaderboard");
		Tap("achievements");
		Assert.Equal(new[] { "open market://details?id=com.telbetor.triplejump", "open market://details?id=com.telbetor.zigzaggame",
			"open https://itunes.apple.com/app/idPINBALL_APPLE_APP_ID", "open https://itunes.apple.com/app/idYOUR_APPLE_APP_ID" },
			Host.log.Where(l => l.StartsWith("open ")));
		Assert.Equal(1, Count("game center: leaderboards shown"));
		Assert.Equal(1, Count("game center: achievements shown"));
	}

	[Fact]
	public void LeaderboardsAndAchievementsShowWhenSignedInElseSignIn() {
		Launch();
		Tap("leaderboard");
		Tap("achievements");
		Assert.Equal(1, Count("play games: leaderboard YOUR_LEADERBOARD_ID shown"));
		Assert.Equal(1, Count("play games: achievements shown"));
		// With Play Games disconnected, the leaderboard button signs in (a second "signed in"
		// line) and does not show the board.
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Tap("leaderboard");
		Assert.Equal(2, Count("play games: signed in"));
		Assert.Equal(1, Count("play games: leaderboard"));
	}

	[Fact]
	public void TheShopOpensOnceAndSellsBallColoursForGems() {
		Launch(() => PlayerPrefs.SetInt("GemCount", 15));
		Tap("shop");
		// A second tap while the shop is opening must not create another shop.
		Tap("shop");
		Host.Run(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("Shop"));
		Assert.Equal(-40, Camera.main.transform.position.y, 2);
		Tap("ball2");
		// Tapping ball2 leaves the 15 gems unchanged. Buying ball1 leaves 5, and its colour is
		// applied to the ball when leaving the shop.
		Assert.Equal(15, PlayerPrefs.GetInt("GemCount", 0));
		Color bought = Host.Find("ball1").GetComponent<ShopItem>().ballColor;
		Tap("ball1");
		Tap("back");
		Host.Run(1.2f);
		Assert.Equal("5 x ", Text("gems"));
		Assert.Equal(bought, gc.ballSprite.color);
		Assert.Null(GameObject.FindGameObjectWithTag("Shop"));
	}

	[Fact]
	public void NoAdsTakesEffectOnlyWhenThePurchaseIsPaid() {
		Launch();
		Tap("noads");
		Assert.Equal(1, Count("billing: purchase of pro_version not paid"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsPro", 0));
		Assert.NotEqual("pro", gc.menuMainBtns[0].sprite.name);
		// The billing stub's first purchase comes back unpaid. Only after this flag is set does a
		// purchase set IsPro, switch the button sprite, destroy the banner and keep banners off
		// the next game over.
		SA_Singleton<UM_InAppPurchaseManager>.instance.nextPurchasePaid = true;
		Tap("noads");
		Assert.Equal(1, PlayerPrefs.GetInt("IsPro", 0));
		Assert.Equal("pro", gc.menuMainBtns[0].sprite.name);
		Assert.Equal(1, Count("banner destroyed"));
		Tap("play");
		Die();
		Assert.Equal(0, Count("banner shown"));
	}

	[Fact]
	public void AnOwnedProNeedsNoPurchaseAndASavedProStartsWithoutAds() {
		Launch();
		// Marks pro_version as already owned, so the tap sets IsPro with no purchase. A relaunch
		// with IsPro 1 never starts the ads service.
		SA_Singleton<UM_InAppPurchaseManager>.instance.owned.Add("pro_version");
		Tap("noads");
		Assert.Equal(0, Count("billing: purchase"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsPro", 0));
		Launch(() => PlayerPrefs.SetInt("IsPro", 1));
		Assert.Equal(0, Count("ads: started"));
		Assert.Equal("pro", gc.menuMainBtns[0].sprite.name);
	}

	[Fact]
	public void ShareSendsTheScoreWithTheStoreLink() {
		Launch();
		Tap("play");
		Play(3);
		Die();
		Tap("share");
		// Expects the localized share text with score 1 and the store link in one log line, and
		// one texture destroyed after sharing.
		Assert.Equal(1, Count(Language.Get("SHARE_TEXT1") + " 1 " + Language.Get("SHARE_TEXT0") + " https://play.google.com/store/apps/details"));
		Assert.Equal(1, Count("Texture2D destroyed"));
	}

	[Fact]
	public void TheBackKeyQuitsOnlyWhenPressedTwiceWithinTwoSeconds() {
		Launch();
		Host.PressKey(KeyCode.Escape);
		// Escape presses 2.1 seconds apart each show the toast without quitting. A third press 1
		// second after the second one quits.
		Host.Run(2.1f);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal(2, Count("toast: Press again to quit"));
		Assert.False(Host.quit);
		Host.Run(1);
		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.quit);
	}

	[Fact]
	public void TheRatePromptSkipsThatGameOversAdsAndStopsOnceRatedOrDeclined() {
		Launch();
		HighScoreGame();
		Assert.Equal(1, Count("banner shown"));
		// REMIND brings the prompt back after the next high score game. DECLINED stops it until
		// ShowPopup is set to 1 again. RATED opens the store page once and stops it for good.
		MobileNativeRateUs.open.Answer(MNDialogResult.REMIND);
		Restart();
		HighScoreGame();
		MobileNativeRateUs.open.Answer(MNDialogResult.DECLINED);
		Restart();
		HighScoreGame();
		Assert.Null(MobileNativeRateUs.open);
		PlayerPrefs.SetInt("ShowPopup", 1);
		Restart();
		HighScoreGame();
		MobileNativeRateUs.open.Answer(MNDialogResult.RATED);
		Restart();
		HighScoreGame();
		Assert.Null(MobileNativeRateUs.open);
		Assert.Equal(1, Count("open https://play.google.com/store/apps/details"));
	}

	[Fact]
	public void MenuButtonsShrinkWhilePressedAndGrowBackBeforeTheyAct() {
		Launch();
		GameObject shop = Host.Find("shop");
		// Pressing shrinks the button to 0.85 without opening the shop. Releasing it as a click
		// grows it back to 1 and only then opens the shop.
		shop.SendMessage("OnMouseDown");
		Host.Run(0.2f);
		Assert.Equal(0.85f, shop.transform.localScale.x, 3);
		Assert.Null(GameObject.FindGameObjectWithTag("Shop"));
		shop.SendMessage("OnMouseUpAsButton");
		Host.Run(0.2f);
		Assert.Equal(1, shop.transform.localScale.x, 3);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Shop"));
	}
}
