// The start's engine side: it plays the Unity player's part for the game's scripts. It builds the
// persistent GM object as the main menu scene's inspector would, lays out each scene as it loads,
// runs frames, runs one typed line in a frame of its own followed by the frames that settle it, and
// prints the screen. Scenes are not Unity files here: the UI objects that a script's fields point to
// are blank placeholders named after the field.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class UnityPlayer
{
	/// <summary>Frames run in real time (the start) or as fast as they can (the tests).</summary>
	public static bool realTime;

	/// <summary>The main menu's own product in the cross-promotion list, which OurADS skips.</summary>
	public const string OwnProduct = "tps";

	const float FrameTime = 1 / 60f;
	// As Unity's Time.maximumDeltaTime: a frame that comes late, on a loaded machine, advances time by this at most.
	const float MaximumDeltaTime = 1 / 3f;
	// A line settles for both, so that its result is on the screen even when frames come late (Escape acts 0.25 s after the key, the scene swaps a frame later).
	const float SettleTime = 0.3f;
	const int SettleFrames = 24;
	const float LoadTime = 1.1f;

	static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>
	{
		["MainMenu"] = new[] { typeof(HeaderOffline), typeof(OurADS) },
		["HeadQuarters"] = new[] { typeof(HeaderOffline) },
		["Training"] = new[] { typeof(HeaderOffline) },
		["Battle"] = new[] { typeof(HeaderOffline) },
		["GameOffline"] = new[] { typeof(HeaderOffline), typeof(GameOfflineManager) },
		["GameBot"] = new[] { typeof(HeaderBot), typeof(GameBotManager) },
		["GameOnline"] = new[] { typeof(HeaderOnline), typeof(GameOnlineManager) },
		["Achievements"] = new[] { typeof(HeaderOffline), typeof(AchievementManager) },
		["Career"] = new[] { typeof(HeaderOffline), typeof(CareerManager) },
		["Library"] = new[] { typeof(HeaderLibrary) },
		["LibraryCategoria"] = new[] { typeof(HeaderLibrary), typeof(LibraryManager) },
	};

	static readonly Dictionary<string, Type> popUps = new Dictionary<string, Type>
	{
		["pMenuGameOver"] = typeof(MenuGameOver), ["pMenuNewRank"] = typeof(MenuRank), ["pMenuWindowAch"] = typeof(MenuAch),
		["pMenuPrice5"] = typeof(MenuPrice5), ["pMenuInfo"] = typeof(MenuInfo), ["pMenuFindEnemy"] = typeof(MenuFindEnemy),
		["pMenuOnlineWin"] = typeof(MenuWin), ["pMenuOnlineWinExit"] = typeof(MenuWin), ["pMenuOnlineLose"] = typeof(MenuLose),
		["pMenuOnlineLoseDisconnect"] = typeof(MenuLose), ["pMenuAuthorisation"] = typeof(MenuAuth), ["pMenuTools"] = typeof(MenuTools),
		["pMenuFilterCountry1"] = typeof(MenuFilterCountry), ["pMenuFilterCountry2"] = typeof(MenuFilterCountry), ["pMenuFilterCountry3"] = typeof(MenuFilterCountry),
		["pMenuFilterType1"] = typeof(MenuFilterType), ["pMenuFilterType2"] = typeof(MenuFilterType), ["pMenuFilterType3"] = typeof(MenuFilterType),
	};

	/// <summary>The sizes that the arrays' readers index.</summary>
	static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
	{
		["imgSelect"] = 7, ["BulbP1"] = 3, ["BulbP2"] = 3, ["imgAch"] = 37, ["icoT"] = 5, ["icoP"] = 4, ["icoS"] = 6,
	};

	/// <summary>Placeholders that the scenes hold hidden until a script shows them.</summary>
	static readonly string[] hiddenAtLoad = { "buttonLook", "combo" };

	/// <summary>Fields that a scene holds inside a panel of the same script, so that a hidden panel hides them.</summary>
	static readonly Dictionary<string, string> insidePanel = new Dictionary<string, string>
	{
		["HeaderOffline.txtNickName"] = "LoggedIn", ["HeaderOffline.txtRank"] = "LoggedIn", ["HeaderOffline.AvatarIn"] = "LoggedIn", ["HeaderOffline.imgRank"] = "LoggedIn",
		["OurADS.adsImg"] = "ads", ["InfoPanel.txtPrice"] = "buttonUnlock",
	};

	static readonly Stopwatch clock = new Stopwatch();
	static double lastFrame;

	static string AssetsFolder { get { return Path.Combine(AppContext.BaseDirectory, "assets"); } }

	/// <summary>Builds GM as the main menu scene's inspector would, activates it and loads "MainMenu".</summary>
	public static void Boot()
	{
		EngineLoop.Reset();
		clock.Restart();
		lastFrame = 0;
		SceneManager.sceneLoaded += (scene, mode) => LayOut(scene.name);

		var go = new GameObject("GM");
		go.SetActive(false);
		GM gm = go.AddComponent<GM>();
		gm.user = go.AddComponent<UserManager>();
		gm.uiManager = go.AddComponent<UIManager>();
		gm.db = go.AddComponent<DB>();
		gm.store = go.AddComponent<Purchaser>();
		gm.appodeal = go.AddComponent<AppodealManager>();
		gm.vk = go.AddComponent<VkApi>();
		gm.vkManager = go.AddComponent<VkController>();
		go.AddComponent<GlobalErrorHandler>();
		for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();
		gm.audioManager = go.AddComponent<AudioManager>();
		foreach (FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(gm.audioManager, new AudioClip { name = f.Name });
		gm.art = go.AddComponent<ART>();
		gm.shareScreen = go.AddComponent<ShareScreen>();
		gm.unet = go.AddComponent<UNet>();
		gm.unet.playerPrefab = EngineLoop.Prefab("Player");
		gm.unet.playerPrefab.AddComponent<Player>();
		gm.bot = go.AddComponent<Bot>();

		gm.assetTanks = Asset("tanks.json");
		gm.assetPlanes = Asset("planes.json");
		gm.assetShips = Asset("ships.json");
		gm.assetRanks = Asset("ranks.json");
		gm.assetAchievements = Asset("achievements.json");
		gm.assetBots = Asset("bots.json");
		arraySizes["imgRanks"] = JsonUtility.FromJson<Ranks>(gm.assetRanks.text).id.Count;
		gm.art.clock = EngineLoop.Prefab("clock");
		gm.art.clock.AddComponent<Image>().sprite = new Sprite { name = "clock" };
		Fill(gm.art);
		Fill(gm);
		foreach (FieldInfo f in typeof(UIManager).GetFields().Where(f => f.Name.StartsWith("pMenu")))
			f.SetValue(gm.uiManager, Prefab(f.Name, popUps.TryGetValue(f.Name, out Type script) ? script : null));

		go.SetActive(true);
		SceneManager.LoadScene("MainMenu");
		RunFrames(LoadTime);
	}

	static TextAsset Asset(string file) { return new TextAsset(File.ReadAllText(Path.Combine(AssetsFolder, file))) { name = file }; }

	static GameObject Prefab(string name, Type script)
	{
		GameObject prefab = EngineLoop.Prefab(name);
		if (script != null) Fill(prefab.AddComponent(script));
		return prefab;
	}

	/// <summary>Lays out a scene that has just loaded: a "Canvas" and the scripts it holds.</summary>
	static void LayOut(string sceneName)
	{
		var canvas = new GameObject("Canvas");
		if (!scenes.TryGetValue(sceneName, out Type[] scripts)) return;
		foreach (Type type in scripts)
		{
			var holder = new GameObject(type.Name);
			holder.SetActive(false);
			holder.transform.SetParent(canvas.transform, false);
			Component script = holder.AddComponent(type);
			if (script is LibraryManager library) library.pInfoPanel = Prefab("pInfoPanel", typeof(InfoPanel));
			if (script is OurADS ads) ads.nameProduct = OwnProduct;
			Fill(script);
			holder.SetActive(true);
		}
	}

	/// <summary>Points each empty UI field of a script at a blank placeholder named after the field, made as a child of the script's object.</summary>
	static void Fill(Component script)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).OrderBy(f => insidePanel.ContainsKey(script.GetType().Name + "." + f.Name)))
		{
			if (f.DeclaringType.Assembly != typeof(GM).Assembly) continue;
			object value = f.GetValue(script);
			if (f.FieldType.IsArray)
			{
				var array = (Array)value;
				if (array == null && arraySizes.TryGetValue(f.Name, out int size)) array = Array.CreateInstance(f.FieldType.GetElementType(), size);
				if (array == null) continue;
				for (int i = 0; i < array.Length; i++)
					if (array.GetValue(i) == null) array.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + "[" + i + "]", script), i);
				f.SetValue(script, array);
			}
			else if (value == null)
			{
				object placeholder = Placeholder(f.FieldType, f.Name, script);
				if (placeholder != null) f.SetValue(script, placeholder);
			}
		}
	}

	static Object Placeholder(Type type, string name, Component owner)
	{
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (insidePanel.TryGetValue(owner.GetType().Name + "." + name, out string panel)) owner = ((GameObject)owner.GetType().GetField(panel).GetValue(owner)).transform;
		if (type == typeof(GameObject))
		{
			// A field named pSomething is a prefab, instantiated by its reader.
			GameObject go = Regex.IsMatch(name, "^p[A-Z]") ? EngineLoop.Prefab(name) : Child(name, owner);
			go.AddComponent<Animator>();
			go.AddComponent<Image>();
			Child("Text", go.GetComponent<Transform>()).AddComponent<Text>();
			if (hiddenAtLoad.Contains(name)) go.SetActive(false);
			return go;
		}
		if (type == typeof(RectTransform)) return Child(name, owner).transform;
		if (type == typeof(Slider))
		{
			// The scene wires the slider's On Value Changed to its script's Scroll.
			Slider slider = Child(name, owner).AddComponent<Slider>();
			slider.onValueChangedTarget = (MonoBehaviour)owner;
			slider.onValueChangedMethod = "Scroll";
			return slider;
		}
		if (type.Namespace == "UnityEngine.UI") return Child(name, owner).AddComponent(type);
		return null;
	}

	static GameObject Child(string name, Component parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Runs a typed line in a frame of its own, then the frames that settle it: a button's name,
	/// Type.Method [number] or Type#K.Method [number], wait SECONDS, key NAME, slide NAME VALUE,
	/// drag NAME X Y, or quit.
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		Match call = Regex.Match(words[0], @"^(\w+)(?:#(\d+))?\.(\w+)$");
		switch (words[0])
		{
			case "wait": RunFrames(Number(words[1])); return;
			case "key": EngineLoop.HoldKey(Enum.Parse<KeyCode>(words[1])); RunFrame(null); break;
			case "quit": RunFrame(Application.Quit); return;
			case "slide": RunFrame(() => Gesture(words[1], go => go.GetComponent<Slider>().value = Number(words[2]))); break;
			case "drag": RunFrame(() => Gesture(words[1], go => { go.transform.localPosition = new Vector2(Number(words[2]), Number(words[3])); ScrollControl(go); })); break;
			default:
				if (call.Success) RunFrame(() => Call(call.Groups[1].Value, call.Groups[2].Success ? int.Parse(call.Groups[2].Value) : 1, call.Groups[3].Value, words.Skip(1).FirstOrDefault()));
				else RunFrame(() => Click(words[0]));
				break;
		}
		RunFrames(SettleTime, SettleFrames);
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>A click on a scene button: ButtonManager hands the button's name to UIManager.Action.</summary>
	static void Click(string buttonName)
	{
		var button = new GameObject(buttonName);
		GameObject canvas = GameObject.Find("Canvas");
		if (canvas) button.transform.SetParent(canvas.transform, false);
		button.AddComponent<ButtonManager>().OnPointerClick(new PointerEventData());
		Object.Destroy(button);
	}

	/// <summary>What a scene button wired to a public method does: calls it on the K-th active object of that type under the scene's Canvas (its scripts and open pop-ups).</summary>
	static void Call(string typeName, int k, string methodName, string argument)
	{
		Type type = typeof(GM).Assembly.GetType(typeName) ?? throw new ArgumentException("No script named " + typeName);
		GameObject canvas = GameObject.Find("Canvas");
		Component target = (canvas ? Under(canvas) : Enumerable.Empty<GameObject>()).SelectMany(go => go.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c)).ElementAtOrDefault(k - 1);
		if (target == null) { Console.WriteLine("No active " + typeName + (k > 1 ? " #" + k : "")); return; }
		MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public) ?? throw new ArgumentException("No public method " + typeName + "." + methodName);
		object[] args = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		method.Invoke(target, args);
	}

	static IEnumerable<GameObject> Under(GameObject go)
	{
		return go.activeSelf ? go.transform.Cast<Transform>().SelectMany(child => Under(child.gameObject)).Prepend(go) : Enumerable.Empty<GameObject>();
	}

	/// <summary>A gesture on a placeholder.</summary>
	static void Gesture(string name, Action<GameObject> gesture)
	{
		GameObject go = EngineLoop.ActiveObjects().FirstOrDefault(o => o.name == name);
		if (go == null) { Console.WriteLine("No active " + name); return; }
		gesture(go);
	}

	/// <summary>The ScrollControl handler that the scene wires to a dragged panel, on the script that owns it.</summary>
	static void ScrollControl(GameObject panel)
	{
		foreach (MonoBehaviour owner in panel.transform.parent.GetComponents<MonoBehaviour>())
			owner.GetType().GetMethod("ScrollControl")?.Invoke(owner, null);
	}

	/// <summary>Runs frames for the seconds of frame time and at least the number of frames given.</summary>
	static void RunFrames(float seconds, int minFrames = 0)
	{
		float end = Time.time + seconds;
		for (int frames = 0; (Time.time < end || frames < minFrames) && !EngineLoop.quitRequested; frames++) RunFrame(null);
	}

	/// <summary>Runs one frame, in real time when realTime is set; input, if given, is handled in it.</summary>
	public static void RunFrame(Action input)
	{
		float dt = FrameTime;
		if (realTime)
		{
			Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
			dt = Math.Min((float)(clock.Elapsed.TotalSeconds - lastFrame), MaximumDeltaTime);
			lastFrame = clock.Elapsed.TotalSeconds;
		}
		EngineLoop.RunFrame(dt, input);
	}

	/// <summary>
	/// The active scene, then a line for each script's object and each open pop-up: what its active
	/// placeholders show (a text, a sprite, an animator's state, a slider's value, a scale other than
	/// 1) and which of them are hidden.
	/// </summary>
	public static string Screen()
	{
		var screen = new StringBuilder("=== " + SceneManager.GetActiveScene().name + " ===\n");
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			foreach (Transform child in root.transform) Describe(child.gameObject, "", screen);
		return screen.ToString();
	}

	static void Describe(GameObject go, string indent, StringBuilder screen)
	{
		if (!go.activeSelf) return;
		var items = new List<string>();
		var nested = new List<GameObject>();
		foreach (Transform child in go.transform) Collect(child.gameObject, "", items, nested);
		string scripts = string.Join(", ", Scripts(go).Select(t => t.Name));
		string name = go.name.EndsWith("(Clone)") ? go.name.Substring(0, go.name.Length - "(Clone)".Length) : go.name;
		if (go.transform.parent != null && go.transform.parent.name == "Canvas" && go.name.EndsWith("(Clone)")) name = "pop-up " + name;
		if (scripts != "" && scripts != name) name += " [" + scripts + "]";
		screen.Append(indent).Append(name).Append(items.Count > 0 ? ": " + string.Join(" | ", items) : "").Append('\n');
		foreach (GameObject child in nested) Describe(child, indent + "  ", screen);
	}

	static void Collect(GameObject go, string path, List<string> items, List<GameObject> nested)
	{
		if (Scripts(go).Any()) { nested.Add(go); return; }
		if (!go.activeSelf) { items.Add(path + go.name + " hidden"); return; }
		var shows = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text text && text.text != "") shows.Add("\"" + text.text + "\"");
			if (c is Image image && image.sprite) shows.Add("[" + (image.sprite.name != "" ? image.sprite.name : "blank") + "]");
			if (c is Image image2 && !image2.enabled) shows.Add("image off");
			if (c is Animator animator && animator.state != "") shows.Add("<" + animator.state + ">");
			if (c is Slider slider) shows.Add(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		}
		Vector3 scale = go.transform.localScale;
		if (scale.x != 1 || scale.y != 1) shows.Add("scale " + scale.x.ToString("0.##", CultureInfo.InvariantCulture) + " x " + scale.y.ToString("0.##", CultureInfo.InvariantCulture));
		foreach (Transform child in go.transform)
		{
			if (child.name == "Text" && child.gameObject.activeSelf && child.GetComponent<Text>() is Text label) { if (label.text != "") shows.Add("\"" + label.text + "\""); }
			else Collect(child.gameObject, path + go.name + "/", items, nested);
		}
		if (shows.Count > 0) items.Add(path + go.name + " " + string.Join(" ", shows));
	}

	static IEnumerable<Type> Scripts(GameObject go)
	{
		return go.GetComponents<MonoBehaviour>().Select(c => c.GetType()).Where(t => t.Assembly == typeof(GM).Assembly);
	}
}
