// The two scenes, built in code as the engine would load them: every serialized field gets a value,
// blank sprites stand for the art. The slope runs through the origin at 15 degrees (y = 0.2679 x).
using System.Linq;
using PathologicalGames;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// The first five colours serve the menu buttons and index 5 is the holy colour. The ball's
	/// particles take all six, and shop item i takes i for the ball and i + 2 for the core.
	/// </summary>
	static readonly Color[] schemeColors = {
		new Color(0.2f, 0.6f, 0.9f, 1), new Color(0.9f, 0.3f, 0.3f, 1), new Color(0.3f, 0.8f, 0.4f, 1),
		new Color(0.9f, 0.7f, 0.2f, 1), new Color(0.6f, 0.4f, 0.9f, 1), new Color(1, 0.85f, 0.4f, 1),
	};

	/// <summary>Registers both scenes and loads the launch scene, whose LaunchScene loads "gameScene".</summary>
	public static void Launch() {
		// The launch scene is a single object whose only script is LaunchScene.
		Host.AddScene("launchScene", () => New("LaunchScene", 0, 0).AddComponent<LaunchScene>());
		Host.AddScene("gameScene", BuildGameScene);
		Host.LoadScene("launchScene");
	}

	/// <summary>
	/// The position is local to the parent. With no parent the object is a root, where local and
	/// world position are the same.
	/// </summary>
	static GameObject New(string name, float x, float y, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static SpriteRenderer Sprite(string name, float x, float y, GameObject parent = null) {
		SpriteRenderer sprite = New(name, x, y, parent).AddComponent<SpriteRenderer>();
		sprite.sprite = new Sprite(name);
		return sprite;
	}

	static TextMesh Text(string name, float x, float y, GameObject parent, string text) {
		TextMesh mesh = New(name, x, y, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// The box is centred on the object. Example: 0.5 by 0.5 on the ball at (-2, -0.286) covers x
	/// -2.25 to -1.75 and y -0.536 to -0.036.
	/// </summary>
	static void Box(GameObject go, float width, float height) {
		go.AddComponent<Collider2D>().size = new Vector3(width, height, 0);
	}

	/// <summary>
	/// A null target makes the button message itself, so the release reaches the button's own
	/// scripts. A press always sends TweenSmaller to the button itself.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent, GameObject target, string message) {
		GameObject go = Sprite(name, x, y, parent).gameObject;
		ButtonScript button = go.AddComponent<ButtonScript>();
		button.target = target ?? go;
		button.message = message;
		return go;
	}

	/// <summary>A pooled obstacle: its body ends the game, its tall end behind it scores and spawns the next.</summary>
	static GameObject Obstacle(string name, float width, float height) {
		// A prefab and its children stay out of Active, so they are neither woken, updated nor
		// touched. Only the copies the pool makes take part in play.
		GameObject root = Host.Prefab(New(name, 0, 0, null, "ObstacleContainer"));
		root.AddComponent<ObstacleScript>().speed = 5;
		// The body is centred half its height up, so its bottom sits at the root. A 0.6-tall body
		// spans 0 to 0.6 above it.
		Box(New("body", 0, height / 2, root, "Obstacle"), width, height);
		// At 40 units tall, the end is met by the ball at any jump height. PlayerBall scores one
		// point for each ObstacleEnd it enters.
		Box(New("end", 0.5f, 0, root, "ObstacleEnd"), 0.1f, 40);
		return root;
	}

	static void BuildGameScene() {
		// The camera starts at the origin, and Program reads its y to tell which screen is shown.
		New("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>();
		GameObject soundGO = New("SoundController", 0, 0, null, "SoundController");
		soundGO.AddComponent<AudioSource>();
		// SoundController finds clips by name, so each string passed to PlaySound must appear in
		// this list. Any other name plays nothing.
		soundGO.AddComponent<SoundController>().clips = new[] { "button", "startgame", "highscore", "holy", "jump", "coin", "gameover" }
			.Select(n => new AudioClip(n)).ToArray();
		// While the scene is building, AddComponent holds back Awake. poolName is therefore set
		// before SpawnPool.Awake registers the pool under "MainPool", the name PlayerBall despawns
		// through.
		New("MainPool", 0, 0).AddComponent<SpawnPool>().poolName = "MainPool";

		GameObject gcGO = New("GameController", 0, 0, null, "GameController");
		GameController gc = gcGO.AddComponent<GameController>();
		gcGO.AddComponent<AdScript>();
		BillingScript billing = gcGO.AddComponent<BillingScript>();

		gc.bGSprite = Sprite("background", 0, 0);
		// There are five backgrounds, one for each of the five menu colours taken below.
		gc.bGSpriteArray = Enumerable.Range(1, 5).Select(i => new Sprite("background" + i)).ToArray();
		gc.menuBtnColors = schemeColors.Take(5).ToArray();
		gc.holyMolyColor = schemeColors[5];
		gc.holyMolySprite = new Sprite("holyBackground");

		// The slope at x -2 is at y -0.536, and the ball's half-size is 0.25. Putting the centre
		// at -0.286 rests the ball's bottom exactly on the slope.
		GameObject ball = New("ball", -2, -0.286f, null, "Player");
		Box(ball, 0.5f, 0.5f);
		gc.ballSprite = ball.AddComponent<SpriteRenderer>();
		gc.coreSprite = Sprite("core", 0, 0, ball);
		PlayerBall playerBall = ball.AddComponent<PlayerBall>();
		// Each frame, gravity takes 30 × dt from the speed. A jump at 10 therefore peaks after
		// about 1/3 s, roughly 10² / (2 × 30) ≈ 1.67 above the start height.
		playerBall.jumpSpeed = 10;
		playerBall.gravity = 30;
		playerBall.particles = Sprite("particles", 0, 0, ball);
		playerBall.particleColors = schemeColors;
		gc.playerBall = playerBall;

		gc.obstacles = new[] { Obstacle("obstacleA", 0.5f, 0.6f), Obstacle("obstacleB", 0.4f, 0.8f) };
		// This point lies on the slope, since 0.2679 × 8 ≈ 2.144.
		gc.obstacleSpawnPos = new Vector3(8, 2.144f, 0);
		// The gem carries the Coin tag, sits 1.2 above the coin root and is the part the ball
		// touches. PlayerBall then despawns the gem's parent, the pooled root.
		GameObject coin = Host.Prefab(New("coin", 0, 0, null, "CoinContainer"));
		coin.AddComponent<Coin>().speed = 5;
		Box(New("gem", 0, 1.2f, coin, "Coin"), 0.4f, 0.4f);
		// The box is 40 units tall, so anything passing x -4 overlaps it whatever its height.
		GameObject colliderEnd = New("colliderEnd", -4, 0);
		Box(colliderEnd, 0.2f, 40);
		colliderEnd.AddComponent<CreateNewCollider>();
		CoinCreator coinCreator = colliderEnd.AddComponent<CoinCreator>();
		coinCreator.coin = coin;
		// This point also lies on the slope: 0.2679 × 14 ≈ 3.751.
		coinCreator.coinSpawnPos = new Vector3(14, 3.751f, 0);
		// At x -8 this box is outside the 5.5-unit half-width that Program treats as on screen.
		GameObject clear = New("clearCollider", -8, 0);
		Box(clear, 0.5f, 40);
		clear.AddComponent<ClearCollider>();

		// The score text starts inactive, and Program only lists active text.
		gc.scoreText = Text("scoreText", 6, 5.2f, null, "0");
		gc.scoreText.gameObject.SetActive(false);
		gc.gemCountContainer = New("gemCountContainer", 0, 0);
		gc.gemCountText = Text("gems", 0, 0, gc.gemCountContainer, "");
		gc.logoGO = Sprite("logo", 0, 0).gameObject;
		gc.startGameCollider = Button("play", 0, 0, null, gcGO, "StartGame");
		gc.startGameCollider.SetActive(false);
		SpriteRenderer tapToPlay = Sprite("tapToPlay", 0, -1);
		gc.tapToPlayGO = tapToPlay.gameObject;
		gc.tapHand = Sprite("tapHand", 0, -0.5f, gc.tapToPlayGO);
		tapToPlay.gameObject.AddComponent<FadeInOut>().tapHand = gc.tapHand;

		GameObject sound = Button("sound", -4, -6.5f, null, gcGO, "SoundOnOff");
		gc.volumeMainGO = sound.GetComponent<SpriteRenderer>();
		gc.volumeGO = Sprite("volume", 0.3f, 0, sound);
		gc.infoSprite = Button("info", 4, -6.5f, null, gcGO, "InfoScreen").GetComponent<SpriteRenderer>();
		string[] names = { "noads", "rate", "shop", "leaderboard", "achievements" };
		gc.menuBtns = new SpriteRenderer[names.Length];
		gc.menuMainBtns = new SpriteRenderer[names.Length];
		for(int i = 0; i < names.Length; i++) {
			// The five menu buttons sit at x -4, -2, 0, 2 and 4 on y -3. With no target,
			// ReleasedBtn goes to the button's own MenuBtn, which holds its name.
			GameObject btn = Button(names[i], -4 + 2 * i, -3, null, null, "ReleasedBtn");
			btn.AddComponent<MenuBtn>().buttonName = names[i];
			gc.menuBtns[i] = btn.GetComponent<SpriteRenderer>();
			gc.menuMainBtns[i] = Sprite(names[i] + "Icon", 0, 0, btn);
		}
		// Index 0 is the "noads" icon, because names[0] is "noads".
		billing.noAdsLabel = gc.menuMainBtns[0];
		billing.proLabel = new Sprite("pro");
		gc.facebookBtn = Sprite("facebook", 4, 6.5f).gameObject;

		// The label is a prefab, so it only shows once a copy is made.
		GameObject label = Host.Prefab(New("newBestLabel", 0, 0, null, "NewHighScoreLabel"));
		label.AddComponent<SpriteRenderer>();
		label.AddComponent<TextMesh>().text = "new best";
		gc.newHighScoreLabel = label;

		GameObject scoreScreen = Host.Prefab(New("ScoreScreen", 0, 0));
		ScoreScreen screen = scoreScreen.AddComponent<ScoreScreen>();
		screen.scoreText = Text("score", 0, 2, scoreScreen, "");
		screen.bestText = Text("best", 0, 0.5f, scoreScreen, "");
		screen.newBestGO = Text("newBest", 1.5f, 0.5f, scoreScreen, "new!").gameObject;
		screen.holyGO = Text("holy", 0, 3.5f, scoreScreen, "holy!").gameObject;
		// This button targets the prefab root. When a copy is instantiated, Host.Remap points the
		// copied ButtonScript.target at the copied screen, so RestartBtn and ShareBtn reach that
		// copy's ScoreScreen.
		Button("restart", -1.5f, -2, scoreScreen, scoreScreen, "RestartBtn");
		Button("share", 1.5f, -2, scoreScreen, scoreScreen, "ShareBtn");
		gc.scoreScreen = scoreScreen;

		GameObject infoScreen = Host.Prefab(New("InfoScreen", 0, 0, null, "InfoScreen"));
		InfoScreen info = infoScreen.AddComponent<InfoScreen>();
		info.explanation = Text("instructions", 0, 3, infoScreen, "");
		info.bgs = new[] { Sprite("infoBackground", 0, 0, infoScreen) };
		info.restoreButton = Button("restore", 0, -3, infoScreen, infoScreen, "RestoreIAPBtn");
		Button("game1", -2, -1, infoScreen, infoScreen, "ZigZagBtn");
		Button("game2", 2, -1, infoScreen, infoScreen, "PinballBtn");
		Button("back", 0, -5, infoScreen, infoScreen, "BackToMenu");
		gc.infoScreen = infoScreen;

		GameObject shop = Host.Prefab(New("Shop", 0, 0, null, "Shop"));
		for(int i = 0; i < 3; i++) {
			// The three items sit at x -3, 0 and 3 and cost 10, 20 and 30 gems.
			GameObject item = Button("ball" + (i + 1), -3 + 3 * i, 1, shop, null, "Buy");
			ShopItem shopItem = item.AddComponent<ShopItem>();
			shopItem.price = 10 * (i + 1);
			shopItem.ballColor = schemeColors[i];
			shopItem.coreColor = schemeColors[i + 2];
			// The price text sits on the button itself, so Program lists it with the shop's text.
			item.AddComponent<TextMesh>().text = shopItem.price + " gems";
		}
		// GameController lies outside the shop prefab and is not in the copy map. A copy's back
		// button therefore still messages the live controller.
		Button("back", 0, -5, shop, gcGO, "BackFromShop");
		gc.shopPrefab = shop;
	}
}
