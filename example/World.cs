// The scenes and prefabs that Unity would load from the editor's files. Each holds just the objects,
// components, names, layers, tags and Inspector fields that the game's code looks up, and buttons
// wired to the button_* methods the way the editor would. Screen: 320x480; a canvas's root sits at
// its middle and its graphics are kept to the edges, so taps in the middle reach the map.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EventSys;

/// <summary>
/// Holds the builders for each scene and prefab. Play.Start calls Register before it loads "Title",
/// so every scene and prefab path must be registered here before anything asks for it. Object names
/// given here are also the names that Play.Click, Tap and Show look up, so renaming an object
/// changes the typed commands.
/// </summary>
public static class World
{
	/// <summary>
	/// Only pairs names and paths with builder methods; none of the builders runs here.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Title", Title);
		Host.RegisterScene("Game", Game);
		Host.RegisterScene("Collection", () => { });	// its contents are not in this code
		Host.PlaceholderType("sound/", typeof(AudioClip));
		Host.PlaceholderType("Prefabs/Map/Jimen/", typeof(Material));
		Host.PlaceholderType("sys/", typeof(Texture2D));
		Host.PlaceholderType("mydraw_imgalpha", typeof(Material));
		Host.RegisterPrefab("Prefabs/Map/Jimen/JimenBase", JimenBase);
		// Each tile prefab carries only a Map.Tip. The foreach variable is fresh on each pass in
		// C# 5 and later, so each lambda keeps its own tip name rather than the last one.
		foreach (string tip in new[] { "maptip_0000_1", "maptip_0001_2", "maptip_0002_3", "maptip_0031_32", "maptip_0032_33", "maptip_0048_49", "maptip_0049_50" })
			Host.RegisterPrefab("Prefabs/Map/JimenPrefabs/" + tip, () => Go(tip, null, typeof(Map.Tip)));
		Host.RegisterPrefab("Prefabs/Map/JimenUe/sign", Sign);
		Host.RegisterPrefab("Prefabs/Map/Charas/Enemy", () => Chara("Enemy", "Enemy", typeof(CharacterController)));
		// Enemies get a CharacterController on layer Enemy; event characters get a BoxCollider and
		// an EventSys.Object on layer Event, so their MapChara.charaC stays null (see Chara).
		Host.RegisterPrefab("Prefabs/Map/Charas/EventChara", () => Chara("EventChara", "Event", typeof(BoxCollider), typeof(EventSys.Object)));
		Host.RegisterPrefab("Prefabs/Battle/EnemyStatus", EnemyStatus);
		Host.RegisterPrefab("Prefabs/Battle/Point", Point);
		Host.RegisterPrefab("Prefabs/Battle/Ef/Magic/EfMagicArea", EfMagicArea);
		Host.RegisterPrefab("Prefabs/Etc/Lvup", () => Go("Lvup", null, typeof(Game.EfLvup)));
		Host.RegisterPrefab("Prefabs/Event/Ef_fade", EfFade);
		Host.RegisterPrefab("Prefabs/Particles/Ef_event", () => { GameObject ob = Go("Ef_event", null, typeof(MyParticleAutoDestroy)); ob.GetComponent<MyParticleAutoDestroy>().time = 1; return ob; });	// an event's particle: gone after a second
		Host.RegisterPrefab("Prefabs/Event/Ef_fade_circle", EfFadeCircle);
		Host.RegisterPrefab("Prefabs/Event/Shop", Shop);
		Host.RegisterPrefab("Prefabs/Event/Buy", Buy);
		Host.RegisterPrefab("Prefabs/Info", Info);
		Host.RegisterPrefab("Prefabs/Menu/Menu", Menu);
		Host.RegisterPrefab("Prefabs/Menu/SaveAndLoad", SaveAndLoad);
		Host.RegisterPrefab("Prefabs/My/MyWindow", MyWindow);
		// The loading picture is a blank 100 by 20 texture made inside the lambda, so each Fade
		// gets its own.
		Host.RegisterPrefab("Prefabs/Fade", () => { GameObject ob = Go("Fade", null, typeof(MyFade)); ob.GetComponent<MyFade>().nowloading = new Texture2D(100, 20); return ob; });
	}

	// ---- Title ----
	static void Title()
	{
		// Named GameData because Play's equip, dialog and show and SaveMenu.init find it by that
		// exact name with GameObject.Find; renaming it breaks all of them.
		Go("GameData", null, typeof(GameData));
		Canvas canvas = Canvas("Canvas", true);
		// Title.Ctr sits on the canvas and is given that canvas; the three buttons below call it
		// by method name.
		Title.Ctr ctr = canvas.gameObject.AddComponent<Title.Ctr>();
		ctr.canvas = canvas;
		// The title buttons stack 40 pixels apart below the screen's middle (y -60, -100, -140);
		// each is wired to the Ctr method named like the button, which is also the name typed
		// after click.
		Button("button_new", canvas.transform, 0, -60, 200, 30, ctr, "button_new");
		Button("button_load", canvas.transform, 0, -100, 200, 30, ctr, "button_load");
		Button("button_collection", canvas.transform, 0, -140, 200, 30, ctr, "button_collection");
		// Unity's UI takes pointer input only when an EventSystem is in the scene.
		Go("EventSystem", null, typeof(EventSystem));
		Canvas("BannerCanvas", true);
	}

	// ---- Game ----
	static void Game()
	{
		// Made first: the camera's Start must run before the map's (the map snaps it to the player).
		GameObject rig = Go("CameraCtr", null);
		// A child of the rig, so moving the rig carries the camera; its own rotation is only the
		// downward tilt.
		GameObject cam = Go("Main Camera", rig.transform, typeof(Camera));
		// Camera.main returns the first enabled camera tagged MainCamera; Play.Show, Tap and TapAt
		// read it, so without this tag they get null.
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(new Vector3(58, 0, 0));	// looks down at the player

		// Map, and Event under it, stay at the world origin, so the player's local and world
		// positions match.
		GameObject mapOb = Go("Map", null);
		GameObject ev = Go("Event", mapOb.transform);
		// Built by Chara like the other characters, then moved under Event, which is also the
		// map's ob_parent_event.
		GameObject player = Chara("Player", "Player", typeof(CharacterController), typeof(MoveByPlayer));
		player.transform.SetParent(ev.transform);
		// Set after SetParent, so 0.5 is measured from Event; with the controller's default centre
		// and a height of 1 (below), the capsule spans y 0 to 1.
		player.transform.localPosition = new Vector3(0, 0.5f, 0);
		player.tag = "Player";
		MapChara pc = player.GetComponent<MapChara>();
		// Play.Player, Label and Show pick the player out by this type, not by its name or tag.
		pc.type = MapChara.Type.PLAYER;
		CharacterController cc = player.GetComponent<CharacterController>();
		cc.radius = 0.3f; cc.height = 1;

		// The rig's controller follows the player's transform; MoveByPlayer receives this same
		// instance below.
		CameraCtr camCtr = rig.AddComponent<CameraCtr>();
		camCtr.target_chara = player.transform;
		camCtr.camera = cam.GetComponent<Camera>();
		camCtr.camera_height_normal = false; camCtr.camera_height_high = true;	// the higher of its two views, wide enough
		camCtr.camera.fieldOfView = 90;	// to see the characters around the player

		// The map gets the parents for ground tiles, overlay tiles and events, plus the player's
		// MapChara; ev is the same Event object the player sits under.
		Map.Map map = mapOb.AddComponent<Map.Map>();
		map.ob_parent_jimen = Go("Jimen", mapOb.transform);
		map.ob_parent_jimenUe = Go("JimenUe", mapOb.transform);
		map.ob_parent_event = ev;
		map.playerM = pc;

		Canvas canvas = Canvas("Canvas", true);
		Transform c = canvas.transform;
		// The canvas is 480 high with its root at the middle, so y 225 is 15 pixels short of the
		// top edge at 240.
		map.text_mapName = Text("text_mapName", c, 0, 225, 200, 20);
		// Zero-sized holders add no area, so taps in the middle still reach the map; EfLayer is
		// handed to ScriptCtrData below.
		Ui("Mask", c, 0, 0, 0, 0);
		Transform efLayer = Ui("EfLayer", c, 0, 0, 0, 0).transform;

		// Top left: x -110, y 185 from the middle of a 320 by 480 screen.
		GameObject ps = Ui("PlayerStatus", c, -110, 185, 90, 60);
		ps.AddComponent<Image>();
		PlayerStatusBar(ps, pc);

		// The battle holder is zero-sized; its two gauges and the magic button sit at y -215, 25
		// pixels above the bottom edge, at x -110, 0 and 110.
		GameObject bt = Ui("Battle", c, 0, 0, 0, 0);
		Battle.Battle battle = bt.AddComponent<Battle.Battle>();
		battle.player = pc;
		// The attack gauge gets no target, so its button is left unwired; MoveByPlayer gets this
		// same gauge below. The guard gauge's button calls Battle.button_guard.
		battle.gauge_attack = Gauge("gauge_attack", bt.transform, -110, CommandGauge.Mode.ATTACK, null, null);
		battle.gauge_guard = Gauge("gauge_guard", bt.transform, 0, CommandGauge.Mode.GUARD, battle, "button_guard");
		battle.button_magic_bt = Button("button_magic", bt.transform, 110, -215, 80, 40, battle, "button_magic");
		battle.text_magic_name = Text("text_magic_name", battle.button_magic_bt.transform, 0, 8, 80, 16);
		battle.text_magic_mp = Text("text_magic_mp", battle.button_magic_bt.transform, 0, -8, 80, 16);

		// Filled only after Battle exists, because MoveByPlayer takes both the attack gauge and
		// the Battle itself.
		MoveByPlayer move = player.GetComponent<MoveByPlayer>();
		move.attack_range = 1.5f;
		move.cameractr = camCtr;
		move.gauge = battle.gauge_attack;
		move.battle = battle;

		Go("EventSystem", null, typeof(EventSystem));
		GameObject gameCtrOb = Go("GameCtr", null);
		Game.GameCtr gameCtr = gameCtrOb.AddComponent<Game.GameCtr>();
		gameCtr.canvas = canvas;
		// The game-over panel is built with its button and then hidden; Play's active-only lookups
		// cannot find button_over until something activates the panel.
		gameCtr.ob_over = Ui("Over", c, 0, 0, 0, 0);
		Button("button_over", gameCtr.ob_over.transform, 0, -40, 200, 30, gameCtr, "button_over");
		gameCtr.ob_over.SetActive(false);
		// Kept so that ScriptCtrData receives this same menu button.
		Button menuButton = Button("button_menu", c, 120, 215, 70, 40, gameCtr, "button_menu");

		// ScriptCtr and its data share one object; the data gathers the map, player, camera,
		// canvas, effect layer, menu button, text window and choice set built in this scene.
		GameObject scriptOb = Go("ScriptCtr", null);
		ScriptCtr script = scriptOb.AddComponent<ScriptCtr>();
		ScriptCtrData data = scriptOb.AddComponent<ScriptCtrData>();
		script.scriptCtrData = data;
		gameCtr.scriptCtr = script;
		data.map = map;
		data.player = pc;
		data.cameraCtr = camCtr;
		data.canvas = canvas;
		data.efLayer = efLayer;
		data.button_menu = menuButton;
		data.textSys = TextSys(c);
		data.selectSet = SelectSet(c);
		// The gold display sits at the right below the menu button and is built hidden, like the
		// illustration below it.
		GameObject gold = Ui("MyGold", c, 110, 150, 90, 20);
		data.myGold = gold.AddComponent<MyGold>();
		data.myGold.text_gold = Text("text_gold", gold.transform, 0, 0, 90, 20);
		gold.SetActive(false);
		GameObject illust = Ui("img_illust", c, 0, 0, 200, 200);
		data.img_illust = illust.AddComponent<Image>();
		illust.SetActive(false);

		// The bar's text is a child of the bar's RectTransform, and rect_text is that text's own
		// RectTransform.
		GameObject bar = Ui("SmallTextBar", c, 0, 0, 0, 0);
		Game.SmallTextBar stb = bar.AddComponent<Game.SmallTextBar>();
		stb.rect_bar = (RectTransform)Ui("bar", bar.transform, 0, 0, 0, 0).transform;
		stb.text = Text("text", stb.rect_bar, 0, 0, 300, 20);
		stb.rect_text = stb.text.rectTransform;

		Canvas top = Canvas("CanvasTop", true);
		Ui("LayerInfo", top.transform, 0, 0, 0, 0);
		Canvas("BannerCanvas", true);
	}

	/// <summary>
	/// Both effects start disabled, so nothing shakes or blinks until they are enabled; the four
	/// texts run down at y 22, 8, -8 and -22 inside the 60-pixel-high panel.
	/// </summary>
	static void PlayerStatusBar(GameObject ob, MapChara player)
	{
		Battle.PlayerStatusBar psb = ob.AddComponent<Battle.PlayerStatusBar>();
		psb.player = player;
		psb.ef_shake = ob.AddComponent<GOEffectShake>();
		psb.ef_shake.enabled = false;
		psb.ef_blink = Blink(ob);
		psb.ef_blink.enabled = false;
		psb.text_lv = Text("text_lv", ob.transform, 0, 22, 90, 14);
		psb.text_lvnext = Text("text_lvnext", ob.transform, 0, 8, 90, 14);
		psb.text_hp = Text("text_hp", ob.transform, 0, -8, 90, 14);
		psb.text_mp = Text("text_mp", ob.transform, 0, -22, 90, 14);
	}

	// A gauge at the bottom: its bar image blinks when full; the button starts it.
	static CommandGauge Gauge(string name, Transform parent, float x, CommandGauge.Mode mode, Component target, string method)
	{
		// Every gauge is a 100 by 40 button at y -215; target and method are passed straight on,
		// so a null target leaves it unwired.
		Button b = Button(name, parent, x, -215, 100, 40, target, method);
		CommandGauge g = b.gameObject.AddComponent<CommandGauge>();
		g.button = b;
		g.mode = mode;
		// The bar image is a child 10 pixels above the button's middle and carries the blink
		// component.
		GameObject img = Ui("img_gauge", b.transform, 0, 10, 100, 10);
		g.img_gauge = img.AddComponent<Image>();
		g.ef_blink = Blink(img);
		g.text_success = Text("text_success", b.transform, 0, 30, 100, 16);
		g.text_success.gameObject.SetActive(false);
		// Attack gauges get text_up and guard gauges get text_combo; the other field stays null.
		if (mode == CommandGauge.Mode.ATTACK) g.text_up = Text("text_up", b.transform, 0, -8, 100, 16);
		else g.text_combo = Text("text_combo", b.transform, 0, -8, 100, 16);
		return g;
	}

	static UIImageEffectBlinkColor Blink(GameObject imageOb)
	{
		// Used by the player bar, the enemy bar and the gauges; only the gauges leave their blink
		// enabled.
		UIImageEffectBlinkColor blink = imageOb.AddComponent<UIImageEffectBlinkColor>();
		blink.rgba = new[] { 255, 0, 0, 255 };
		return blink;
	}

	// The event text window at the bottom; tapping it (button_tap) moves the text on.
	static TextSys TextSys(Transform c)
	{
		// The holder sits 150 pixels below the middle with no size of its own; the window is the
		// 300 by 70 tap button inside it.
		GameObject main = Ui("TextSys", c, 0, -150, 0, 0);
		TextSys ts = main.AddComponent<TextSys>();
		ts.ob_main = main;
		ts.rect_main = (RectTransform)main.transform;
		Button tap = Button("button_tap", main.transform, 0, 0, 300, 70, ts, "button_tap");
		ts.ob_window = tap.gameObject;
		ts.text = Text("text", tap.transform, 0, 0, 280, 50);
		// The text, the continue mark, the face block and the whole window all start hidden.
		ts.text.gameObject.SetActive(false);
		// x 140, y -30 is near the lower right corner of the 300 by 70 window, whose half sizes
		// are 150 and 35.
		ts.ob_okuri = Ui("okuri", tap.transform, 140, -30, 10, 10);
		ts.ob_okuri.AddComponent<Image>();
		ts.ob_okuri.SetActive(false);
		ts.ob_face = Ui("face", tap.transform, -120, 50, 0, 0);
		ts.img_face = Ui("img_face", ts.ob_face.transform, 0, 0, 40, 40).AddComponent<Image>();
		ts.text_name = Text("text_name", ts.ob_face.transform, 50, 0, 60, 16);
		ts.ob_face.SetActive(false);
		// The close button sits near the upper right corner, shows "<" and calls button_simau.
		Button simau = Button("button_simau", tap.transform, 140, 30, 20, 20, ts, "button_simau");
		ts.text_closeButton = Text("text_closeButton", simau.transform, 0, 0, 20, 20, "<");
		tap.gameObject.SetActive(false);
		return ts;
	}

	static SelectSet SelectSet(Transform c)
	{
		GameObject ob = Ui("SelectSet", c, 0, 40, 0, 0);
		SelectSet s = ob.AddComponent<SelectSet>();
		s.buttons = new Button[3];
		s.texts = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// y = 40 - 40i gives 40, 0 and -40, so with the holder at y 40 the choices sit at 80,
			// 40 and 0 on the canvas; each passes its index i to SelectSet.button.
			s.buttons[i] = Button("button_select" + i, ob.transform, 0, 40 - 40 * i, 200, 30, s, "button", i);
			s.texts[i] = Text("text_select" + i, s.buttons[i].transform, 0, 0, 200, 30);
		}
		ob.SetActive(false);
		return s;
	}

	// ---- prefabs ----
	// A ground tile: its material is set by the map; taps on the ground (layer Ground, tag Jimen) move the player.
	static GameObject JimenBase()
	{
		// A 1 by 1 box 0.1 high, so each tile takes hits across its whole square.
		GameObject ob = Go("JimenBase", null, typeof(Renderer), typeof(Map.Tip), typeof(BoxCollider));
		ob.GetComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
		ob.layer = LayerMask.NameToLayer("Ground");
		ob.tag = "Jimen";
		return ob;
	}

	// The place-name sign over a tile: MapName writes the name into its world-space text.
	static GameObject Sign()
	{
		GameObject ob = Go("sign", null, typeof(Map.Tip));
		Map.MapName mn = ob.AddComponent<Map.MapName>();
		GameObject canvas = Go("Canvas", ob.transform, typeof(Canvas));
		// The sign's canvas floats 1 unit above the tile, and its text is 1 by 0.3 world units.
		canvas.transform.localPosition = new Vector3(0, 1, 0);
		mn.text_name = Text("text_name", canvas.transform, 0, 0, 1, 0.3f);
		return ob;
	}

	// A map character: MapChara with its sprite (and the sprite's child the code scales), on a layer, tagged Chara.
	static GameObject Chara(string name, string layer, params Type[] more)
	{
		// MapChara comes first, then the extra components in the order given, then layer and tag.
		GameObject ob = Go(name, null, typeof(MapChara));
		foreach (Type t in more) ob.AddComponent(t);
		ob.layer = LayerMask.NameToLayer(layer);
		ob.tag = "Chara";
		MapChara mc = ob.GetComponent<MapChara>();
		// The sprite is a child of the character, and spriteSet1_5 is a child of that sprite.
		mc.spriteRenderer = Go("sprite", ob.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		Go("spriteSet1_5", mc.spriteRenderer.transform, typeof(SpriteRenderer));
		// Null for event characters, which have a BoxCollider but no CharacterController.
		mc.charaC = ob.GetComponent<CharacterController>();
		return ob;
	}

	static GameObject EnemyStatus()
	{
		// Built with no parent and no size; the five texts run down at y 22, 8, -8, -22 and -36,
		// and the face sits to the left at x -60.
		GameObject ob = Ui("EnemyStatus", null, 0, 0, 0, 0);
		Battle.EnemyStatusBar bar = ob.AddComponent<Battle.EnemyStatusBar>();
		bar.text_name = Text("text_name", ob.transform, 0, 22, 90, 14);
		bar.text_lv = Text("text_lv", ob.transform, 0, 8, 90, 14);
		bar.text_lvnext = Text("text_lvnext", ob.transform, 0, -8, 90, 14);
		bar.text_hp = Text("text_hp", ob.transform, 0, -22, 90, 14);
		bar.text_mp = Text("text_mp", ob.transform, 0, -36, 90, 14);
		// Shake and blink start disabled, as on the player's bar.
		bar.ef_shake = ob.AddComponent<GOEffectShake>();
		bar.ef_shake.enabled = false;
		GameObject face = Ui("img_face", ob.transform, -60, 0, 30, 30);
		bar.img_face = face.AddComponent<Image>();
		bar.ef_blink = Blink(face);
		bar.ef_blink.enabled = false;
		return ob;
	}

	// The damage number that rises over a character.
	static GameObject Point()
	{
		GameObject ob = Go("Point", null, typeof(global::Point));
		GameObject canvas = Go("Canvas", ob.transform, typeof(Canvas));
		// The number is a world-space text 1 by 0.3 units on a child canvas of the Point object.
		ob.GetComponent<global::Point>().text = Text("text", canvas.transform, 0, 0, 1, 0.3f);
		return ob;
	}

	// The spell's area: rings copied from a hidden one.
	static GameObject EfMagicArea()
	{
		GameObject ob = Go("EfMagicArea", null);
		Battle.Ef.Magic.AreaCircle area = ob.AddComponent<Battle.Ef.Magic.AreaCircle>();
		GameObject one = Go("one", ob.transform, typeof(SpriteRenderer));
		// The template ring gets its SpriteRenderer linked and is then hidden, so copies can start
		// from it without it showing.
		area.base_one = one.AddComponent<Battle.Ef.Magic.AreaCircleOne>();
		area.base_one.spriteR = one.GetComponent<SpriteRenderer>();
		one.SetActive(false);
		return ob;
	}

	static GameObject EfFade()
	{
		// The same size as the screen, 320 by 480, and its Image becomes EfFade's img.
		GameObject ob = Ui("Ef_fade", null, 0, 0, 320, 480);
		ob.AddComponent<EfFade>().img = ob.AddComponent<Image>();
		return ob;
	}

	// The circle's mask shrinks and grows (no picture here, so it covers nothing).
	static GameObject EfFadeCircle()
	{
		GameObject ob = Ui("Ef_fade_circle", null, 0, 0, 0, 0);
		// Both the circle and its mask are zero-sized.
		ob.AddComponent<EfFadeCircle>().rect = (RectTransform)Ui("mask", ob.transform, 0, 0, 0, 0).transform;
		return ob;
	}

	static GameObject Shop()
	{
		// The buy, sell and cancel buttons sit at y 40, 0 and -40 inside the menu holder, and all
		// of them call the Shop.
		GameObject ob = Ui("Shop", null, 0, 0, 0, 0);
		EventSys.Shop.Shop shop = ob.AddComponent<EventSys.Shop.Shop>();
		shop.ob_menu = Ui("menu", ob.transform, 0, 0, 0, 0);
		Button("button_menu_buy", shop.ob_menu.transform, 0, 40, 200, 30, shop, "button_menu_buy");
		Button("button_menu_sell", shop.ob_menu.transform, 0, 0, 200, 30, shop, "button_menu_sell");
		Button("button_menu_cancel", shop.ob_menu.transform, 0, -40, 200, 30, shop, "button_menu_cancel");
		return ob;
	}

	// The goods list: slots copied from the hidden ShopItemBase, and the amount picker.
	static GameObject Buy()
	{
		GameObject ob = Ui("Buy", null, 0, 0, 300, 440);
		ob.AddComponent<Image>();
		EventSys.Shop.ItemListCtr list = ob.AddComponent<EventSys.Shop.ItemListCtr>();
		GameObject items = Ui("Items", ob.transform, 0, 0, 0, 0);
		// The slot template is an unwired button with its normal, locked and selected parts under
		// it; it is hidden and handed to the list as ob_itemBase.
		Button slot = Button("ShopItemBase", items.transform, -100, 150, 90, 60, null, null);
		EventSys.Shop.Item item = slot.gameObject.AddComponent<EventSys.Shop.Item>();
		item.button = slot;
		item.ob_normal = Ui("normal", slot.transform, 0, 0, 0, 0);
		item.text_normal_name = Text("text_normal_name", item.ob_normal.transform, 0, 10, 90, 20);
		item.img_normal_icon = Ui("img_normal_icon", item.ob_normal.transform, -35, 10, 20, 20).AddComponent<Image>();
		item.text_normal_price = Text("text_normal_price", item.ob_normal.transform, 0, -10, 90, 20);
		item.ob_lock = Ui("lock", slot.transform, 0, 0, 0, 0);
		item.text_lock_name = Text("text_lock_name", item.ob_lock.transform, 0, 10, 90, 20);
		item.img_lock_icon = Ui("img_lock_icon", item.ob_lock.transform, -35, 10, 20, 20).AddComponent<Image>();
		item.sprites_icon = new Sprite[8];	// one per Game.Item.Type (no art here)
		item.ob_select = Ui("select", slot.transform, 0, 0, 0, 0);
		item.ob_select.SetActive(false);
		slot.gameObject.SetActive(false);
		list.ob_itemBase = slot.gameObject;
		list.text_des = Text("text_des", ob.transform, 0, -150, 280, 40);
		list.text_page = Text("text_page", ob.transform, 0, -190, 60, 20);
		// Page back and page forward sit at x -100 and 100 on y -190, with the page text between
		// them.
		Button("button_back", ob.transform, -100, -190, 60, 30, list, "button_back");
		Button("button_next", ob.transform, 100, -190, 60, 30, list, "button_next");
		Button("button_cancel", ob.transform, 0, -215, 100, 20, list, "button_cancel");
		GameObject num = Ui("NumSelect", ob.transform, 0, 0, 200, 160);
		num.AddComponent<Image>();
		list.numSelect = num.AddComponent<EventSys.Shop.NumSelect>();
		list.numSelect.text_num = Text("text_num", num.transform, 0, 40, 100, 30);
		list.numSelect.text_cap = Text("text_cap", num.transform, 0, 70, 100, 30);
		// x = n * 6 puts the +1, -1, +10 and -10 buttons at x 6, -6, 60 and -60; their names come
		// out as button_addNum1, button_addNum-1, button_addNum10 and button_addNum-10, and each
		// passes n to button_addNum.
		foreach (int n in new[] { 1, -1, 10, -10 })
			Button("button_addNum" + n, num.transform, n * 6, 0, 40, 30, list.numSelect, "button_addNum", n);
		Button("button_ok", num.transform, -50, -50, 80, 30, list.numSelect, "button_ok");
		// Named button_numCancel although it calls NumSelect.button_cancel, so Play.Click can tell
		// it from the list's button_cancel.
		Button("button_numCancel", num.transform, 50, -50, 80, 30, list.numSelect, "button_cancel");
		// The amount picker starts hidden.
		num.SetActive(false);
		return ob;
	}

	// The note shown after saving or buying; its button shrinks it away.
	static GameObject Info()
	{
		GameObject ob = Ui("Info", null, 0, 0, 240, 80);
		InfoWindow info = ob.AddComponent<InfoWindow>();
		info.text_text = Text("text_text", ob.transform, 0, 10, 220, 40);
		// The shrinking effect starts disabled; the button calls InfoWindow.button.
		info.ef_out = ob.AddComponent<GOEffectSmallLost>();
		info.ef_out.enabled = false;
		Button("button_info", ob.transform, 0, -25, 100, 25, info, "button");
		return ob;
	}

	// The status menu: the player's figures and equipment, closing, the way to the title and to saving.
	static GameObject Menu()
	{
		GameObject ob = Ui("Menu", null, 0, 0, 300, 440);
		ob.AddComponent<Image>();
		// The status and title menus share one object: button_end and button_save call the status
		// menu, and button_title calls the title menu.
		Menu.StatusMenu status = ob.AddComponent<Menu.StatusMenu>();
		Menu.TitleMenu title = ob.AddComponent<Menu.TitleMenu>();
		status.text_strength = Text("text_strength", ob.transform, -70, 100, 140, 140);
		status.text_equip = new Text[4];
		// The four equipment lines run down the right side at y 160, 135, 110 and 85.
		for (int i = 0; i < 4; i++) status.text_equip[i] = Text("text_equip" + i, ob.transform, 80, 160 - 25 * i, 130, 20);
		status.text_playTime = Text("text_playTime", ob.transform, 80, 40, 130, 20);
		status.text_gold = Text("text_gold", ob.transform, 80, 15, 130, 20);
		Button("button_end", ob.transform, 0, -100, 200, 30, status, "button_end");
		Button("button_save", ob.transform, 0, -140, 200, 30, status, "button_save");
		Button("button_title", ob.transform, 0, -180, 200, 30, title, "button_title");
		return ob;
	}

	static GameObject SaveAndLoad()
	{
		GameObject ob = Ui("SaveAndLoad", null, 0, 0, 300, 440);
		ob.AddComponent<Image>();
		Menu.SaveMenu menu = ob.AddComponent<Menu.SaveMenu>();
		menu.text_slot = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// The slots sit at y 120, 50 and -20; each passes its index i, which
			// SaveMenu.button_slot uses to pick one of the three entries in
			// CommonSaveData.sdShort.
			Button b = Button("button_slot" + i, ob.transform, 0, 120 - 70 * i, 260, 60, menu, "button_slot", i);
			menu.text_slot[i] = Text("text_slot" + i, b.transform, 0, 0, 260, 60);
		}
		Button("button_cancel", ob.transform, 0, -180, 200, 30, menu, "button_cancel");
		return ob;
	}

	static GameObject MyWindow()
	{
		GameObject ob = Ui("MyWindow", null, 0, 0, 260, 140);
		MyWindowCtr win = ob.AddComponent<MyWindowCtr>();
		win.text_title = Text("text_title", ob.transform, 0, 45, 240, 20);
		win.text_coment = Text("text_coment", ob.transform, 0, 5, 240, 50);
		Button("button_ok", ob.transform, 0, -45, 100, 30, win, "button_ok");
		return ob;
	}

	// ---- building blocks ----
	public static GameObject Go(string name, Transform parent, params Type[] components)
	{
		// Components are added as the object is made, and no position is set, so it starts at the
		// world origin.
		GameObject ob = new GameObject(name, components);
		// SetParent keeps the world position, so a child made here stays at the origin unless the
		// caller sets its local position afterwards, as the callers here do.
		if (parent != null) ob.transform.SetParent(parent);
		return ob;
	}

	// A UI object at (x, y) from its parent, w x h pixels.
	public static GameObject Ui(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject ob = new GameObject(name, typeof(RectTransform));
		if (parent != null) ob.transform.SetParent(parent);
		RectTransform r = (RectTransform)ob.transform;
		// Set after parenting, so x and y are measured from the parent; with no parent they are
		// measured from the world origin.
		r.localPosition = new Vector3(x, y, 0);
		r.sizeDelta = new Vector2(w, h);
		return ob;
	}

	public static Text Text(string name, Transform parent, float x, float y, float w, float h, string text = "")
	{
		Text t = Ui(name, parent, x, y, w, h).AddComponent<Text>();
		// The text defaults to empty, which Play.Show skips.
		t.text = text;
		return t;
	}

	// A button with its image, wired like the editor (no target: left unwired).
	public static Button Button(string name, Transform parent, float x, float y, float w, float h, Component target, string method, object arg = null)
	{
		GameObject ob = Ui(name, parent, x, y, w, h);
		// The Image is the button's graphic; arg reaches the methods that take an index or an
		// amount.
		ob.AddComponent<Image>();
		Button b = ob.AddComponent<Button>();
		if (target != null) b.onClick.AddPersistentListener(target, method, arg);
		return b;
	}

	// A screen canvas rooted at the screen's middle; with rays, its buttons take clicks.
	public static Canvas Canvas(string name, bool rays)
	{
		// With a 320 by 480 screen the root lands at 160, 240 and the size matches the screen; the
		// division is integer, so an odd width drops half a pixel.
		GameObject ob = Ui(name, null, Screen.width / 2, Screen.height / 2, Screen.width, Screen.height);
		Canvas canvas = ob.AddComponent<Canvas>();
		// Every call in this file passes true.
		if (rays) ob.AddComponent<GraphicRaycaster>();
		ob.AddComponent<UICanvasSetCamera>().canvas = canvas;	// its raycaster joins the list the OK dialog narrows
		return canvas;
	}
}
