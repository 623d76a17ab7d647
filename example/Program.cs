// The host: does Unity's part for the game's scripts. It builds in code what the scene would hold, with blank
// placeholder art, runs the stand-in's frame loop and passes typed input on.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Every frame the host or the tests run lasts this long. "run" turns seconds into whole frames
	/// by rounding, so "run 0.5" runs 25 frames.
	/// </summary>
	public const float Frame = 0.02f;
	public static bord[] anchors;

	static void Main()
	{
		// Makes the status line and Vector3's text print decimals with a point, whatever the
		// machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Load();
		Console.WriteLine($"anchors: {anchors[0].transform.position} {anchors[1].transform.position}");
		Console.WriteLine(Status());
		// Stops at end of input or once Application.Quit has set isQuitting, as clicking the Exit
		// button does.
		for (string line; !Application.isQuitting && (line = Console.ReadLine()) != null;)
			Console.WriteLine(Command(line.Trim()));
		if (Application.isQuitting) Console.WriteLine("the application quits");
	}

	/// <summary>
	/// Sets up what the Unity scene would hold, with the inspector's values, and runs its first frame.
	/// </summary>
	public static void Load()
	{
		// Each Load, including one per test, starts from an empty scene at time zero with no tap
		// handlers.
		Scene.Clear();
		Screen.width = 800;
		Screen.height = 480;
		GameObject main = Object("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0, 3, -10);
		Camera camera = main.AddComponent<Camera>();
		// Builds Anchor 1 and Anchor 2. The lambda's number only names them, so their types are
		// set just after.
		anchors = new[] { 1, 2 }.Select(type => Object("Anchor " + type).AddComponent<bord>()).ToArray();
		anchors[0].type = 1;
		anchors[1].type = 2;

		AudioManager audio = Object("AudioManager").AddComponent<AudioManager>();
		audio.audioSourcePrefab1 = audio.gameObject.AddComponent<AudioSource>();
		audio.audioSourcePrefab2 = audio.gameObject.AddComponent<AudioSource>();
		(audio.intro, audio.ingame, audio.gameOver, audio.ending, audio.damage) = (Clip("intro"), Clip("ingame"), Clip("gameOver"), Clip("ending"), Clip("damage"));

		GameManager manager = Object("GameManager").AddComponent<GameManager>();
		AudioClip click = Clip("click");
		// Each entry is a window name, a colon and its comma-separated buttons. "InGame:" gets no
		// buttons because empty entries are dropped.
		foreach (string window in new[] { "Start:Start,Exit", "InGame:", "GameOver:Restart", "EndStage:Win", "Win:Restart" })
		{
			GameObject w = Object("Window - " + window.Split(':')[0]);
			// Only Start begins visible, because the list is empty only when Start is added.
			w.SetActive(manager.windows.Count == 0);
			manager.windows.Add(w);
			foreach (string button in window.Split(':')[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				GameObject b = Object("Button - " + button);
				// Parenting makes a button active only while its window is, and Command's
				// activeInHierarchy check relies on that.
				b.transform.parent = w.transform;
				ButtonAction action = b.AddComponent<ButtonAction>();
				// Exit acts on press and the rest on click. "press" sends only OnPress, while
				// "click" sends both.
				action.trigger = button == "Exit" ? ButtonAction.ButtonTrigger.OnPress : ButtonAction.ButtonTrigger.OnClick;
				action.soundToPlay = click;
			}
		}

		GameObject player = Object("Player");
		// With Box's bottom-anchored collider the runner's feet are at y 1, the height the tests
		// expect it back at after each jump.
		player.transform.position = new Vector3(11, 1, 0);
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.8f, 1, false);
		PlayerAnimator runner = player.AddComponent<PlayerAnimator>();
		runner.spritesAnimationRun.AddRange(Sprites("run", 18));
		runner.cameraGame = camera;
		runner.slider = Object("Heat Slider").AddComponent<UISlider>();
		// v = 400 * 0.02 = 8 units a second: 3.3 units high, over an item and onto a platform.
		runner.jumpForce = 400;

		StageManager stage = Object("StageManager").AddComponent<StageManager>();
		(stage.groundStart, stage.groundMiddle, stage.groundEnd) = (Prefab("ground_start"), Prefab("ground_middle"), Prefab("ground_end"));
		stage.level1Blocks.Add(new GroundBlock { start = 46, lenght = 10 });
		GameObject bonfire = Prefab("bonfire");
		bonfire.AddComponent<FireAnimator>().spritesAnimationRun.AddRange(Sprites("fire", 6));
		stage.itemList.Add(new Item { item = bonfire, position = 8 });
		foreach ((string name, float x, int level) in new[] { ("geiser", 24f, 0), ("monton_nieve", 28f, 0), ("lago", 32f, 0), ("varios_troncos", 38f, 0), ("termal", 51f, 1), ("casa", 72f, 0) })
		{
			GameObject item = Prefab(name);
			// Layer 12 and a trigger box let the runner pass through. Physics then sends
			// OnTriggerEnter2D to the runner's object, with this item's collider as the argument.
			item.layer = 12;
			Box(item, 1, 1.4f, true);
			item.AddComponent<ItemAction>();
			stage.itemList.Add(new Item { item = item, position = x, level = level });
		}
		// A trigger on layer 13, four units high at x 68, a little before the house at 72. The
		// tests expect the camera to stop near it.
		GameObject stop = Object("Camera Stop");
		stop.layer = 13;
		stop.transform.position = new Vector3(68, 0, 0);
		Box(stop, 1, 4, true);
		stage.treesL1.AddRange(new[] { Prefab("tree_a"), Prefab("tree_b") });
		stage.treesL2.AddRange(new[] { Prefab("tree_c"), Prefab("tree_d") });
		stage.mountainsL3.Add(Prefab("mountain"));
		(stage.popUp, stage.damageUp, stage.damageDown) = (Hidden("Pop-up"), Hidden("Damage Up"), Hidden("Damage Down"));
		stage.background = Object("Background");
		stage.background.AddComponent<SpriteRenderer>();
		stage.background.AddComponent<TextureAnimator>().spritesAnimationRun.AddRange(Sprites("snow", 4));
		// Runs Awake and Start of everything active before the first Status or command. Inactive
		// prefabs wait until copies of them are made.
		Scene.RunFrame(Frame);
	}

	static GameObject Object(string name) => new GameObject { name = name };
	static AudioClip Clip(string name) => new AudioClip { name = name };
	static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

	/// <summary>
	/// Inactive, so the prefab itself never wakes, updates or collides. A copy made by Instantiate
	/// comes out active.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = Object(name);
		prefab.AddComponent<SpriteRenderer>();
		prefab.SetActive(false);
		return prefab;
	}

	static UISprite Hidden(string name)
	{
		UISprite sprite = Object(name).AddComponent<UISprite>();
		sprite.gameObject.SetActive(false);
		return sprite;
	}

	// The box stands on the object's position.
	static void Box(GameObject g, float width, float height, bool trigger)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		// A centre at half the height puts the box's bottom edge on the object's y. The player at
		// y 1 with height 1 spans y 1 to 2.
		box.center = new Vector2(0, height / 2);
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}

	public static string Command(string line)
	{
		// Splits at the first space only, so "click Button - Start" gives the verb "click" and the
		// name "Button - Start".
		string[] words = line.Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		if (words[0] == "click" || words[0] == "press")
		{
			// Takes the first active object of that name with a ButtonAction, so buttons of hidden
			// windows answer "no button".
			GameObject button = Scene.objects.FirstOrDefault(g => g.name == argument && g.activeInHierarchy && g.GetComponent<ButtonAction>() != null);
			if (button == null) return $"no button {argument} on the screen";
			button.SendMessage("OnPress");
			if (words[0] == "click") button.SendMessage("OnClick");
		}
		else if (line == "tap") EasyTouch.Tap();
		else if (words[0] == "run" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			for (int i = 0; i < Math.Round(seconds / Frame); i++) Scene.RunFrame(Frame);
		else return "usage: click NAME | press NAME | tap | run SECONDS";
		// Every accepted command answers with the status line, even one that changed nothing.
		// Unknown input gives the usage text and runs no frame.
		return Status();
	}

	public static string Status()
	{
		PlayerAnimator p = PlayerAnimator.Instance;
		StageManager stage = StageManager.Instance;
		AudioSource music = AudioManager.Instance.audioSourcePrefab1;
		return $"t={Time.time:0.00} window={GameManager.Instance.windows.FirstOrDefault(w => w.activeInHierarchy)?.name} "
			+ $"music={music.clip?.name}{(music.loop ? " looping" : "")}{(music.isPlaying ? " playing" : " stopped")} gui={AudioManager.Instance.audioSourcePrefab2.clip?.name} "
			+ $"player={p.playerState}/{p.playerRunningState} x={p.transform.position.x:0.00} y={p.transform.position.y:0.00} heat={p.heat:0.0} speed={p.speed:0.00} "
			+ $"sprite={Shown(p.gameObject)} fire={Shown(stage.fireAnimator.gameObject)} background={Shown(stage.background)} "
			+ $"damage={(stage.damageUp.gameObject.activeInHierarchy ? "on" : "off")} items={ItemsLeft} camera={p.cameraGame.transform.position.x:0.00}";
	}

	public static int ItemsLeft => StageManager.Instance.itemsInGame.Count(i => i.activeInHierarchy);

	/// <summary>
	/// The object must have a SpriteRenderer. One that shows no sprite gives null.
	/// </summary>
	public static string Shown(GameObject g) => g.GetComponent<SpriteRenderer>().sprite?.name;
}
