/*
 * Runs the game as a console program: Start turns the first two arguments into microphone devices
 * 0 and 1, registers MainMenu and Race as scenes 0 and 1, and loads scene 0. Main then loops: Run
 * reads one command line and steps the Engine, and Screen prints every live object. A command
 * either calls one component method by name or holds keys for a number of frames. The scene
 * builders create GameObjects, whose constructor adds them to the Engine's object list. They then
 * connect the game's components through public fields.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;

/// <summary>Does the engine's part: builds the two scenes, runs frames from typed lines and prints the screen.</summary>
public static class Program {
	/// <summary>
	/// Set by Start and read by Race when it builds Player1, so it must be set before the Race
	/// scene is loaded.
	/// </summary>
	static bool keyboard;

	static void Main(string[] args) {
		Start(args);
		Console.Write(Screen());
		string line;
		// Application.quit is checked before each read, so a quit during a command's frames ends
		// the program without waiting for more input; closing the input also ends it.
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			Run(line);
			Console.Write(Screen());
		}
	}

	/// <summary>args: the WAV files of devices 0 and 1, then --keyboard for a keyboard-driven Player1.</summary>
	public static void Start(string[] args) {
		// The first two arguments become devices 0 and 1, so the WAV paths must come before any
		// flag.
		Microphone.devices = args.Take(2).ToArray();
		keyboard = args.Contains("--keyboard");
		// Scene index follows list order: Load(0) builds MainMenu, and index 1 is the Race scene.
		SceneManager.scenes = new() { ("MainMenu", MainMenu), ("Race", Race) };
		Engine.Reset();
		Engine.Load(0);
	}

	/// <summary>`frames [KeyCode ...]` runs frames with those keys held; `click Component.Method [int]` does a UI button's call.</summary>
	public static void Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "click") {
			var call = words[1].Split('.');
			// Finds the first component on a live object whose class name matches, searching
			// objects in creation order; if nothing matches, First throws.
			var target = Engine.Live().SelectMany(o => o.components).First(c => c.GetType().Name == call[0]);
			// Any further words must be integers and are passed as arguments, e.g. `click
			// PlayerManager.KillPlayer 1` calls KillPlayer(1).
			Engine.Send(target, call[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
			return;
		}
		// The keys stay held for every frame of this command and are replaced by the next command,
		// e.g. `10 RightArrow` holds RightArrow for 10 frames (0.2 s); a word that is not a
		// KeyCode name throws.
		Input.held = words.Skip(1).Select(Enum.Parse<KeyCode>).ToHashSet();
		for (int i = int.Parse(words[0]); i > 0 && !Application.quit; i--) Engine.Frame();
	}

	public static string Screen() {
		// The header shows the clock as frameCount × 0.02 s, e.g. "Race 1.00s" after 50 frames.
		var screen = $"{SceneManager.GetActiveScene().name} {Time.time:0.00}s\n";
		foreach (var o in Engine.Live()) {
			screen += $"  {o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";
			// A disabled Text prints no quoted text, so a hidden label shows only its name and
			// position.
			if (o.GetComponent<Text>() is { enabled: true } text) screen += $" \"{text.text}\"";
			if (o.GetComponent<Image>() is { } image) screen += $" fill {image.fillAmount:0.00}";
			screen += "\n";
		}
		return screen;
	}

	static GameObject Make(string name, float x, float y, string tag = "Untagged") {
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	/// <summary>
	/// Both scenes build the same two microphone objects, tagged Player1 and Player2 by index; Race
	/// also uses the returned array to connect them to players and platforms.
	/// </summary>
	static GameObject[] Mics() => new[] { 0, 1 }.Select(i => {
		var mic = Make("MicInput" + i, 0, 0, "Player" + (i + 1));
		mic.AddComponent<AudioSource>();
		mic.AddComponent<MicrophoneInput>().sensitivity = 2;
		return mic;
	}).ToArray();

	static void Meter(string name, string tag) {
		var meter = Make(name, 0, 0, tag);
		meter.AddComponent<Image>();
		meter.AddComponent<UI_Screamometer>();
	}

	static Text Label(string name) => Make(name, 0, 0).AddComponent<Text>();

	static void MainMenu() {
		Mics();
		var menu = Make("MenuManager", 0, 0).AddComponent<MenuManager>();
		menu.timeLeftText = Label("TimeLeftText");
		menu.micInText0 = Label("MicInText0");
		menu.micInText1 = Label("MicInText1");
		menu.micInText0White = Label("MicInText0White");
		menu.micInText1White = Label("MicInText1White");
		Meter("ImageMicInTest0", "UI_Player1");
		Meter("ImageMicInTest1", "UI_Player2");
		Meter("ImageMicInTestBoth", "Untagged");
	}

	/// <summary>Two lanes, y 0 and -10, from x 0; the obstacle, pit and finish boxes stand across both.</summary>
	static void Race() {
		var mics = Mics();
		Meter("PitchMeter1", "UI_Player1");
		Meter("PitchMeter2", "UI_Player2");
		GameObject Player(int i, float y) {
			var player = Make("Player" + i, 0, y, "Player" + i);
			// A height of 2 lets each lane's player overlap the height-12 trigger boxes centred at
			// y -5: |0 - (-5)| = 5 < (2 + 12) / 2 = 7, and the same holds for y -10.
			player.AddComponent<Collider2D>().height = 2;
			player.AddComponent<PlatformerCharacter2D>();
			// Only Player1 can be driven by the keyboard; Player2 is always voice-driven by mic 1.
			if (keyboard && i == 1) player.AddComponent<Platformer2DUserControl>();
			else player.AddComponent<Platformer2DUserControlAudio>().audioInputObject = mics[i - 1];
			return player;
		}
		var player1 = Player(1, 0);
		var player2 = Player(2, -10);
		var spawn1 = Make("SpawnP1", 0, 0);
		var spawn2 = Make("SpawnP2", 0, -10);

		var gm = Make("GameManager", 0, 0);
		gm.AddComponent<GameManager>();
		var pm = gm.AddComponent<PlayerManager>();
		(pm.Player1, pm.Player2, pm.SpawnP1, pm.SpawnP2, pm.gm) = (player1, player2, spawn1, spawn2, gm);
		(pm.microScript1, pm.microScript2) = (mics[0].GetComponent<MicrophoneInput>(), mics[1].GetComponent<MicrophoneInput>());
		pm.p1Damage = pm.p2Damage = true;

		var camera = Make("Main Camera", 0, 1, "MainCamera");
		// Transform is a class, so setting z through it changes the stored position.
		camera.transform.position.z = -10;
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraManager>().target = player1.transform;

		var platformV = Make("PlatformV", 15, 5).AddComponent<PlatformAudio>();
		(platformV.vertical, platformV.audioInputObject) = (true, mics[0]);
		Make("PlatformH", 30, -5).AddComponent<PlatformAudio>().audioInputObject = mics[1];

		GameObject Box(string name, float x) {
			// All boxes share y -5, halfway between the two lanes; only their x positions differ.
			var box = Make(name, x, -5);
			var collider = box.AddComponent<Collider2D>();
			(collider.height, collider.isTrigger) = (12, true);
			return box;
		}
		Box("Obstacle", 10).AddComponent<PlayerCollision>();
		var pit = Box("DeathZone", 20).AddComponent<DeathZone>();
		(pit.spawnPlayer1, pit.spawnPlayer2) = (spawn1.transform, spawn2.transform);
		var finish = Box("Finish", 40).AddComponent<Ziel>();
		Image WinScreen(string name) {
			var screen = Make(name, 40, 0);
			// Hidden objects are skipped by Engine.Live, so GameObject.Find cannot see the win
			// screens until something activates them.
			screen.SetActive(false);
			return screen.AddComponent<Image>();
		}
		(finish.player1WinScreen, finish.player2WinScreen) = (WinScreen("WinScreenP1"), WinScreen("WinScreenP2"));
	}
}
