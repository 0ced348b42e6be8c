// The Menu and Game scenes of the example host, built in code as their scene files would set the
// scripts' fields. Art is blank: materials and sprites are named placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Engine.Load calls these builders while activation is held back, so each script gets Awake and
/// OnEnable only after every field set here is in place.
/// </summary>
public static class Scenes
{
	public static void Menu()
	{
		var camera = Obj("Main Camera");
		var shop = Obj("ShopManager").AddComponent<ShopManager>();
		var menu = Obj("MenuManager").AddComponent<MenuManager>();
		menu.shop = shop;
		menu.cameraMain = camera.AddComponent<Camera>();
		menu.cameraAudioListener = camera.AddComponent<AudioListener>();
		// The four popups start inactive, so they and every object built under them stay hidden
		// until a script turns them on.
		menu.popupMainMenu = Obj("MainMenu", null, false);
		menu.popupLevels = Obj("LevelsPopup", null, false);
		menu.popupOptions = Obj("Options", null, false);
		menu.popupShop = Obj("Shop", null, false);
		// The loading label is a child of LevelsPopup, so it shows only with that popup; it starts
		// with empty text and gets four texts for LoadingAnim.
		menu.textLoading = Label("Loading", menu.popupLevels, "");
		menu.textLoading.AddComponent<LoadingAnim>().texts = new[] { "Loading", "Loading.", "Loading..", "Loading..." };
		menu.textLoadingLevel = Label("LoadingLevel", null, "Loading level...", false);
		menu.imageSoundButton = Add<Image>("SoundButton", menu.popupOptions);
		menu.soundEnabled = new Sprite { name = "SoundOn" };
		menu.soundDisabled = new Sprite { name = "SoundOff" };
		// The sound button starts with the SoundOn sprite.
		menu.imageSoundButton.sprite = menu.soundEnabled;
		menu.panelLevels = Obj("LevelPanel", menu.popupMainMenu);
		// Eight buttons, Level1 to Level8, go under LevelPanel inside MainMenu; each gets three
		// stars that start inactive and a lock image that starts active.
		menu.levelButtons = Enumerable.Range(1, 8).Select(n =>
		{
			var button = Add<LevelButton>("Level" + n, menu.panelLevels);
			button.stars = Stars("Level" + n, button.gameObject);
			button.lockImage = Add<Image>("Level" + n + "Lock", button.gameObject).gameObject;
			return button;
		}).ToArray();

		// Every shop widget below is a child of the Shop popup, so it shows and hides with that
		// popup.
		GameObject popup = menu.popupShop;
		// Seven shop animals, Animal0 to Animal6; MatCost and MatSelected have seven entries each,
		// the same count.
		shop.HelicopterPictures = Enumerable.Range(0, 7).Select(i => Animal(i, popup)).ToArray();
		shop.MatCost = new[] { 100, 150, 200, 250, 300, 350, 400 };
		shop.MatSelected = new int[7];
		shop.moneyText = Add<Text>("Money", popup);
		shop.HelicopterCostText = Add<Text>("AnimalCost", popup);
		shop.BuyButton = Obj("BuyButton", popup);
		shop.NextHelicopterButton = Obj("NextButton", popup);
		shop.PreviousHelicopterButton = Obj("PreviousButton", popup);
		shop.noMoney = Label("NoMoney", null, "Not enough coins", false);
		// Five of each row item, as many as the stats numbered 0 to 4 that Game builds.
		shop.Bars = Many<Image>("Bar", 5, popup);
		shop.BarsMaxAvailable = Many<Image>("BarMax", 5, popup);
		shop.UpgradeButtons = Images("Upgrade", 5, popup);
		shop.UpgradeCostTexts = Many<Text>("UpgradeCost", 5, popup);
		// For each i, MaxText i is a Text child of a Max i object, and the array keeps the parent
		// Max object through transform.parent, not the text.
		shop.Maxupdates = Enumerable.Range(0, 5).Select(i => Add<Text>("MaxText" + i, Obj("Max" + i, popup)).transform.parent.gameObject).ToArray();
		// Four colour buttons, four colour cost texts and four skin locks, as many as the
		// materials each animal gets in Animal, and three colour locks, ColourLock0 to
		// ColourLock2.
		shop.MatButtons = Images("Colour", 4, popup);
		shop.Locks = Images("ColourLock", 3, popup);
		shop.LocksText = Many<Text>("ColourCost", 4, popup);
		shop.lockSkins = Images("SkinLock", 4, popup);
		// trases is not public, so it goes through Set; track 0 has barriers and track 1 has none,
		// as Track builds them in Game.
		Set(shop, "trases", new[] { Trase(0, true, popup), Trase(1, false, popup) });

		var ads = Obj("TestAds").AddComponent<TestAds>();
		// The ads loading panel is a label that starts active with its text.
		Set(ads, "loadingPanel", Label("AdsLoadingPanel", null, "Loading ads"));
		Set(ads, "charText", Add<Text>("AdsText"));
		Set(ads, "bookId", "demo");

		var showHide = Obj("ShowHide").AddComponent<ShowHide>();
		showHide.menu = new[] { menu.popupShop, menu.popupOptions };
		showHide.btns = new[] { Add<Image>("BackButton").gameObject };
		var resizer = Obj("Resizer").AddComponent<Resizer>();
		// Play sits 300 to the left of x 0 and Shop 300 to the right; Place sets world x and z
		// with y 0.
		resizer.btn = new[] { Place(Obj("PlayButton", menu.popupMainMenu), -300, 0), Place(Obj("ShopButton", menu.popupMainMenu), 300, 0) };
		// These two scripts get no fields set.
		Add<ButtonYouTube>("YouTubeButton", menu.popupMainMenu);
		Add<NotFinalVersionAddMoney>("Cheats");
	}

