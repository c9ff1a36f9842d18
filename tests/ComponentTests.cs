// The components a scene or prefab attaches, each on GameObjects built here as its prefab would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : IDisposable
{
	/// <summary>
	/// Runs once before any test of the class, so the registrations it makes hold for all of them.
	/// </summary>
	static ComponentTests()
	{
		World.Register();   // the example's prefabs and the types of missing resources
		Host.PlaceholderType("img/num", typeof(Texture2D));
	}
	/// <summary>
	/// xUnit builds a new instance for each test and disposes it afterwards, so every test starts
	/// on a reset host and fails in Dispose if it logged any error; the tests themselves do not
	/// check Host.errors.
	/// </summary>
	public ComponentTests() { Host.Reset(); }
	public void Dispose() { Assert.Empty(Host.errors); Host.Reset(); }

	/// <summary>
	/// With ui set, the GameObject gets a RectTransform before the component, since UI components
	/// are laid out by one.
	/// </summary>
	internal static T Make<T>(string name = "o", bool ui = false) where T : Component
	{
		return ui ? new GameObject(name, typeof(RectTransform)).AddComponent<T>() : new GameObject(name).AddComponent<T>();
	}
	internal static void Run(int frames) { for (int i = 0; i < frames; i++) Host.Frame(); }
	static float Sx(Component c) { return c.transform.localScale.x; }
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	[Fact]
	public void ScaleEffectsGrowShrinkAndEnd()
	{
		Image img = Make<Image>("big", true);
		GOEffectBigLost big = img.gameObject.AddComponent<GOEffectBigLost>();
		big.image = img;
		GOEffectBigSmall pulse = Make<GOEffectBigSmall>();
		GOEffectFadeInBigToNormal fromBig = Make<GOEffectFadeInBigToNormal>();
		GOEffectFadeInSmallToNormal fromSmall = Make<GOEffectFadeInSmallToNormal>();
		// Starting at 0.5, fromSmall grows 1/60 a frame and is at 1 by frame 32.
		fromSmall.transform.localScale = Vector3.one * 0.5f;
		GOEffectFadeInSmallToNormal fromSmall2 = Make<GOEffectFadeInSmallToNormal>();
		// With normal1 off, the effect grows toward the object's own scale, 2, instead of 1, and
		// holds it at the end.
		fromSmall2.normal1 = false;
		fromSmall2.transform.localScale = Vector3.one * 2;
		GOEffectFadeInThinToNormal thinIn = Make<GOEffectFadeInThinToNormal>();
		GOEffectFadeOutNormalToThin thinOut = Make<GOEffectFadeOutNormalToThin>();
		// Both thin effects work on a height of 2: thinIn rises by 2/30 a frame to its full 2, and
		// thinOut falls by 2/30 a frame and stops at 0.1.
		thinIn.transform.localScale = thinOut.transform.localScale = new Vector3(1, 2, 1);
		GOEffectSmallLost small = Make<GOEffectSmallLost>();
		// The transforms are kept because each fade-in and thin effect removes itself when done,
		// which leaves only the transform to check.
		Transform tFromBig = fromBig.transform, tFromSmall = fromSmall.transform, tFromSmall2 = fromSmall2.transform, tIn = thinIn.transform, tOut = thinOut.transform;

		Run(1);
		Assert.Equal(1.03f, Sx(big), 3);
		Assert.Equal(0.9f, img.color.a, 3);
		Assert.Equal(1.005f, Sx(pulse), 3);
		Assert.Equal(2 - 1 / 60f, Sx(fromBig), 3);
		Assert.Equal(0.5f + 1 / 60f, Sx(fromSmall), 3);
		Assert.Equal(2 / 1000f + 2 / 60f, Sx(fromSmall2), 3);
		Assert.Equal(2 / 30f, tIn.localScale.y, 3);
		Assert.Equal(2 - 2 / 30f, tOut.localScale.y, 3);
		Assert.Equal(1 - 1 / 60f, Sx(small), 3);
		// The pulse grows 0.005 a frame to 1.05 after ten frames, then turns and shrinks back to 1
		// by frame 20.
		Run(9);
		Assert.Equal(1.05f, Sx(pulse), 3);
		Run(10);
		Assert.Equal(1f, Sx(pulse), 3);   // turned at the top
		Assert.True(big == null);
		Run(12);
		Assert.Equal(1f, tFromSmall.localScale.x);
		Assert.Null(tFromSmall.GetComponent<GOEffectFadeInSmallToNormal>());
		Near(new Vector3(1, 2, 1), tIn.localScale);
		Assert.Null(tIn.GetComponent<GOEffectFadeInThinToNormal>());
		Assert.Equal(0.1f, tOut.localScale.y);
		Near(new Vector3(1, 0.1f, 1), tOut.localScale);   // only the height thin
		Assert.Null(tOut.GetComponent<GOEffectFadeOutNormalToThin>());
		// fromBig is slower: from 2 it loses 1/60 a frame, so after 32 frames it is at about 1.47,
		// and it needs 60 to reach 1.
		Assert.True(Sx(tFromBig) > 1.4f && tFromBig.GetComponent<GOEffectFadeInBigToNormal>() != null);
		Run(30);
		Assert.True(small == null);   // under minsize 0.2 after 48 frames
		Near(Vector3.one, tFromBig.localScale);
		Assert.Null(tFromBig.GetComponent<GOEffectFadeInBigToNormal>());
		Near(Vector3.one * 2, tFromSmall2.localScale);
	}

	[Fact]
	public void MovementEffectsMoveAndStop()
	{
		GOEffectInScroll inScroll = Make<GOEffectInScroll>();
		GOEffectScrollOut outScroll = Make<GOEffectScrollOut>();
		outScroll.init(6f, false, 100);
		GOEffectShake shake = Make<GOEffectShake>();
		GOEffectUpDown upDown = Make<GOEffectUpDown>();
		GOEffectVibration vib = Make<GOEffectVibration>();
		vib.changeDirection(false, true);
		GOEffectJump jump = Make<GOEffectJump>();
		Transform tIn = inScroll.transform;

		Run(1);
		// inScroll starts at x 0.5 and moves 5/60 a frame, so it reaches 0 after six frames and
		// then removes itself.
		Assert.Equal(0.5f - 5 / 60f, tIn.position.x, 4);
		Assert.Equal(-0.1f, outScroll.transform.position.x, 4);
		// shake rises 5/60 a frame to 0.5 at frame six, then turns back down.
		Assert.Equal(5 / 60f, shake.transform.localPosition.y, 4);
		Assert.Equal(0f, vib.transform.position.x);
		Assert.Equal(0.01f, vib.transform.position.y, 4);   // to its range
		Assert.False(jump.enabled);
		jump.start();
		Run(1);
		Assert.True(upDown.transform.localPosition.y > 0);
		Assert.Equal(1f, jump.transform.position.y);   // up to jumpHeight
		Run(4);
		Assert.Equal(0.5f, shake.transform.localPosition.y, 4);
		Near(Vector3.zero, tIn.position);
		Assert.Null(tIn.GetComponent<GOEffectInScroll>());
		Run(2);
		Assert.True(shake.transform.localPosition.y < 0.5f);   // turned back
		// stop() brings the shake back to 0 within two frames, rePlay() starts it again, and
		// setTime(0.1f) ends it by itself after a tenth of a second.
		shake.stop();
		Run(2);
		Assert.Equal(0f, shake.transform.localPosition.y);
		shake.rePlay();
		Run(1);
		Assert.NotEqual(0f, shake.transform.localPosition.y);   // shaking again
		shake.setTime(0.1f);
		Run(7);
		Assert.True(outScroll == null);
		Assert.Equal(0f, shake.transform.localPosition.y);   // stopped by its time
		Run(4);
		Assert.Equal(0f, upDown.transform.localPosition.y);   // back at the loop's end
		Run(17);
		Assert.False(vib.enabled);
		Near(Vector3.zero, vib.transform.position);
		Run(100);
		Assert.False(jump.enabled);   // four bounces, then rests on its base
		Assert.Equal(0f, jump.transform.position.y);
	}

	[Fact]
	public void RotationTextureBillboardAndPoint()
	{
		// The camera at (10, 5, 0) is above and to the side; the billboard at the origin turns its
		// forward to (1, 0, 0), facing it across the ground with no tilt toward its height.
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(10, 5, 0);
		Billboard board = Make<Billboard>();
		// rot turns 0.5 degrees a frame, reaching 5 after ten frames; after stop() it is back at
		// 0, and restart() turns it again.
		GOEffectRotate rot = Make<GOEffectRotate>();
		GOEffectRotateRe swing = Make<GOEffectRotateRe>();
		swing.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		// At 300 a second the swing turns 5 degrees a frame: 95, 100, then back through 95 to 90,
		// so it runs 10 degrees either side of its start.
		swing.speed = 300;
		GOEffectRotateRe swing0 = Make<GOEffectRotateRe>();   // from 0: on to 10, then -10
		swing0.speed = 300;
		Renderer rend = Make<Renderer>();
		// The three textures are shown in turn, and the first is back by frame 32.
		GOEffectTexAnime anime = rend.gameObject.AddComponent<GOEffectTexAnime>();
		anime.tex = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Renderer rend1 = Make<Renderer>();
		rend1.gameObject.AddComponent<GOEffectTexAnime>().tex = new Texture[] { anime.tex[2] };
		Text text = Make<Text>("Point", true);
		Point point = text.gameObject.AddComponent<Point>();
		point.text = text;
		// A big damage number shows 12 in red at 1.2 times its base scale and rises 2/60 a frame.
		point.init(12, Point.Type.DAMAGE_BIG);
		Assert.Equal("12", text.text);
		Assert.Equal(Color.red, text.color);
		Assert.Equal(0.015027f * 1.2f, text.transform.localScale.x, 5);

		Run(1);
		Near(new Vector3(1, 0, 0), board.transform.rotation * new Vector3(0, 0, 1));
		Assert.Equal(0.5f, rot.transform.rotation.eulerAngles.y, 3);
		Assert.Equal(95f, swing.transform.rotation.eulerAngles.y, 2);
		Assert.Same(anime.tex[0], rend.material.mainTexture);
		Assert.Equal(2 / 60f, point.transform.position.y, 4);
		Run(3);
		Assert.Equal(90f, swing.transform.rotation.eulerAngles.y, 2);   // turned at 100, on to 80
		Run(6);
		Assert.Equal(5f, rot.transform.rotation.eulerAngles.y, 2);
		Assert.Same(anime.tex[1], rend.material.mainTexture);
		Assert.Same(anime.tex[2], rend1.material.mainTexture);   // one texture: stays, no error
		Assert.Equal(10f, swing0.transform.rotation.eulerAngles.y, 2);   // reached -10 (350), back to 10
		rot.stop();
		Run(12);
		Assert.Equal(0f, rot.transform.rotation.eulerAngles.y, 3);
		Run(10);
		Assert.True(point == null);   // gone after half a second
		Assert.Equal(0f, rot.transform.rotation.eulerAngles.y, 3);
		Assert.Same(anime.tex[0], rend.material.mainTexture);   // looped
		rot.restart();
		Run(2);
		Assert.Equal(1f, rot.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void UIAndSpriteEffectsBlinkAnimateAndText()
	{
		UIEffectBlink blink = Make<UIEffectBlink>("blink", true);
		Image img = Make<Image>("img", true);
		img.gameObject.AddComponent<UIImageEffectBlink>();
		Image img2 = Make<Image>("img2", true);
		UIImageEffectBlinkColor toRed = img2.gameObject.AddComponent<UIImageEffectBlinkColor>();
		toRed.rgba = new[] { 255, 0, 0, 255 };
		toRed.stopTime = 0.3f;
		SpriteRenderer sr = Make<SpriteRenderer>();
		SpriteEffect.BlinkColor spriteBlink = sr.gameObject.AddComponent<SpriteEffect.BlinkColor>();
		spriteBlink.rgba = new[] { 0, 0, 255, 255 };
		spriteBlink.stopTime = 0.1f;
		Image poison = Make<Image>("poison", true);
		poison.gameObject.AddComponent<UIImageEffectAnime>();
		Sprite[] frames = Resources.LoadAll<Sprite>("img/BadState_Poison");
		Text t = Make<Text>("t", true);
		t.gameObject.AddComponent<UITextEffectBlink>().target = t;
		Text jpEn = Make<Text>("jpEn", true);
		UITextJpOrEn jpOrEn = jpEn.gameObject.AddComponent<UITextJpOrEn>();
		jpOrEn.japanese = "はい";
		jpOrEn.english = "Yes";
		Text version = Make<Text>("version", true);
		version.gameObject.AddComponent<VersionText>();
		// SaveData.english is static and read by other tests, so it is saved here and put back in
		// the finally block.
		bool english = SaveData.english;
		SaveData.english = false;
		try
		{
			Run(1);
			Assert.Equal("はい", jpEn.text);
			Assert.Equal("Version " + GameData.APPVERSION, version.text);
			Assert.Same(frames[0], poison.sprite);
			Assert.Equal(new Vector2(32, 32), poison.rectTransform.sizeDelta);
			Run(8);
			// The blink's alpha falls 1/60 a frame; the red blink on img2 is halfway after nine
			// frames, with green at 0.5 while red stays at 1.
			Assert.Equal(1 - 9 / 60f, blink.GetComponent<CanvasGroup>().alpha, 3);
			Assert.Equal(8 / 60f, img.color.a, 3);
			Assert.Equal(0.5f, img2.color.g, 2);
			Assert.Equal(1f, img2.color.r);
			Assert.Equal(Color.white, sr.color);   // stopped after 0.1 s, back to its colour
			blink.stop();
			toRed.stop();
			Assert.Equal(Color.white, img2.color);
			Run(10);
			Assert.Equal(1f, blink.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(Color.white, img2.color);
			Assert.False(t.enabled);   // after 0.3 s
			blink.play();
			toRed.play();
			Run(1);
			Assert.True(blink.GetComponent<CanvasGroup>().alpha < 1);
			Assert.True(img2.color.g < 1);
			Run(20);
			Assert.Same(frames[2], poison.sprite);   // frames 0, 1, 2 every 0.2 s
			Assert.True(t.enabled);
			Assert.Equal(Color.white, img2.color);   // 0.3 s on since stop(): stopped
			SaveData.english = true;
			jpOrEn.up();
			Assert.Equal("Yes", jpEn.text);
		}
		finally { SaveData.english = english; }
	}

	/// <summary>
	/// Takes the children named base-something other than the template base, sorts them left to
	/// right and maps each one's sprite to its index in the sheet, so with the sheet ordered 0 to 9
	/// the array reads as the digits shown.
	/// </summary>
	static int[] Digits(Transform holder, Sprite[] sprites, Func<Component, Sprite> sprite)
	{
		return holder.GetComponentsInChildren<Transform>().Where(c => c.name.StartsWith("base") && c.name != "base")
			.OrderBy(c => c.localPosition.x).Select(c => Array.IndexOf(sprites, sprite(c))).ToArray();
	}

	[Fact]
	public void NumberDisplaysShowTheirDigitsAndGauge()
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>("img/num7x11");
		MySpriteNum sn = Make<MySpriteNum>();
		// zero pads the number to three places: 42 is drawn as 0,4,2 and later 7 as 0,0,7.
		sn.zero = true;
		sn.x = 42;
		sn.baseSprite = new GameObject("base");
		sn.baseSprite.AddComponent<SpriteRenderer>().enabled = false;
		sn.baseSprite.transform.SetParent(sn.transform);

		Image bar = Make<Image>("gauge", true);
		Gauge gauge = bar.gameObject.AddComponent<Gauge>();
		MyUIImageNum num = Make<MyUIImageNum>("num", true);
		num.numSpriteName = "img/num7x11";
		num.digit = 3;
		num.rightAlignment = true;
		num.gauge = gauge;
		num.baseImageGO = Make<Image>("base", true).gameObject;
		num.baseImageGO.transform.SetParent(num.transform);
		HPNumAndGauge hp = Make<HPNumAndGauge>();
		hp.num = num;
		hp.gauge = gauge;
		// HP 150 of 200 shows 150 and a gauge of 0.75; up(20) shows 20 at once, while the gauge
		// moves 0.02 a frame toward 0.1 and gets there by frame 42.
		hp.init(200, 150);
		Func<Component, Sprite> image = c => c.GetComponent<Image>().sprite;

		Run(1);
		Assert.Equal(new[] { 0, 4, 2 }, Digits(sn.transform, sprites, c => c.GetComponent<SpriteRenderer>().sprite));
		Assert.Equal(new[] { 1, 5, 0 }, Digits(num.transform, sprites, image));
		Assert.Equal(0.75f, bar.transform.localScale.x);
		// This is the rightmost digit's x for 150; with right alignment, the last digit of 20 must
		// sit there too.
		float third = num.transform.GetChild(3).localPosition.x;
		sn.setNum(7);
		hp.up(20);
		Run(1);
		Assert.Equal(new[] { 0, 0, 7 }, Digits(sn.transform, sprites, c => c.GetComponent<SpriteRenderer>().sprite));
		Assert.Equal(new[] { 2, 0 }, Digits(num.transform, sprites, image));
		Assert.Equal(third, num.makeImages[1].transform.localPosition.x, 3);   // right-aligned
		Assert.Equal(0.75f - 0.02f, bar.transform.localScale.x, 3);
		Run(40);
		Assert.Equal(0.1f, bar.transform.localScale.x, 3);
		num.setNum(1234);
		Run(1);
		Assert.Equal(new[] { 9, 9, 9 }, Digits(num.transform, sprites, image));   // past its digits
		num.initGauge(10, 10);
		num.setNum(0);
		Run(60);
		Assert.Equal(new[] { 0 }, Digits(num.transform, sprites, image));
		Assert.False(bar.enabled);
	}

	[Fact]
	public void LifetimesAndParticlesEnd()
	{
		TimeDestroy timed = Make<TimeDestroy>();
		// TimeDestroy at 0.1 s is gone by frame 8; the looping particles at 0.2 s outlive it and
		// are gone by frame 14.
		timed.time = 0.1f;
		MyParticleAutoDestroy looping = Make<ParticleSystem>().gameObject.AddComponent<MyParticleAutoDestroy>();
		looping.time = 0.2f;
		ParticleSystem once = Make<ParticleSystem>();
		once.gameObject.AddComponent<MyParticleAutoDestroy>();
		// With a child object, this one is still there when the childless one has been destroyed.
		ParticleSystem withChild = Make<ParticleSystem>();
		withChild.gameObject.AddComponent<MyParticleAutoDestroy>();
		new GameObject("sub").transform.SetParent(withChild.transform);
		ParticleSystem scaled = Make<ParticleSystem>();
		scaled.transform.localScale = Vector3.one * 3;
		// MyParticleScale multiplies the particle defaults, size 1 and speed 5, by the scale 3.
		scaled.gameObject.AddComponent<MyParticleScale>();
		GameObject player = new GameObject("player");
		player.transform.position = new Vector3(5, 0, 5);
		// The level-up effect under a player at (5,0,5) moves to height 0.917 with its scale back
		// to 1, and it lasts past 100 frames.
		Game.EfLvup lvup = Make<Game.EfLvup>();
		lvup.transform.SetParent(player.transform);
		lvup.transform.localScale = Vector3.one * 2;

		Run(1);
		Assert.Equal(3f, scaled.startSize);
		Assert.Equal(15f, scaled.startSpeed);
		Near(new Vector3(5, 0.917f, 5), lvup.transform.position);
		Near(Vector3.one, lvup.transform.localScale);
		Run(7);
		Assert.True(timed == null);
		Assert.True(looping != null);
		Run(6);
		Assert.True(looping == null);
		Run(86);
		Assert.True(once == null);   // done playing
		Assert.True(withChild != null);
		Assert.True(lvup != null);
		Run(22);
		Assert.True(lvup == null);
	}

	[Fact]
	public void ScreenAndPlatformSettings()
	{
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		Camera camera = cam.AddComponent<Camera>();
		UnityStandardAssets.ImageEffects.Bloom bloom = cam.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
		UnityStandardAssets.ImageEffects.DepthOfField dof = cam.AddComponent<UnityStandardAssets.ImageEffects.DepthOfField>();
		Canvas canvas = Make<Canvas>("Canvas", true);
		CanvasScaler scaler = canvas.gameObject.AddComponent<CanvasScaler>();
		scaler.referenceResolution = new Vector2(320, 480);
		canvas.gameObject.AddComponent<UICanvasSetCamera>().canvas = canvas;
		CanvasScaler scaler2 = Make<CanvasScaler>("Canvas2", true);
		scaler2.gameObject.AddComponent<MySettingUI>().canvas = scaler2;
		// The UI culture, SaveData.english and the other globals changed here are saved or reset
		// in the finally block.
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
		bool english = SaveData.english;
		try
		{
			Application.platform = RuntimePlatform.WindowsPlayer;
			Run(1);
			Assert.Same(camera, canvas.worldCamera);
			Assert.Equal("uicanvas", canvas.tag);
			Assert.Equal(1f, scaler.matchWidthOrHeight);
			Assert.Equal(1f, scaler2.matchWidthOrHeight);

			Application.platform = RuntimePlatform.Android;
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
			Host.screenWidth = 960;   // a wide screen: black bars left and right
			// At 960 wide, the camera keeps the middle third: rect x and width are both 1/3, which
			// leaves a 320-wide game area between two bars.
			cam.AddComponent<MyCamera>();
			Text text = Make<Text>("text", true);
			Make<MyAndroid.XFlip>("flip").text = text;
			MyAndroid.XFlip self = Make<MyAndroid.XFlip>("self");
			Renderer rend = Make<Renderer>();
			MyGOPriority prio = rend.gameObject.AddComponent<MyGOPriority>();
			prio.rend = rend;
			prio.rends = new[] { Make<Renderer>() };
			prio.sortingOrder = 5;
			prio.sortingLayer = 2;
			// GameData and GameCtr started under Android set the frame rate to 60 and write the
			// system save under persistentDataPath.
			new GameObject("GameData").AddComponent<GameData>();
			Make<Game.GameCtr>("GameCtr");
			Host.quit = false;
			Run(1);
			Assert.Equal(-1f, text.transform.localScale.x);
			Assert.Equal(-1f, self.transform.localScale.x);
			Assert.Equal(5, rend.sortingOrder);
			Assert.Equal(2, prio.rends[0].sortingLayerID);
			Assert.Equal(60, Application.targetFrameRate);
			Assert.False(SaveData.english);   // the locale through AndroidJavaClass
			Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/Save/system"));
			Assert.False(RenderSettings.fog);
			Assert.False(bloom.enabled);
			Assert.False(dof.enabled);
			Assert.Equal(1 / 3f, camera.rect.x, 4);
			Assert.Equal(1 / 3f, camera.rect.width, 4);
			// A press at 330 on x, past the left bar, gives about 10.
			Host.SetMouse(new Vector3(330, 460, 0), false);
			Assert.Equal(20f, MyCamera.getMousePos().y);
			Assert.InRange(MyCamera.getMousePos().x, 10f, 11f);   // the bar's width in whole pixels
			Assert.False(Host.quit);
			Host.SetKey(KeyCode.Escape, true);
			Run(1);
			Assert.True(Host.quit, "quit");   // the back key
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			Assert.False(new MyWork().japanese());
		}
		finally
		{
			Application.platform = RuntimePlatform.LinuxPlayer;
			System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
			SaveData.english = english;
			Host.screenWidth = 320;
			Host.SetKey(KeyCode.Escape, false);
			RenderSettings.fog = true;
			Application.targetFrameRate = -1;
		}
	}

	/// <summary>
	/// Reads the fourth comma-separated field after _TintColor= in a drawn line, the alpha of its
	/// colour, or returns -1 when the line has none.
	/// </summary>
	static float Tint(string drawn)
	{
		int i = drawn.IndexOf("_TintColor=");
		return i < 0 ? -1 : float.Parse(drawn.Substring(i).Split(',')[3]);
	}

	[Fact]
	public void FadeGoesBlackLoadsTheSceneAndFadesBack()
	{
		Host.RegisterScene("FadeFrom", () => new GameObject("InFrom"));
		Host.LoadScene("FadeFrom");
		MyFade.start("Collection");
		Assert.True(MyFade.isActive());
		System.Collections.Generic.List<float> alphas = new System.Collections.Generic.List<float>();
		int loaded = 0;
		// For at most 79 frames, records the darkest tint drawn each frame, as the highest alpha
		// or -1, and the frame on which Collection became the scene.
		for (int f = 1; f < 80 && MyFade.isActive(); f++)
		{
			Host.Frame();
			alphas.Add(Host.drawn.Select(Tint).DefaultIfEmpty(-1).Max());
			if (loaded == 0 && Host.sceneName == "Collection") loaded = alphas.Count;
		}
		Assert.False(MyFade.isActive());
		Host.Frame();
		Assert.Null(GameObject.Find("Fade(Clone)"));
		Assert.Null(GameObject.Find("InFrom"));
		float top = alphas.Max();
		Assert.Equal(1f, top, 3);
		int peak = alphas.IndexOf(top);
		// loaded counts from 1 and peak from 0, so loaded - 1 is the load's index: it must come no
		// earlier than the tenth frame and within one frame of full black.
		Assert.True(loaded >= 10 && Math.Abs(loaded - 1 - peak) <= 1, "loaded at frame " + loaded + ", black at " + (peak + 1));
		// Five frames either side of the peak, the alpha still rises before it and falls after it.
		Assert.True(alphas[peak - 5] < alphas[peak - 4] && alphas[peak + 5] > alphas[peak + 6]);   // darker, then lighter
	}
}
