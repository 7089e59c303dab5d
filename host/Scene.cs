// Stand-in for the Unity player's scene 0: builds in code what the editor's scene would hold, with its
// Inspector values. Art is a blank placeholder (a Sprite, Texture2D, AudioClip or clip with only a name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	/// <summary>
	/// Parent of every screen and area; inactive while being built and activated as the last step
	/// of Build.
	/// </summary>
	public static GameObject root;
	/// <summary>
	/// Templates live under this separate inactive root, outside root, so activating root leaves
	/// them inactive.
	/// </summary>
	static GameObject prefabs;
	/// <summary>
	/// Shared by all partial builders; Build assigns it before calling any of them.
	/// </summary>
	static GameController gc;
	/// <summary>
	/// Filled by Label for refreshed keys and passed to LocalizationTextes once every builder has
	/// run.
	/// </summary>
	static List<TextSetter> setters;
	/// <summary>
	/// Layer numbers registered by name in Build; enemy masks use 1 &lt;&lt; Enemy.
	/// </summary>
	public const int Ground = 8, Enemy = 9;

	// Helpers: an object, a box collider, a label, a button, an animated sprite, a trigger zone.
	static GameObject Go(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		// Passing false keeps the local position set next as the position relative to parent.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Active state is set last, after parenting and positioning.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		var c = go.AddComponent<T>();
		// init runs right after AddComponent, so fields are set before the component is returned
		// or stored.
		init?.Invoke(c);
		return c;
	}

	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false, float oy = 0) =>
		Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.offset = new Vector2(0, oy); b.isTrigger = trigger; });

	static GameObject Solid(string name, Transform parent, float x, float y, float w, float h)
	{
		var go = Go(name, parent, x, y);
		// Solids are on the Ground layer.
		go.layer = Ground;
		Box(go, w, h);
		return go;
	}

	/// <summary>A floor from x0 to x1 whose top is at y 0, with walls at both ends.</summary>
	static void Floor(Transform parent, float x0, float x1)
	{
		// For -6 and 6 the floor is centred at x 0 and 14 wide (-7 to 7), covering y -1 to 0. The
		// walls span -7..-6 and 6..7, with y from -0.5 to 5.5.
		Solid("floor", parent, (x0 + x1) / 2, -0.5f, x1 - x0 + 2, 1);
		Solid("wall left", parent, x0 - 0.5f, 2.5f, 1, 6);
		Solid("wall right", parent, x1 + 0.5f, 2.5f, 1, 6);
	}

	static Text Label(string name, Transform parent, string key = null, bool refreshed = false)
	{
		var go = Go(name, parent);
		Add<RectTransform>(go);
		var text = Add<Text>(go);
		// A key with refreshed gives a TextSetter registered in setters; a key alone gives a
		// SetText; no key leaves a plain Text.
		if (key != null && refreshed) setters.Add(Add<TextSetter>(go, s => s.keyCode = key));
		else if (key != null) Add<SetText>(go, s => s.key = key);
		return text;
	}

	static GameObject Button(string name, Transform parent, Action onClick, string key = null)
	{
		var go = Go(name, parent);
		Add<HostButton>(go, b => b.onClick = onClick);
		// Keyless buttons get no label child; a keyed label is always refreshed and named after
		// the button.
		if (key != null) Label(name + " label", go.transform, key, true);
		return go;
	}

	static Sprite Sprite(string name) => new Sprite { name = name };

	static tk2dSpriteAnimator Animated(GameObject go, params string[] loops)
	{
		Add<tk2dSprite>(go);
		// One clip is made per name, in the order given.
		return Add<tk2dSpriteAnimator>(go, a => a.clips = loops.Select(n => new tk2dSpriteAnimationClip(n)).ToList());
	}

	static ZoneEntering Zone(string name, Transform parent, float x, float w, string method, bool pressE = true, GameObject target = null)
	{
		var go = Go(name, parent, x);
		// Zones are 3-tall triggers from y 0 to 3 and by default require an E press.
		Box(go, w, 3, true, 1.5f);
		return Add<ZoneEntering>(go, z => { z.methodToExecute = method; z.needToPressE = pressE; z.targetObject = target; });
	}

	/// <summary>
	/// Reads Tables/&lt;name&gt;.csv beside the executable; a missing file throws.
	/// </summary>
	static string Table(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tables", name + ".csv"));

	public static void Build()
	{
		// Layer names are registered before any object is built.
		LayerMask.layers["Ground"] = Ground;
		LayerMask.layers["Enemy"] = Enemy;
		setters = new List<TextSetter>();
		root = new GameObject("scene");
		// Keeps everything under root inactive in the hierarchy until the last line of Build.
		root.SetActive(false);
		// A null parent places prefabs at top level, outside root.
		prefabs = Go("prefabs", null, active: false);
		var r = root.transform;

		var gcObject = Go("GameController", r);
		// gc must exist first because every later builder writes into it.
		gc = Add<GameController>(gcObject, g => g.complexityLevel = Complexity.normal);
		var tables = Add<LoadTables>(gcObject, t =>
		{
			t.playerSpeechesTable = new TextAsset(Table("PlayerSpeeches"));
			t.npcSpeechesTable = new TextAsset(Table("NPCSpeeches"));
			t.localization = new TextAsset(Table("Localization"));
			t.language = 0;
			t.startAfterLoad = true;
		});
		var loc = tables.locTextes = Add<LocalizationTextes>(gcObject);
		Add<AudioControl>(gcObject, a =>
		{
			a.music = Add<AudioSource>(gcObject);
			a.sounds = Add<AudioSource>(gcObject);
			// Clip names come from the public fields of both name lists, the first column of each
			// localization line starting "rip_", and one extra name; each becomes a name-only
			// AudioClip. This reads tables.localization, so LoadTables must be initialised first.
			a.clips = typeof(SoundsNamesList).GetFields().Concat(typeof(SoundtracksNamesList).GetFields())
				.Select(f => (string)f.GetValue(null)).Concat(tables.localization.text.Split('\n').Where(l => l.StartsWith("rip_")).Select(l => l.Split(';')[0]))
				.Append("Telrador - Mad 1").Select(n => new AudioClip { name = n }).ToArray();
		});
		Add<AchievmentsController>(gcObject);
		Add<CustomCursor>(gcObject, c =>
		{
			c.cursorTexture = new Texture2D { name = "game cursor" };
			c.menuCursorTexture = new Texture2D { name = "menu cursor" };
		});

		var steam = gc.steamManager = Go("SteamManager", r);
		Add<SteamManager>(steam);
		Add<SteamController>(steam);

		// Order matters: the camera targets gc.player from BuildPlayer, and Skolkovo's table zone
		// reads gc.dialogue from BuildScreens.
		BuildPlayer(r);
		BuildScreens(r);
		Add<SaveLoad>(gcObject);
		var camera = Go("Main Camera", r, 0, 1);
		Add<Camera>(camera);
		Add<CameraController>(camera, c => { c.target = gc.player.transform; c.min = -3; c.max = 3; });

		BuildChallenge(r);
		BuildRunBarMap(r);
		BuildMitinoPrison(r);
		BuildNewNewYork(r);
		BuildSkolkovo(r);
		BuildVladivostokSanFran(r);
		BuildPlatformer(r);
		// Done after all builders so every refreshed label is included.
		loc.setters = setters.ToArray();
		root.SetActive(true);
	}

	static void BuildPlayer(Transform r)
	{
		// The main player starts inactive.
		var go = Go("Player", r, active: false);
		go.tag = "Player";
		var body = Add<Rigidbody2D>(go, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
		Box(go, 0.6f, 1.2f, oy: 0.6f);
		var p = gc.player = Add<PlayerController>(go, pc => { pc.health = 4; pc.jumpForce = 300; pc.moveSpeed = 3; pc.maxJumpTime = 0.5f; pc.fireRate = 0.5f; });
		// Same four disabled edge boxes as the platformer's level player, but named.
		BoxCollider2D Edge(string name, float x, float y, float w, float h)
		{
			var e = Box(Go(name, go.transform, x, y), w, h);
			e.enabled = false;
			return e;
		}
		p.bottomCollider = Edge("bottom", 0, -0.02f, 0.5f, 0.06f);
		p.topCollider = Edge("top", 0, 1.22f, 0.5f, 0.06f);
		p.leftCollider = Edge("left", -0.32f, 0.6f, 0.06f, 1);
		p.rightCollider = Edge("right", 0.32f, 0.6f, 0.06f, 1);
		var hit = Go("hitTrigger", go.transform, 0.3f, 0.6f, false);
		p.hitTrigger = Box(hit, 0.6f, 0.8f, true);
		Add<Bullet>(hit, b => { b.damage = 1; b.rBody2D = Add<Rigidbody2D>(hit, rb => rb.gravityScale = 0); });
		var gun = Go("gun", go.transform, 0, 0.7f);
		// Three guns in order kate, trap, asian, each with its own fire point and its own bullet
		// prefab.
		p.gunParams = new[] { ("kate", "revolver_shot"), ("trap", "plasma_shot_1"), ("asian", "ak47_shot") }
			.Select(g => new GunParams { fireSound = g.Item2, gunFirePoint = Go(g.Item1 + " fire point", gun.transform, 0.4f).transform, bulletPrefab = BulletPrefab(g.Item1 + " bullet") }).ToArray();
		// Besides the basic loops, one idle clip for each companion look.
		p.spriteAnimator = Animated(go, "idle", "move", "jump", "player kate idle", "player trap idle", "player asian idle");
		p.sprite = go.GetComponent<tk2dSprite>();

		var c = Go("Companion", r, active: false);
		Add<Rigidbody2D>(c, b => b.constraints = RigidbodyConstraints2D.FreezeRotation);
		Box(c, 0.6f, 1.2f, oy: 0.6f);
		// Idle and walk clips for each of the three companion prefixes.
		var anim = Animated(c, "asian idle", "asian walk", "trap idle", "trap walk", "kate idle", "kate walk");
		gc.companion = Add<CompanionController>(c, cc =>
		{
			cc.animator = anim; cc.speed = 3; cc.distance = 1; cc.fireRate = 1; cc.enemyMask = 1 << Enemy;
			cc.gun = Go("gun", c.transform, 0.4f, 0.7f).transform;
			cc.asianBullet = BulletPrefab("asian companion bullet");
			cc.trapBullet = BulletPrefab("trap companion bullet");
			cc.kateBullet = BulletPrefab("kate companion bullet");
		});
		Add<CompanionEvents>(c, e => e.animator = anim);
	}

	static GameObject BulletPrefab(string name)
	{
		// The bullet itself is active but stays inactive in the hierarchy under the prefabs root.
		var go = Go(name, prefabs.transform);
		Box(go, 0.2f, 0.1f, true);
		// A damage-1 trigger bullet at speed 10 with zero gravity.
		Add<Bullet>(go, b => { b.damage = 1; b.speed = 10; b.rBody2D = Add<Rigidbody2D>(go, rb => rb.gravityScale = 0); });
		return go;
	}

	static void BuildScreens(Transform r)
	{
		var start = gc.startWindow = Go("startWindow", r, active: false);
		Button("New game", start.transform, gc.StartGame, "new_game");
		Button("Continue", start.transform, gc.LoadGame, "continue");
		Button("Credits", start.transform, () => gc.credits.StartCredits(false), "credits");
		// The platformer root is activated before StartPlatformer is called.
		Button("Platformer", start.transform, () => { gc.platformerLevel.gameObject.SetActive(true); gc.StartPlatformer(); }, "platformer");
		// The language buttons have no key, so they keep fixed names and get no localized label.
		Button("Русский", start.transform, () => gc.GetComponent<LoadTables>().ResetTextes(1));
		Button("English", start.transform, () => gc.GetComponent<LoadTables>().ResetTextes(0));
		Button("Exit", start.transform, gc.ExitGame, "exit");
		Add<QuitScript>(start);
		Add<StartMenu>(start);

		var gen = Go("characterGenerator", r, active: false);
		Add<RectTransform>(gen);
		var cg = Add<CharacterGenerator>(gen, g => g.skills = new List<Skill>());
		gc.characterGenerator = gen;
		gc.GetComponent<LocalizationTextes>().characterGenerator = cg;
		var skill = Go("ability", prefabs.transform);
		Add<RectTransform>(skill);
		Add<Skill>(skill, s => { s.name = Label("skill name", skill.transform); s.abilityPercent = Label("skill value", skill.transform); });
		cg.abilityPrefab = skill;
		cg.abilitiesParent = Add<RectTransform>(Go("abilities", gen.transform));
		cg.skillPointsText = Label("skill points", gen.transform);
		Label("age label", gen.transform, "age", true);
		cg.ageText = Label("age", gen.transform);
		cg.ageText.text = "12";
		cg.avatarIndexText = Label("avatar index", gen.transform);
		cg.avatarIndexText.text = "1";
		// Four avatars, "character 06" to "character 09"; the :00 format pads to two digits.
		cg.playerAvatars = Enumerable.Range(6, 4).Select(i => Sprite($"character {i:00}")).ToArray();
		cg.playerAvatar = Add<Image>(Go("avatar", gen.transform), i => i.sprite = cg.playerAvatars[0]);
		var bio = Go("biography", gen.transform);
		cg.biography = Add<InputField>(bio);
		// Clicking the biography object focuses its input field.
		Add<HostButton>(bio, b => b.onClick = cg.biography.ActivateInputField);
		Label("biography label", gen.transform, "biography", true);
		cg.charactersLeft = Label("characters", gen.transform);
		Button("Next avatar", gen.transform, cg.NextAvatar, "next");
		Button("Prev avatar", gen.transform, cg.PrevAvatar, "prev");
		Button("Age +", gen.transform, cg.IncrAge);
		Button("Age -", gen.transform, cg.DecrAge);
		// true lets GetComponentInChildren also find the Text of an inactive label child.
		cg.yesButton = Button("Done", gen.transform, cg.CompleteGeneration, "done").GetComponentInChildren<Text>(true);

		gc.nuclear = Go("nuclear", r, active: false);
		Add<Image>(gc.nuclear, i => i.sprite = Sprite("nuclear"));
		gc.briefing = Go("briefing", r, active: false);
		Add<BriefingScreen>(gc.briefing, b => { b.briefingText = Label("briefing text", gc.briefing.transform); b.timePerChar = 0.02f; });

		BuildDialogue(r);

		var rip = Go("ripScreen", r, active: false);
		gc.ripScreen = Add<RIPScreen>(rip, s =>
		{
			s.text = Label("rip text", rip.transform);
			s.image = Add<Image>(Go("rip image", rip.transform));
			s.scroll = Add<ScrollRect>(rip);
		});

		var between = Go("betweenScreens", r, active: false);
		// BetweenScreens is a plain object; its chapter label sits under r, not under the between
		// screen, and starts hidden.
		gc.betweenScreens = new BetweenScreens { betweenScreens = between, shadowing = Add<Image>(between), chapter = Label("chapter", r) };
		gc.betweenScreens.chapter.gameObject.SetActive(false);

		gc.pauseScreen = Go("pauseScreen", r, active: false);
		Label("paused", gc.pauseScreen.transform, "paused");
		Button("Resume", gc.pauseScreen.transform, () => gc.SetPaused(false), "resume");
		Button("Exit", gc.pauseScreen.transform, gc.ExitGame, "exit");

		gc.map = Go("map", r, active: false);
		// Only the Mitino mark starts visible; the other two are hidden at creation.
		gc.mitinoMark = Button("mitinoMark", gc.map.transform, gc.StartRoadToMitino, "chapter_4");
		gc.newNewYorkMark = Button("newNewYorkMark", gc.map.transform, gc.StartRoadToNewNewYork, "chapter_9");
		gc.newNewYorkMark.SetActive(false);
		gc.skolkovoMark = Button("skolkovoMark", gc.map.transform, gc.StartRoadToSkolkovo, "chapter_14");
		gc.skolkovoMark.SetActive(false);
		gc.barMark = Go("barMark", gc.map.transform);

		var health = Go("health", r);
		gc.health = Add<Image>(health);
		Add<RectTransform>(health);

		var sousage = Go("sousageGame", r, active: false);
		var bar = Add<RectTransform>(Go("sousage", sousage.transform), b => b.anchoredPosition = new Vector2(-220, 190));
		gc.sousageGame = Add<SousageGame>(sousage, s => { s.enabled = false; s.sousage = bar; s.playerClickPower = 30; s.decreasePower = 1; });

		var final = Go("final", r, active: false);
		gc.final = Add<Final>(final, f =>
		{
			f.screen = Add<Image>(Go("final screen", final.transform));
			f.messageText = Label("final text", final.transform);
			f.captionText = Label("final caption", final.transform);
			f.authors = Go("authors", final.transform);
			f.timePerChar = 0.02f;
			f.textCodes = new[] { "furgon", "sad_piano" };
			// One sprite per text code, named after it and in the same order.
			f.screens = f.textCodes.Select(Sprite).ToArray();
		});

		var credits = Go("credits", r, active: false);
		gc.credits = Add<Credits>(credits, c => c.text = Label("credits text", credits.transform));
	}

	static void BuildDialogue(Transform r)
	{
		var go = Go("dialogue", r, active: false);
		// Dialogue is built from BuildScreens, so it exists before the area builders run.
		var d = gc.dialogue = Add<Dialogue>(go, x => { x.textSpeed = 0.01f; x.hintsCount = 3; x.npcSpeech = new NPCSpeech(); });
		GameObject Message(string name)
		{
			var m = Go(name, prefabs.transform, active: false);
			Add<RectTransform>(m);
			Label("text", m.transform);
			return m;
		}
		d.npcMessagePrefab = Message("npc message");
		d.playerMessagePrefab = Message("player message");
		// The dialogue input starts read-only, so Host's type command appends nothing to it until
		// that flag is cleared.
		d.inputField = Add<InputField>(Go("input", go.transform), f => f.readOnly = true);
		d.contentParent = Add<RectTransform>(Go("content", go.transform));
		d.scroll = Add<ScrollRect>(go);
		d.placeHolder = Go("placeholder", go.transform);
		d.charactersCount = Label("characters count", go.transform);
		// Sixteen avatars, "character 00" to "character 15"; the player avatar uses index 6, the
		// same sprite as the generator's first avatar.
		d.npcAvatars = Enumerable.Range(0, 16).Select(i => Sprite($"character {i:00}")).ToArray();
		d.playerAvatar = Add<Image>(Go("player avatar", go.transform), i => i.sprite = d.npcAvatars[6]);
		d.npcAvatar = Add<Image>(Go("npc avatar", go.transform));
		d.hintsButton = Button("Hints", go.transform, d.SetAnswers);
		d.hintsCountText = Label("hints count", d.hintsButton.transform);
		d.answersFrame = Go("answers frame", go.transform, active: false);
		d.answers = Label("answers", d.answersFrame.transform);
	}
}