	public static void Game()
	{
		var gc = Obj("GeneralController").AddComponent<GeneralController>();
		var gm = Obj("GameManager").AddComponent<GameManager>();
		// Top speed (11 values) and energy (9 values) pass a table, so Stat marks them levelled by
		// table with no percent add; the other three pass null and add 10.
		Obj("Ability").AddComponent<Ability>().abilitys = new[]
		{
			Stat(0, "top speed", 10, new[] { 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 }, 0),
			Stat(1, "acceleration", 10, null, 10),
			Stat(2, "afterburner", 50, null, 10),
			Stat(3, "energy", 60, new[] { 100, 110, 120, 130, 140, 150, 160, 170, 180 }, 0),
			Stat(4, "steering", 90, null, 10),
		};
		gc.canStartGame = true;
		gc.GM = gm;
		// Count is the Text on CountText, so both fields point at the same object.
		gc.CountText = Obj("CountText");
		gc.Count = gc.CountText.AddComponent<Text>();
		gc.GoText = Label("GoText", null, "GO!", false);
		gc.GeneralTime = Add<Text>("Timer");
		gc.Lap = Add<Text>("Checkpoints");
		gc.Gallop = new[] { Add<AudioSource>("Gallop").gameObject };
		// Each dog is built as in the shop, with an Animator added, then made a prefab:
		// Engine.Prefab deactivates it and removes it from Engine.Objects, so it gets no frames,
		// triggers or Show output until cloned with Instantiate.
		gc.dogs = Enumerable.Range(0, 7).Select(i =>
		{
			var dog = Animal(i, null);
			dog.AddComponent<Animator>();
			return Engine.Prefab(dog);
		}).ToArray();
		// Apple and Carrot are Food-tagged trigger zones made into prefabs the same way; their z 0
		// is replaced by the position given to Instantiate.
		Set(gc, "food", new[] { Food("Apple"), Food("Carrot") });
		// Track0 gets barriers and Track1 does not; the start gate takes its positions from Track0
		// only.
		var tracks = new[] { Track(0, true), Track(1, false) };
		Set(gc, "tracks", tracks);

		gm.winPanel = Obj("WinPanel", null, false);
		gm.stars = Stars("Win", gm.winPanel);
		gm.losePanel = Label("LosePanel", null, "You lose", false);
		gm.sounds = new[] { Add<AudioSource>("Hit") };

		// The player gets the Player tag plus the NavMeshAgent, Rigidbody and Collider that Runner
		// adds.
		var player = Runner("Player");
		player.tag = "Player";
		player.AddComponent<AudioSource>();
		var pc = player.AddComponent<PlayerController>();
		pc.GC = gc;
		pc.GM = gm;
		// The camera is its own root object, not a child of the player.
		pc.cam = Add<Camera>("Camera");
		pc.cam.gameObject.AddComponent<SmoothFollow>();
		pc.arrow = Add<ArrowScript>("Arrow").transform;
		// Smoke is a child of the player and starts inactive; WrongWay is a separate root object,
		// also inactive.
		pc.smokeMouth = Obj("Smoke", player, false);
		pc.wrangDir = Obj("WrongWay", null, false);
		pc.ButtonHit = Add<Image>("SprintButton");
		Set(pc, "particleWind", Add<ParticleEmitter>("Wind", player));
		gc.bots = Enumerable.Range(1, 3).Select(n =>
		{
			// NMA is read with GetComponent from the NavMeshAgent that Runner has already added.
			var bot = Runner("Bot" + n).AddComponent<BotController>();
			bot.NMA = bot.GetComponent<NavMeshAgent>();
			bot.GC = gc;
			return bot;
		}).ToArray();
		Obj("PrefabManager").AddComponent<PrefabManager>();
		Obj("StartGate").AddComponent<StartGate>().startPosition = tracks[0].startPosition;
	}

