// The start: plays the engine's part. It loads the launch scene, then turns each typed command into
// taps, key presses and frames, and prints what the screen shows and what the stand-ins did.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main() {
		Host.output = text => Console.WriteLine("  * " + text);
		Scenes.Launch();
		// Two frames run before the first Show, so the launch scene can hand over to gameScene
		// (Host loads a requested scene at the end of a frame) and the game scene's scripts get
		// their Start.
		Host.Step();
		Host.Step();
		Show();
		Console.WriteLine("commands: tap NAME | tap | wait SECONDS | back | answer RATED|REMIND|DECLINED | quit");
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A bare command such as "tap" or "back" leaves the argument null.
			string argument = words.Length > 1 ? words[1] : null;
			switch(words.FirstOrDefault()) {
				case "tap":
					// A bare "tap" passes null, which is a press on empty screen. Find returns the
					// last active object with that name, so when two share a name, the one made
					// later is tapped.
					GameObject target = argument == null ? null : Host.Find(argument);
					if(argument != null && target == null) Console.WriteLine("nothing called " + argument + " to tap");
					else Host.Tap(target);
					break;
				case "wait":
					// Invariant culture makes "1.5" parse the same on every machine. Host.Run
					// rounds to whole frames of 1/60 s.
					if(float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Host.Run(seconds);
					else Console.WriteLine("wait takes seconds, such as wait 1.5");
					break;
				case "back":
					Host.PressKey(KeyCode.Escape);
					break;
				case "answer":
					// This only answers while a rate dialog is waiting. Enum.TryParse here is
					// case-sensitive, so the answer must be spelled like the MNDialogResult
					// member, such as RATED.
					if(MobileNativeRateUs.open == null || !Enum.TryParse(argument, out MNDialogResult answer)) Console.WriteLine("no dialog open, or no such answer");
					else MobileNativeRateUs.open.Answer(answer);
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("unknown command");
					// continue skips the Show below, so an unknown command does not reprint the
					// screen.
					continue;
			}
			// Application.Quit sets Host.quit, and then the screen is not printed again.
			if(!Host.quit) Show();
		}
	}

	/// <summary>The camera sees 11 by 15 units around it.</summary>
	static bool Seen(GameObject go, Vector3 camera) {
		Vector3 p = go.transform.position;
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		return Math.Abs(p.x - camera.x) < 5.5f && Math.Abs(p.y - camera.y) < 7.5f && (sprite == null || sprite.color.a > 0.5f);
	}

	static void Show() {
		Vector3 camera = Camera.main.transform.position;
		GameController gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		// The camera's height picks the screen: above 10 is info, below -20 is shop. Between
		// those, the controller's gameOver flag tells the menu from play.
		string screen = camera.y > 10 ? "info" : camera.y < -20 ? "shop" : gc.gameOver ? "menu" : "play";
		Console.WriteLine("[" + screen + " screen]");
		foreach(GameObject go in Host.Active.Where(o => o.GetComponent<TextMesh>() != null && Seen(o, camera))) {
			Console.WriteLine("  " + go.name + ": " + go.GetComponent<TextMesh>().text.Replace("\n", " / "));
		}
		Console.WriteLine("  buttons: " + string.Join(" ", Host.Active.Where(o => o.GetComponent<ButtonScript>() != null && Seen(o, camera)).Select(o => o.name)));
		if(!gc.gameOver) {
			// The ball rests at y -0.286, so adding 0.286 makes the resting ball read 0.00.
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  ball height {0:0.00}; obstacles at x {1}; coins at x {2}",
				gc.playerBall.transform.position.y + 0.286f, X("ObstacleContainer"), X("CoinContainer")));
		}
	}

	/// <summary>
	/// This lists the x of each active object with the tag, to one decimal place. Pooled copies
	/// that were despawned are inactive and drop out.
	/// </summary>
	static string X(string tag) => string.Join(", ", GameObject.FindGameObjectsWithTag(tag).Select(o => o.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)));
}
