/*
 * Runs the menus and the game loop. Start loads saved values, picks a colour scheme and fades the
 * menu in. A start tap reaches StartGame, which hides the menu, resets the score, spawns the first
 * obstacle and speeds up time. GameOver saves results, freezes obstacles and coins and opens the
 * score screen, and RestartGame clears the pool and brings the menu back. The gameOver and
 * canStartNewGame flags decide which buttons respond. The score is kept offset by scoreCryptor, so
 * every read subtracts it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG;
using PathologicalGames;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// Mirrors AudioListener.volume, 1 when true and 0 when false, and is saved under the Volume
	/// key by SoundOnOff.
	/// </summary>
	bool volumeOn = true;
	public PlayerBall playerBall;
	public GameObject[] obstacles;
	/// <summary>
	/// Starts at -1, which matches no index, so the first obstacle of a session may be any of them.
	/// </summary>
	int lastObstacleNo = -1;
	/// <summary>
	/// Holds a random value from 1 to 99, drawn once per game, and score starts at that value. With
	/// scoreCryptor 37, AddPoints(5) makes score 42, and 42 - 37 = 5 is shown.
	/// </summary>
	int scoreCryptor;
	int score;
	public TextMesh scoreText;
	public TextMesh gemCountText;
	int gemCount;
	public GameObject gemCountContainer;
	public Vector3 obstacleSpawnPos;
	/// <summary>
	/// Starts true, so menu buttons respond and CreateNewObstacle spawns nothing before the first
	/// game.
	/// </summary>
	public bool gameOver = true;
	public SpriteRenderer bGSprite;
	public SpriteRenderer[] menuBtns;
	public SpriteRenderer[] menuMainBtns;
	public Sprite[] bGSpriteArray;
	public Color[] menuBtnColors;
	public GameObject startGameCollider;
	public GameObject tapToPlayGO;
	public GameObject logoGO;
	public GameObject scoreScreen;
	/// <summary>
	/// Stays false until FadeMenuBtnsIn finishes its wait, and again while the info or shop screen
	/// is open, so StartGame ignores taps during those times.
	/// </summary>
	bool canStartNewGame = false;
	int gamesPlayed;
	int bestScore;
	bool isPro = false;
	bool pressedBack = false;
	
	public Color activeColor;
	public int activeColorInt;
	
	SoundController soundC;
	
	public GameObject newHighScoreLabel;
	
	public SpriteRenderer volumeGO;
	public SpriteRenderer volumeMainGO;
	public SpriteRenderer infoSprite;
	
	public SpriteRenderer tapHand;
	
	/// <summary>
	/// These fields count volume toggles inside the two-second HolyMoly window; InfoScreen reads
	/// them.
	/// </summary>
	bool holyMolyRunning = false;
	int holyMolyCounter = 0;
	bool holyMolyEnabled;
	public Color holyMolyColor;
	public Sprite holyMolySprite;
	
	AdScript adController;
	
	/// <summary>
	/// SaveVariables sets this when the rate prompt opens; GameOver then skips ads for that round
	/// and clears it.
	/// </summary>
	bool showingPopup;
	
	public GameObject infoScreen;
	
	public GameObject shopPrefab;
	
	public SpriteRenderer ballSprite;
	public SpriteRenderer coreSprite;
	
	/// <summary>
	/// Blocks a second shop instance until DestroyShopScreen runs after the camera is back.
	/// </summary>
	bool canShowShop = true;
	
	public GameObject facebookBtn;
	
	void Awake() {
		// Puts the logo and gem count off-screen at y 8 and -8, where FadeMenuBtnsOut also sends
		// them, so the first FadeMenuBtnsIn slides them into view.
		logoGO.transform.position = new Vector3(0, 8, 3);
		gemCountContainer.transform.localPosition = new Vector3(0, -8, 0);
		adController = this.transform.GetComponent<AdScript>();
	}

	void Start () {

		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();
		
		SetupBallColors();
		
		// The default volumeOn is true, so one SoundOnOff call turns sound off. That call also
		// plays the button sound and opens a HolyMoly window.
		if(CryptoPlayerPrefs.GetInt("Volume", 1) == 0) {
			SoundOnOff();
		}
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		
		SetupVariables();
		// Both score and scoreCryptor are 0 here, so SaveVariables sees 0 points. It shows no
		// prompt and posts nothing, and only refreshes and stores the gem count.
		SaveVariables();
		
		ChangeColorScheme();
		
		StartCoroutine("FadeMenuBtnsIn");
		
		StartCoroutine("DelayedPlayServiceLogin");
		
		GoogleAnalytics.StartTracking();
		
		StartCoroutine("InstantiateScoreScreen");
		
	}
	
	IEnumerator DelayedPlayServiceLogin() {
		yield return new WaitForSeconds(0.1f);
		SA_Singleton<GooglePlayConnection>.instance.connect();
	}
	
	IEnumerator InstantiateScoreScreen() {
		// Creates a score screen far right at x 10 and destroys it half a second later.
		GameObject scoreScr = Instantiate(scoreScreen, new Vector3(10, 0, 1), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(0.5f);
		Destroy(scoreScr);
	}

	void Update () {
		
		if(Input.GetMouseButtonDown(0)) {
			// Every mouse or touch press calls Jump, on menus as well as in play.
			playerBall.Jump();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// The first Escape shows the toast and opens a two-second window; a second Escape
			// inside that window quits.
			if(!pressedBack) {
				StartCoroutine("PressedBackBtn");
				AndroidToast.ShowToastNotification("Press again to quit");
			} else {
				Application.Quit();			
			}
		}
		
	}
	
	IEnumerator PressedBackBtn() {
		pressedBack = true;
		yield return new WaitForSeconds(2);
		pressedBack = false;
	}
	
	void SetupVariables() {
		bestScore = CryptoPlayerPrefs.GetInt("BestScore", 0);
		gamesPlayed = CryptoPlayerPrefs.GetInt("GamesPlayed", 0);
		gemCount = CryptoPlayerPrefs.GetInt("GemCount", 0);
		gemCountText.text = gemCount.ToString() + " x ";
	}
	
	void StartGame() {
		
		// canStartNewGame is false during the menu fade-in and while the info or shop screen is
		// open.
		if(canStartNewGame) {
			soundC.PlaySound("startgame");
			
			playerBall.gameOver = false;
			
			gameOver = false;
			
			startGameCollider.SetActive(false);
			
			adController.gameCounter++;
			
			Time.timeScale = 1.0f;
			
			scoreCryptor = Random.Range(1, 100);
			score = scoreCryptor;
			// Shows 0 at the start, since score equals scoreCryptor.
			scoreText.text = (score - scoreCryptor).ToString();
			scoreText.gameObject.SetActive(true);
			scoreText.transform.position = new Vector3(6, 5.2f, 5);
			// The score label slides from x 6 to 0 in 0.5 s, the same time the menu fades out. On
			// completion the menu objects are switched off.
			scoreText.transform.DOMoveX(0, 0.5f, false).SetEase(Ease.InOutQuint).OnComplete(FadeMenuBtnsOutFinished);
			
			CreateNewObstacle();
			StartCoroutine("IncreaseTimeSpeed");
			
			FadeMenuBtnsOut();
			
			playerBall.StartNewGame();
			
			adController.ShowBanner(false);
			
		}
	}
	
	void FadeMenuBtnsOutFinished() {
		// menuMainBtns must be at least as long as menuBtns, since both are indexed by i.
		for(int i = 0; i < menuBtns.Length; i++) {
			menuBtns[i].gameObject.SetActive(false);
			menuMainBtns[i].gameObject.SetActive(false);
		}
		volumeMainGO.gameObject.SetActive(false);
		volumeGO.gameObject.SetActive(false);
		infoSprite.gameObject.SetActive(false);
		logoGO.SetActive(false);
		gemCountContainer.SetActive(false);
	}
	
	/// <summary>
	/// The menu's way back in: what FadeMenuBtnsOutFinished hid comes back, the logo and gem count
	/// slide in and the buttons fade in; then the play area takes taps again.
	/// </summary>
	IEnumerator FadeMenuBtnsIn() {
		for(int i = 0; i < menuBtns.Length; i++) {
			menuBtns[i].gameObject.SetActive(true);
			menuMainBtns[i].gameObject.SetActive(true);
		}
		volumeMainGO.gameObject.SetActive(true);
		// The volume icon is shown only while sound is on.
		volumeGO.gameObject.SetActive(volumeOn);
		infoSprite.gameObject.SetActive(true);
		logoGO.SetActive(true);
		gemCountContainer.SetActive(true);
		tapToPlayGO.SetActive(true);
		logoGO.transform.DOMoveY(4, 0.5f, false).SetEase(Ease.OutQuint);
		gemCountContainer.transform.DOMoveY(-5, 0.5f, false).SetEase(Ease.OutQuint);
		FadeMenuSprites(0, 1);
		// This wait matches the 0.5 s tweens, so taps start a game only after the menu is fully
		// in.
		yield return new WaitForSeconds(0.5f);
		startGameCollider.SetActive(true);
		canStartNewGame = true;
	}
	
	/// <summary>
	/// The menu's way out while the score label slides in; FadeMenuBtnsOutFinished then hides it.
	/// </summary>
	void FadeMenuBtnsOut() {
		tapToPlayGO.SetActive(false);
		logoGO.transform.DOMoveY(8, 0.5f, false).SetEase(Ease.InOutQuint);
		gemCountContainer.transform.DOMoveY(-8, 0.5f, false).SetEase(Ease.InOutQuint);
		FadeMenuSprites(1, 0);
	}
	
	/// <summary>
	/// Sets each sprite's alpha to from right away, then tweens it to the to value over 0.5 s. It
	/// covers both button arrays plus the volume and info icons.
	/// </summary>
	void FadeMenuSprites(float from, float to) {
		SpriteRenderer[] sprites = new SpriteRenderer[] { volumeGO, volumeMainGO, infoSprite };
		foreach(SpriteRenderer[] group in new SpriteRenderer[][] { menuBtns, menuMainBtns, sprites }) {
			foreach(SpriteRenderer sprite in group) {
				Color color = sprite.color;
				color.a = from;
				sprite.color = color;
				sprite.DOFade(to, 0.5f);
			}
		}
	}
	
	IEnumerator IncreaseTimeSpeed() {
		// Adds 0.005 per step, so going from 1.0 to 1.3 takes about 60 steps. WaitForSeconds
		// counts scaled time, so each step gets shorter in real time as the speed rises.
		while(Time.timeScale < 1.3f) {
			Time.timeScale += 0.005f;
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void CollectedGem() {
		gemCount += 1;
	}
	
	IEnumerator GameOver() {
		
		adController.ShowBanner(true);
		
		gameOver = true;
		// Stops the speed-up and returns to normal time, so the score screen and menu tweens run
		// at normal speed.
		StopCoroutine("IncreaseTimeSpeed");
		Time.timeScale = 1.0f;
		
		bool isNewHighScore = false;
		//Save variables
		if(score - scoreCryptor > bestScore) {
			isNewHighScore = true;
		}
		SaveVariables();
		
		scoreText.transform.DOMoveX(-7, 0.5f, false).SetEase(Ease.InOutQuint).OnComplete(FadeMenuBtnsOutFinished);
		
		// Each pooled obstacle and coin container gets StopMoving; ObstacleScript then stops
		// translating until it is spawned again.
		GameObject[] obsc = GameObject.FindGameObjectsWithTag("ObstacleContainer");
		for(int i = 0; i < obsc.Length; i++) {
			obsc[i].SendMessage("StopMoving");
		}
		GameObject[] coinC = GameObject.FindGameObjectsWithTag("CoinContainer");
		for(int i = 0; i < coinC.Length; i++) {
			coinC[i].SendMessage("StopMoving");
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// The rate prompt and an ad are not shown in the same round.
		if(!showingPopup) {
			adController.CheckAndShowAds();
		} else {
			showingPopup = false;
		}
		
		yield return new WaitForSeconds(0.2f);
		
		GameObject scoreScr = Instantiate(scoreScreen, new Vector3(10, 0, 1), Quaternion.identity) as GameObject;
		scoreScr.GetComponent<ScoreScreen>().Setup((score - scoreCryptor).ToString(), bestScore.ToString(), isNewHighScore, holyMolyEnabled);
		// The holy flag is passed to this round's score screen only.
		holyMolyEnabled = false;
		
		
	}
	
	public void CreateNewObstacle() {
		if(!gameOver) {
			int obsNo = Random.Range(0, obstacles.Length);
			// Re-rolls until the index differs from the last one. With 4 obstacles and last index
			// 2, a roll of 2 is drawn again, while a roll of 0, 1 or 3 is kept.
			while(lastObstacleNo == obsNo) {
				obsNo = Random.Range(0, obstacles.Length);
			}
			// The spawned copy comes from MainPool, and RestartGame despawns it by its
			// ObstacleContainer tag.
			PoolManager.Pools["MainPool"].Spawn(obstacles[obsNo].transform, obstacleSpawnPos, Quaternion.identity);
			lastObstacleNo = obsNo;
		}
	}
	
	public void AddPoints(int points) {
		score += points;
		scoreText.text = (score - scoreCryptor).ToString();
	}
	
	public void ChangeColorScheme() {
		// One index picks both the background sprite and the button colour, so menuBtnColors must
		// be at least as long as bGSpriteArray. menuMainBtns keep their own colours.
		activeColorInt = Random.Range(0, bGSpriteArray.Length);
		bGSprite.sprite = bGSpriteArray[activeColorInt];
		playerBall.SetParticleColors(activeColorInt);
		
		activeColor = menuBtnColors[activeColorInt];
		volumeGO.color = menuBtnColors[activeColorInt];
		volumeMainGO.color = menuBtnColors[activeColorInt];
		infoSprite.color = menuBtnColors[activeColorInt];
		tapHand.color = menuBtnColors[activeColorInt];
		
		for(int i = 0; i < menuBtns.Length; i++) {
			menuBtns[i].color = menuBtnColors[activeColorInt];
		}
		
	}
	
	public void ChangeColorSchemeHoly() {
		activeColorInt = Random.Range(0, bGSpriteArray.Length);
		bGSprite.sprite = holyMolySprite;
		// Uses the fixed particle index 5 and holyMolyColor in place of the array entries,
		// although activeColorInt is still rerolled.
		playerBall.SetParticleColors(5);
		
		activeColor = holyMolyColor;
		volumeGO.color = holyMolyColor;
		volumeMainGO.color = holyMolyColor;
		infoSprite.color = holyMolyColor;
		tapHand.color = holyMolyColor;
		
		for(int i = 0; i < menuBtns.Length; i++) {
			menuBtns[i].color = holyMolyColor;
		}
		
	}
	
	public void RestartGame() {
		soundC.PlaySound("button");
		ChangeColorScheme();
		StartCoroutine("FadeMenuBtnsIn");
		playerBall.RestartGame();
		// Obstacles, coins and any high-score label go back to MainPool rather than being
		// destroyed.
		GameObject[] containers = GameObject.FindGameObjectsWithTag("ObstacleContainer");
		for(int i = 0; i < containers.Length; i++) {
			PoolManager.Pools["MainPool"].Despawn(containers[i].transform);
		}
		containers = GameObject.FindGameObjectsWithTag("CoinContainer");
		for(int i = 0; i < containers.Length; i++) {
			PoolManager.Pools["MainPool"].Despawn(containers[i].transform);
		}
		if(GameObject.FindGameObjectWithTag("NewHighScoreLabel") != null) {
			PoolManager.Pools["MainPool"].Despawn(GameObject.FindGameObjectWithTag("NewHighScoreLabel").transform);
		}
		
	}
	
	void SaveVariables() {
		
		int allPoints = score - scoreCryptor;
		
		//Save highscore
		if(allPoints > bestScore) {
			CryptoPlayerPrefs.SetInt("BestScore", allPoints);
			bestScore = allPoints;
			StartCoroutine("NewHighscoreLogo");
		}
			
		//Rate Prompt
		if(allPoints > 50 && CryptoPlayerPrefs.GetInt("ShowPopup", 1) == 1) {
			showingPopup = true;
			if(Application.platform == RuntimePlatform.Android) {
				MobileNativeRateUs rate = new MobileNativeRateUs ("Do you like Triple Jump?", "Please be so kind and rate the app! It helps us a lot! Thanks!");
    			rate.OnComplete += OnRatePopUpClose;
				
				//set the App ID for your app
				rate.SetAppleId("YOUR_APPLE_APP_ID");
				rate.SetAndroidAppUrl("https://play.google.com/store/apps/details?id=com.telbetor.triplejump");

				//show the pop-up
				rate.Start();
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				MobileNativeRateUs rate = new MobileNativeRateUs ("Do you like Triple Jump?", "Please be so kind and rate the app! It helps us a lot! Thanks!");
    			rate.OnComplete += OnRatePopUpClose;
				
				//set the App ID for your app
				rate.SetAppleId("YOUR_APPLE_APP_ID");
				rate.SetAndroidAppUrl("https://play.google.com/store/apps/details?id=com.telbetor.triplejump");

				//show the pop-up
				rate.Start();
			}
		}
		
		
	
		gemCountText.text = gemCount.ToString() + " x ";
		CryptoPlayerPrefs.SetInt("GemCount", gemCount);
		
		// Scores of 0 are never posted. The thresholds add up, so 300 points posts the score and
		// unlocks the 50, 125 and 250 achievements.
		if(allPoints != 0) {
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.platform == RuntimePlatform.Android) {
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("triple_leaderboard", allPoints);
				if(allPoints >= 50) {
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("triple_score50");
				}
				if(allPoints >= 125) {
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("triple_score125");
				}
				if(allPoints >= 250) {
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("triple_score250");
				}
				if(allPoints >= 500) {
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("triple_score500");
				}
				if(allPoints >= 1000) {
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("triple_score1000");
				}
			}
			// Game Center gets the same score and thresholds, each achievement reported at 100
			// percent.
			if(GameCenterManager.IsInitialized && Application.platform == RuntimePlatform.IPhonePlayer) {
				GameCenterManager.ReportScore(allPoints, "triple_leaderboard");
				if(allPoints >= 50) {
					GameCenterManager.SubmitAchievement(100, "triple_score50", true);
				}
				if(allPoints >= 125) {
					GameCenterManager.SubmitAchievement(100, "triple_score125", true);
				}
				if(allPoints >= 250) {
					GameCenterManager.SubmitAchievement(100, "triple_score250", true);
				}
				if(allPoints >= 500) {
					GameCenterManager.SubmitAchievement(100, "triple_score500", true);
				}
				if(allPoints >= 1000) {
					GameCenterManager.SubmitAchievement(100, "triple_score1000", true);
				}
			}
	
		}
		
	}
	
	void SetupBallColors() {
		// If no colours are saved, the ball is light grey and the core is fully transparent.
		ballSprite.color = CryptoPlayerPrefsX.GetColor("ActiveBallColor", new Color(0.9f, 0.9f, 0.9f, 1));
		coreSprite.color = CryptoPlayerPrefsX.GetColor("ActiveCoreColor", new Color(1, 1, 1, 0));
	}
	
	IEnumerator NewHighscoreLogo() {
		// After a one-second wait it plays the sound and spawns the label tilted 15 degrees in the
		// current colour. The label then grows from scale 0 to 1 over 0.7 s.
		yield return new WaitForSeconds(1);
		soundC.PlaySound("highscore");
		Transform newHS = PoolManager.Pools["MainPool"].Spawn(newHighScoreLabel.transform, new Vector3(1.87f,3.2f,1), Quaternion.identity);
		newHS.eulerAngles = new Vector3(0,0,15);
		newHS.GetComponent<SpriteRenderer>().color = activeColor;
		newHS.localScale = new Vector3(0, 0, 0);
		newHS.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.InOutCubic);
	}
	
	public void InfoScreen() {
		// Only works from the menu. The camera moves up to y 20, where the info screen is created.
		if(gameOver) {
			canStartNewGame = false;
			soundC.PlaySound("button");
			Instantiate(infoScreen, new Vector3(0, 20, 10), Quaternion.identity);
			Camera.main.transform.DOMoveY(20, 1f, false).SetEase(Ease.OutQuint);
			
			// The counter reaches 6 only after exactly six SoundOnOff calls within one two-second
			// window, and the window must still be open when this runs.
			if(holyMolyRunning && holyMolyCounter == 6) {
				EnableHolyMoly();
			}
			
		}
	}
	
	public void ShopScreen() {
		if(gameOver && canShowShop) {
			canShowShop = false;
			
			canStartNewGame = false;
			soundC.PlaySound("button");
			Instantiate(shopPrefab, new Vector3(0, -40, 10), Quaternion.identity);
			Camera.main.transform.DOMoveY(-40, 1f, false).SetEase(Ease.OutQuint);
			
		}
	}
	
	public void BackFromInfo() {
		canStartNewGame = true;
		soundC.PlaySound("button");
		
		SetupBallColors();
		
		// The info screen is destroyed only after the camera is back at y 0.
		Camera.main.transform.DOMoveY(0f, 1f, false).SetEase(Ease.OutQuint).OnComplete(DestroyInfoScreen);
	}
	
	public void BackFromShop() {
		canStartNewGame = true;
		soundC.PlaySound("button");
		
		SetupBallColors();
		// Re-reads the saved GemCount so the label shows whatever the shop screen left stored.
		gemCount = CryptoPlayerPrefs.GetInt("GemCount", 0);
		gemCountText.text = gemCount.ToString() + " x ";
		
		Camera.main.transform.DOMoveY(0f, 1f, false).SetEase(Ease.OutQuint).OnComplete(DestroyShopScreen);
	}
	
	void DestroyInfoScreen() {
		Destroy(GameObject.FindGameObjectWithTag("InfoScreen"));
	}
	
	void DestroyShopScreen() {
		Destroy(GameObject.FindGameObjectWithTag("Shop"));
		canShowShop = true;
	}
	
	public void RateBtn() {
		if(gameOver) {
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android) {
				Application.OpenURL("market://details?id=com.telbetor.triplejump");
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL("https://itunes.apple.com/app/idYOUR_APPLE_APP_ID");
			}
		}
	}
	
	public void ShowLeaderboards() {
		if(gameOver) {
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android) {
				if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById("YOUR_LEADERBOARD_ID");
				} else {
					SA_Singleton<GooglePlayConnection>.instance.connect();
				}
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				GameCenterManager.ShowLeaderboards();
			}
		}
	}
	
	public void ShowAchievements() {
		if(gameOver) {
			soundC.PlaySound("button");
			if(Application.platform == RuntimePlatform.Android) {
				if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
				} else {
					SA_Singleton<GooglePlayConnection>.instance.connect();
				}
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				GameCenterManager.ShowAchievements();
			}
		}
	}
	
	public void ShareScore() {
		soundC.PlaySound("button");
		StartCoroutine("TakeScreenshotAndShare");
	}
	
	IEnumerator TakeScreenshotAndShare () {
		// Waiting for the end of the frame lets ReadPixels copy a fully drawn screen.
		yield return new WaitForEndOfFrame ();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		// Shares the score of the last game, not the best.
		int tempScore = (score - scoreCryptor);
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UM_ShareUtility.ShareMedia("Triple Jump", Language.Get("SHARE_TEXT1") + " " + tempScore.ToString() + " " + Language.Get("SHARE_TEXT0") + " https://itunes.apple.com/app/idYOUR_APPLE_APP_ID", tex);
		} else if(Application.platform == RuntimePlatform.Android) {
			UM_ShareUtility.ShareMedia("Triple Jump", Language.Get("SHARE_TEXT1") + " " + tempScore.ToString() + " " + Language.Get("SHARE_TEXT0") + " https://play.google.com/store/apps/details?id=com.telbetor.triplejump", tex);
		}
		// The share has taken the image, so the capture's texture memory is freed.
		Destroy(tex);
		yield return 0;
	}
	
	void SoundOnOff() {
		// Flips sound and saves the choice. Each call also feeds the HolyMoly counter.
		if(volumeOn) {
			AudioListener.volume = 0;
			volumeOn = false;
			volumeGO.gameObject.SetActive(false);
			CryptoPlayerPrefs.SetInt("Volume", 0);
		} else {
			AudioListener.volume = 1;
			volumeOn = true;
			volumeGO.gameObject.SetActive(true);
			CryptoPlayerPrefs.SetInt("Volume", 1);
		}
		
		if(!holyMolyRunning) {
			StartCoroutine("HolyMoly");
		} else {
			// The count goes 1 through 6, and a seventh toggle in the same window resets it to 0.
			if(holyMolyCounter < 6) {
				holyMolyCounter += 1;
			} else {
				holyMolyCounter = 0;
			}
		}
		soundC.PlaySound("button");
	}
	
	IEnumerator HolyMoly() {
		// Opens a two-second window that SoundOnOff counts into; when it ends, the count goes back
		// to 0.
		holyMolyRunning = true;
		holyMolyCounter = 1;
		yield return new WaitForSeconds(2.0f);
		holyMolyRunning = false;
		holyMolyCounter = 0;
	}
	
	void EnableHolyMoly() {
		soundC.PlaySound("holy");
		holyMolyEnabled = true;
		ChangeColorSchemeHoly();
	}
	
	public void ProVersion() {
		if(gameOver) {
			soundC.PlaySound("button");
				// If the product is owned, SetPro goes to the components on this object and IsPro
				// is saved as 1. Otherwise the purchase flow starts.
				if(SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased("pro_version")) {
					SendMessage("SetPro");
					isPro = true;
					CryptoPlayerPrefs.SetInt("IsPro", 1);
				} else {
					SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("pro_version");
				}
		}
	}
	
	private void OnRatePopUpClose (MNDialogResult result) {
		switch (result) {
			case MNDialogResult.RATED:
				CryptoPlayerPrefs.SetInt("ShowPopup", 0);
				break;
			case MNDialogResult.REMIND:
				break;
			case MNDialogResult.DECLINED:
				CryptoPlayerPrefs.SetInt("ShowPopup", 0);
				break;
		}
	}
	
}