	/// <summary>
	/// A straight track along z: four lanes, six waypoints 25 apart with every second one a
	/// checkpoint, the last the finish.
	/// </summary>
	static Track Track(int number, bool barriers)
	{
		// Each object name starts with Track plus the number, so the two tracks' objects differ by
		// name.
		string name = "Track" + number;
		var track = Obj(name).AddComponent<Track>();
		GameObject root = track.gameObject;
		float[] lanes = { -3, -1, 1, 3 };
		// Four spawn points at z 0, one at each lane x: -3, -1, 1, 3.
		track.startPosition = lanes.Select((x, i) => Place(Obj(name + "Spawn" + i, root), x, 0).transform).ToArray();
		var points = Enumerable.Range(1, 6).Select(i =>
		{
			// Waypoint i sits at z = 25 * i, giving 25, 50, 75, 100, 125, 150; each is a trigger
			// zone tagged FirstBot with four lane children at the same z.
			var wp = Zone(name + "WP" + i, "FirstBot", root, 25 * i).AddComponent<WP>();
			wp.childPosition = lanes.Select(x => Place(Obj(wp.name + "Lane", wp.gameObject), x, 25 * i).transform).ToArray();
			// Even i marks a waypoint visible: WP2, WP4 and WP6, three in all, which matches
			// totalCheckPoint 3, so the finish WP6 is one of them.
			wp.visibleforPlayer = i % 2 == 0;
			return wp;
		}).ToArray();
		// Math.Min makes the last waypoint link to itself: for i = 5, min(6, 5) = 5, so WP6 points
		// at WP6.
		for (int i = 0; i < points.Length; i++) points[i].NextWp = points[Math.Min(i + 1, points.Length - 1)].gameObject;
		track.startWPoint = points[0].gameObject;
		track.finishWPoint = points[points.Length - 1].gameObject;
		track.totalCheckPoint = 3;
		if (barriers)
		{
			// DownBarrier at z 35 and UpBarrier at z 85.
			Zone(name + "DownBarrier", "DownBarrier", root, 35);
			Zone(name + "UpBarrier", "UpBarrier", root, 85);
		}
		// The SpeedUp and SpeedDown zones sit under pad objects that are never placed; because
		// Place sets world positions, the zones keep their own z of 60 and 110.
		Zone(name + "SpeedUp", "SpeedUp", Obj(name + "SpeedUpPad", root), 60);
		Zone(name + "Water", "Water", root, 70);
		Zone(name + "SpeedDown", "SpeedDown", Obj(name + "SpeedDownPad", root), 110);
		// Two food spots at x 0, z 45 and 95, both with the same name.
		track.foodPosition = new[] { 45, 95 }.Select(z => Place(Obj(name + "FoodSpot", root), 0, z).transform).ToArray();
		track.foodParrent = Obj(name + "Food", root).transform;
		return track;
	}

	/// <summary>
	/// A trigger across all four lanes at z.
	/// </summary>
	static GameObject Zone(string name, string tag, GameObject parent, float z)
	{
		// Zones sit on x 0, and a radius of 4 reaches past the outer lanes at x -3 and 3.
		var zone = Place(Obj(name, parent), 0, z);
		zone.tag = tag;
		zone.AddComponent<Collider>().radius = 4;
		return zone;
	}

	static GameObject Food(string name)
	{
		// With a null parent the zone is a root object, which Engine.Prefab then takes out of
		// play.
		return Engine.Prefab(Zone(name, "Food", null, 0));
	}

	static GameObject Runner(string name)
	{
		var runner = Obj(name);
		runner.AddComponent<NavMeshAgent>();
		runner.AddComponent<Rigidbody>();
		// The runner's Collider keeps its default radius, unlike the zones' 4.
		runner.AddComponent<Collider>();
		return runner;
	}

	static GameObject Animal(int i, GameObject parent)
	{
		var animal = Obj("Animal" + i, parent);
		animal.AddComponent<SkinnedMeshRenderer>();
		var skin = animal.AddComponent<SkinChanging>();
		// The animal itself, which holds the SkinnedMeshRenderer, is its only material place.
		skin.materialplaces = new[] { animal };
		// Four materials per animal, for example Animal2Colour0 to Animal2Colour3.
		skin.materials = Enumerable.Range(0, 4).Select(c => new Material { name = "Animal" + i + "Colour" + c }).ToArray();
		return animal;
	}

	static TrasesMenu Trase(int index, bool barriers, GameObject parent)
	{
		var trase = Add<TrasesMenu>("Track" + index, parent);
		// trackIndex and level are both set to the index.
		trase.trackIndex = index;
		trase.level = index;
		trase.barierEnable = barriers;
		trase.stars = Stars("Track" + index, trase.gameObject);
		trase.lockImage = Add<Image>("Track" + index + "Lock", trase.gameObject).gameObject;
		return trase;
	}

	static Ability.Posib Stat(int number, string name, int baseValue, int[] table, int persentAdd)
	{
		// levelByTable is true exactly when a table is passed.
		return new Ability.Posib { numberPeremInShop = number, name = name, baseValue = baseValue, valuePerLevelPersent = table, persentAdd = persentAdd, levelByTable = table != null };
	}

	static GameObject[] Stars(string name, GameObject parent)
	{
		// Three star images per set, all starting inactive.
		return Images(name + "Star", 3, parent, false);
	}

	static GameObject[] Images(string name, int count, GameObject parent, bool active = true)
	{
		// Names get the index as a suffix: Images("Upgrade", 5, popup) gives Upgrade0 to Upgrade4.
		return Enumerable.Range(0, count).Select(i => Add<Image>(name + i, parent, active).gameObject).ToArray();
	}

	static T[] Many<T>(string name, int count, GameObject parent) where T : Component, new()
	{
		return Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();
	}

	static GameObject Label(string name, GameObject parent, string text, bool active = true)
	{
		var label = Add<Text>(name, parent, active);
		label.text = text;
		return label.gameObject;
	}

	/// <summary>
	/// T needs a public parameterless constructor because AddComponent builds it with new.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// The parent is set before SetActive, so the active state is judged against the parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject Place(GameObject go, float x, float z)
	{
		// y is always 0; the world position is set directly, and a parent does not offset it.
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	/// <summary>
	/// As the scene loader does, fills private [SerializeField] fields too.
	/// </summary>
	static void Set(object script, string field, object value)
	{
		// Only non-public instance fields declared on the script's own type are found; a wrong or
		// public field name makes GetField return null, and SetValue then throws
		// NullReferenceException.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
	}
}
