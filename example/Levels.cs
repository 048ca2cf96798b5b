// The game's four levels built in code, with the objects and components its scripts name, and the
// prefab assets they instantiate. There is no art: sprites are blank placeholders with a size.
using UnityEngine;
using static LevelBuilder;

public static class Levels
{
	/// <summary>
	/// The hidden end of the slide-in panels, 1200 units below their shown position at zero.
	/// </summary>
	static readonly Vector3 kOffScreen = new Vector3(0f, -1200f, 0f);

	public static void Register()
	{
		// These names are the keys that Engine.LoadLevelNow takes. Host.Start loads "TitleScreen".
		Engine.RegisterLevel("TitleScreen", BuildTitleScreen);
		Engine.RegisterLevel("ConfigurationScreen", BuildConfigurationScreen);
		Engine.RegisterLevel("MainGame", BuildMainGame);
		Engine.RegisterLevel("WorldMap", BuildWorldMap);
		// The AudioController is registered as a resource rather than as a level. Its builder
		// makes a parentless object that carries only that component.
		Engine.RegisterResource("AudioController", Engine.BuildAsset(() => Add<AudioController>(Node("AudioController", null)).gameObject));
	}

	// The cameras, the UI root, the time of day and the scrolling background every level but the
	// map has.
	static GameObject BuildCommon(bool inbTransition)
	{
		GameObject mainCamera = Node("Main Camera", null);
		// At z -10, the camera sits in front of the sprites, which are all built at z 0.
		mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		Add<Camera>(mainCamera);
		Add<CameraScaleController>(mainCamera);
		GameObject uiRoot = Node("UI Root", null);
		Add<UIRoot>(uiRoot);
		GameObject uiCamera = Node("UICamera", uiRoot);
		Add<Camera>(uiCamera, "orthographicSize", 1f);
		Add<AspectRatioController>(uiCamera);

		GameObject time = Node("GameTimeController", null);
		// Add<Light> runs while the arguments are evaluated, so the light is on the object before
		// the controller that receives it as mLight.
		Add<GameTimeController>(time, "mLight", Add<Light>(time), "mDuskColor", new Color(1f, 0.6f, 0.4f), "mNightColor", new Color(0.2f, 0.2f, 0.6f));

		GameObject scenery = Node("Scenery", null);
		GameObject background = Node("Background", scenery);
		GameObject props = Node("RandomPropLayer", background);
		for (int i = 0; i < 3; i++)
		{
			// Three parts, each 10 wide, are placed at x -10, 0 and 10, so together they cover x
			// -15 to 15.
			WorldSprite("Part" + i, background, (i - 1) * 10f, 0f, 10f, 16f);
		}
		// Only the main game passes true. Elsewhere mTransitionSprite is set to null, and when the
		// sprite exists it starts inactive.
		GameObject transition = inbTransition ? WorldSprite("TransitionSprite", scenery, 0f, 0f, 2f, 16f, false).gameObject : null;
		GameObject[] propPrefabs = { Engine.BuildAsset(() => WorldSprite("Prop", null, 0f, -4f, 1f, 2f).gameObject) };
		// Each name is a field that Set finds by reflection; a misspelled name throws
		// ArgumentException while the level is built.
		Add<BackgroundController>(background, "mRandomPropGroup", props, "mRandomPropPrefab", propPrefabs, "mTransitionSprite", transition,
			"mCityVariantObjects", Looks("city"), "mShrineVariantObjects", Looks("shrine"),
			"mOutlandVariantObjects", Looks("outland"), "mBambooVariantObjects", Looks("bamboo"));
		// The UI Root is returned so the main game can put its viewport camera under it; the other
		// levels ignore it.
		return uiRoot;
	}

	static Sprite[] Looks(string inLocale)
	{
		// Two blank looks per area type, each the size of a background part, named like "city_0"
		// and "city_1".
		return new Sprite[] { Blank(inLocale + "_0", 10f, 16f), Blank(inLocale + "_1", 10f, 16f) };
	}

	static void BuildTitleScreen()
	{
		BuildCommon(false);
		GameObject root = Node("TitleScreenRoot", null);
		// The controller is added first, and its fields are set at the end, once every object they
		// point to exists.
		TitleScreenController title = Add<TitleScreenController>(root);

		GameObject options = Node("Options", root, 0f, 0f, false);
		Label("Title", options, "LOC_OPTIONS", 0f, 400f);
		UISlider music = Add<UISlider>(Node("MusicSlider", options, 0f, 200f));
		UISlider sound = Add<UISlider>(Node("SoundSlider", options, 0f, 100f));
		VolumeController volume = Add<VolumeController>(options, "mBGMSlider", music, "mSESlider", sound);
		// The music slider's changes call OnChangedBGM on the volume controller.
		music.onChange.Add(new EventDelegate(volume, "OnChangedBGM"));
		// Each slider's caption is its child, 200 units to its left.
		Label("Label", music.gameObject, "LOC_MUSIC", -200f);
		Label("Label", sound.gameObject, "LOC_SOUND", -200f);
		Label("Language", options, "LOC_LANGUAGE", 0f, -100f);
		Label("ResetProfile", options, "LOC_RESETPROFILE", 0f, -300f);
		Label("Close", options, "LOC_CLOSE", 0f, -400f);

		GameObject collection = Node("Collection", root, 0f, 0f, false);
		GameObject collectionFrame = Node("MovementFrame", collection);
		Label("Title", collectionFrame, "LOC_COLLECTION", 0f, 400f);
		GameObject grid = Node("CollectionGrid", collectionFrame);
		Add<UIGrid>(grid, "maxPerLine", 4, "cellWidth", 150f, "cellHeight", 150f);
		// An inactive template for the collection items, kept under Collection and handed over as
		// mCollectionItemPrefab. Its colour tween starts from black and waits.
		GameObject item = SpriteWidget("CollectionItem", collection, 0f, 0f, false).gameObject;
		Add<TweenColor>(item, "from", Color.black).enabled = false;
		Add<BoxCollider>(item);
		Add<CollectionItem>(item);
		foreach (string side in new string[] { "Left", "Right" })
		{
			GameObject window = SpriteWidget("WindowSprite" + side, item).gameObject;
			// Each window half slides to x -60 or 60 and has a fill tween that ends at 0; both
			// wait until they are played.
			Add<TweenPosition>(window, "to", new Vector3(side == "Left" ? -60f : 60f, 0f, 0f)).enabled = false;
			Add<TweenFill>(window, "to", 0f).enabled = false;
		}
		GameObject detail = Node("Detail", collection, 0f, 0f, false);
		Add<CollectionDetailController>(detail, "mName", Label("Name", detail, null, 0f, 100f), "mDescription", Label("Description", detail, null),
			"mAnimator", Add<Animator>(Node("Picture", detail, 0f, 250f)));
		Label("Close", detail, "LOC_CLOSE", 0f, -300f);
		CollectionController collectionController = Add<CollectionController>(collection, "mCollectionGrid", grid,
			"mCollectionItemPrefab", item, "mCollectionObjectDetail", detail, "mMovementObject", collectionFrame);
		// Tween [0] slides the frame up from kOffScreen to zero. Tween [1] slides it back down and
		// calls FinishClose when it ends.
		Tweens<TweenPosition>(collectionFrame, Vector3.zero, kOffScreen, collectionController, null, "FinishClose");

		GameObject scores = Node("Scores", root, 0f, 0f, false);
		GameObject scoresFrame = Node("MovementFrame", scores);
		Label("Title", scoresFrame, "LOC_HIGHSCORES", 0f, 400f);
		Label("Leaderboard", scoresFrame, "LOC_LEADERBOARD", 0f, -300f);
		// The scores grid holds one entry per line, 60 tall. The score label template is built as
		// an asset with no parent.
		HighscoreController highscores = Add<HighscoreController>(scores, "mScoresGrid", Add<UIGrid>(Node("ScoresGrid", scoresFrame), "maxPerLine", 1, "cellHeight", 60f),
			"mScoreLabelPrefab", Engine.BuildAsset(() => Label("Score", null, null).gameObject), "mMovementObject", scoresFrame);
		Tweens<TweenPosition>(scoresFrame, Vector3.zero, kOffScreen, highscores, null, "FinishHide");

		GameObject credits = Node("Credits", root, 0f, 0f, false);
		UI2DSprite creditsBackground = Add<UI2DSprite>(Node("Background", credits));
		UISprite creditsFrame = SpriteWidget("MovementFrame", credits);
		AnimatedMenuController creditsMenu = Add<AnimatedMenuController>(credits, "mBackground", creditsBackground, "mMovementFrame", creditsFrame);
		// The background fades in from 0 to 1 and out again with no callbacks. The frame's two
		// tweens report the end of opening and of closing.
		Tweens<TweenAlpha>(creditsBackground.gameObject, 1f, 0f, creditsMenu, null, null);
		Tweens<TweenPosition>(creditsFrame.gameObject, Vector3.zero, kOffScreen, creditsMenu, "FinishOpenAnimation", "FinishCloseAnimation");
		Label("Title", creditsFrame.gameObject, "LOC_CREDITS", 0f, 400f);
		// Pairs of a name and a target: the loop steps by two, so i=0 makes StudioLink at y 200
		// and i=2 makes MusicLink at y 100.
		string[] links = { "Studio", "http://studio.example/", "Music", string.Empty };
		for (int i = 0; i < links.Length; i += 2)
		{
			UILabel link = Label(links[i] + "Link", creditsFrame.gameObject, null, 0f, 200f - i * 50f);
			link.text = links[i];
			// With a null key, the label's text is set here. The collider lets a tap reach the
			// link.
			Add<URLOpener>(link.gameObject, "mOpenURL", links[i + 1]);
			Add<BoxCollider>(link.gameObject);
		}
		Label("Close", creditsFrame.gameObject, "LOC_CLOSE", 0f, -400f);

		GameObject reset = Node("ResetConfirmation", root, 0f, 0f, false);
		Label("Question", reset, "LOC_RESETCONFIRM", 0f, 100f);
		Label("Yes", reset, "LOC_YES", -150f);
		Label("No", reset, "LOC_NO", 150f);

		GameObject buttons = Node("Buttons", root, 0f, -200f, false);
		Add<SpacingOffsets>(Label("Start", buttons, "LOC_START").gameObject, "mLanguageOffsets", new int[] { 2, -4, 1 });
		string[] keys = { "LOC_OPTIONS", "LOC_COLLECTION", "LOC_HIGHSCORES", "LOC_CREDITS", "LOC_QUIT" };
		for (int i = 0; i < keys.Length; i++)
		{
			Label(keys[i].Substring(4), buttons, keys[i], 0f, -80f * (i + 1));
		}

		// The skip window is the one title panel that is active from the start.
		GameObject skip = Node("SkipWindow", root);
		Label("Label", skip, "LOC_SKIP");
		UISprite logo = SpriteWidget("Logo", root, 0f, 300f);
		// The logo drops from y 700 to 300 over 1.8 seconds. The tween is left enabled, so it
		// plays as soon as the level runs.
		Add<TweenPosition>(logo.gameObject, "from", new Vector3(0f, 700f, 0f), "to", new Vector3(0f, 300f, 0f), "duration", 1.8f);
		SpriteRenderer whiteBG = WorldSprite("WhiteBG", root, 0f, 0f, 10f, 16f);
		// The white background starts fully transparent.
		whiteBG.color = new Color(1f, 1f, 1f, 0f);
		GameObject wan = WorldSprite("WanMove", root, -1.5f, -2f, 1f, 1f).gameObject;
		GameObject nyan = WorldSprite("NyanMove", root, 1.5f, -2f, 1f, 1f).gameObject;
		Add<Animator>(wan);
		Add<Animator>(nyan);

		GameObject home = Node("HomeScene", root, 0f, -500f);
		UISpriteAnimation[] idles = new UISpriteAnimation[2];
		GameObject[] cups = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			string hero = i == 0 ? "wan" : "nyan";
			// i=0 makes wanIdle at x -100 with its cup at -60; i=1 makes nyanIdle at x 100 with
			// its cup at 140. Each idle plays 6 frames at 8 per second, once.
			idles[i] = Add<UISpriteAnimation>(SpriteWidget(hero + "Idle", home, i * 200f - 100f).gameObject, "namePrefix", "evveryday_" + hero, "frameCount", 6, "framesPerSecond", 8f, "loop", false);
			cups[i] = SpriteWidget(hero + "Cup", home, i * 200f - 60f).gameObject;
		}
		Add<HomeSceneController>(home, "mLeftCharacter", idles[0], "mRightCharacter", idles[1], "mLeftCup", cups[0], "mRightCup", cups[1]);

		GameObject petals = Node("Petals", root);
		// The petal template is inactive. The petal group loops a fall of 1600 units every 16
		// seconds.
		Add<FlowerGenerator>(petals, "mPetalPrefab", SpriteWidget("Petal", root, 0f, 0f, false).gameObject);
		Add<TweenPosition>(petals, "to", new Vector3(0f, -1600f, 0f), "duration", 16f, "style", UITweener.Style.Loop);

		Set(title, "mOptionsGroup", options);
		Set(title, "mCollectionGroup", collection);
		Set(title, "mScoreGroup", scores);
		Set(title, "mWanMove", wan);
		Set(title, "mNyanMove", nyan);
		Set(title, "mButtonsGroup", buttons);
		Set(title, "mCreditsGroup", credits);
		Set(title, "mSkipAnimationWindow", skip);
		Set(title, "mTweenObjects", new GameObject[] { whiteBG.gameObject, logo.gameObject });
		Set(title, "mScrollSprite", SpriteWidget("Scroll", root, 0f, 100f));
		Set(title, "mScrollAnimations", SpriteWidget("ScrollAnimation", root, 0f, 100f, false).gameObject);
		// The tappable rope starts inactive and has a 2D collider the size of its 0.3 by 6 sprite.
		// A visible copy without a collider sits in the same place.
		GameObject rope = WorldSprite("Rope", root, 0f, 4f, 0.3f, 6f, false).gameObject;
		Add<BoxCollider2D>(rope, "size", new Vector2(0.3f, 6f));
		Set(title, "mRopeSprite", rope);
		Set(title, "mRopeSpriteNormal", WorldSprite("RopeNormal", root, 0f, 4f, 0.3f, 6f).gameObject);
		Set(title, "mWhiteBG", whiteBG.gameObject);
		Set(title, "mWanLight", Add<Light>(wan));
		Set(title, "mNyanLight", Add<Light>(nyan));
		Set(title, "mResetConfirmationScreen", reset);
		// This throws during the build if the QUIT label is renamed, because transform.Find then
		// gives null.
		Set(title, "mQuitButton", buttons.transform.Find("QUIT").gameObject);
	}

	static void BuildConfigurationScreen()
	{
		BuildCommon(false);
		GameObject root = Node("ConfigurationRoot", null);
		ConfigurationController configuration = Add<ConfigurationController>(root);
		GameObject frame = Node("MovementFrame", root);
		// With the endpoints swapped, tween [0] moves the frame from 0 to x -640, which brings
		// Costume (at local x 640) to world x 0. Tween [1] moves the frame back to Difficulty.
		Tweens<TweenPosition>(frame, new Vector3(-640f, 0f, 0f), Vector3.zero, configuration, null, null);

		GameObject difficulty = Node("Difficulty", frame);
		Label("Title", difficulty, "LOC_DIFFICULTY", 0f, 300f);
		string[] levels = { "Easy", "Medium", "Hard" };
		GameObject[] buttons = new GameObject[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			// The buttons sit at x -200, 0 and 200, captioned LOC_EASY, LOC_MEDIUM and LOC_HARD.
			buttons[i] = SpriteWidget(levels[i], difficulty, (i - 1) * 200f).gameObject;
			Add<BoxCollider>(buttons[i]);
			Label("Label", buttons[i], "LOC_" + levels[i].ToUpper());
		}

		GameObject costume = Node("Costume", frame, 640f, 0f);
		Add<TweenPosition>(costume, "from", new Vector3(640f, 0f, 0f), "to", new Vector3(640f, 0f, 0f)).enabled = false;
		Label("Title", costume, "LOC_COSTUMES", 0f, 400f);
		UILabel[] texts = new UILabel[6];
		string[] parts = { "Name", "Description", "Effect" };
		for (int i = 0; i < texts.Length; i++)
		{
			// Indexes 0 to 2 are Wan's texts at x -150, and 3 to 5 are Nyan's at x 150, with y
			// falling by 100 per part: i=4 gives NyanDescription at (150, -100).
			texts[i] = Label((i < 3 ? "Wan" : "Nyan") + parts[i % 3], costume, null, i < 3 ? -150f : 150f, -100f * (i % 3));
		}
		foreach (string hero in new string[] { "Wan", "Nyan" })
		{
			GameObject change = Node(hero + "ChangeButton", costume, hero == "Wan" ? -150f : 150f, -350f);
			Add<BoxCollider>(change);
			Label("Label", change, "LOC_CHANGE");
		}

		// One animated holder is shared by the configuration controller and the costume detail.
		GameObject holder = WorldSprite("SpriteHolder", root, 0f, 0f, 1f, 1f).gameObject;
		Add<Animator>(holder);
		GameObject detail = Node("CostumeDetail", root, 0f, 0f, false);
		GameObject scroll = Node("Scroll", detail);
		Add<TweenPosition>(scroll, "from", kOffScreen).enabled = false;
		GameObject grid = Node("CostumeGrid", scroll);
		GameObject item = SpriteWidget("CostumeItem", detail, 0f, 0f, false).gameObject;
		Add<BoxCollider>(item);
		Add<CostumeItem>(item);
		Add<UI2DSprite>(Node("Picture", item));
		Add<CostumeDetailController>(detail, "mCostumePreview", Add<UI2DSprite>(Node("Preview", detail, 0f, 300f)),
			"mWanSprite", Blank("WAN_COS_NORM"), "mNyanSprite", Blank("NYAN_COS_NORM"), "mCostumeItemPrefab", item,
			"mSelector", SpriteWidget("Selector", detail).gameObject, "mCostumeGrid", Add<UIGrid>(grid, "maxPerLine", 4, "cellWidth", 150f, "cellHeight", 150f),
			"mSpriteHolder", holder, "mCostumeName", Label("Name", detail, null, 0f, -250f), "mCostumeDescription", Label("Description", detail, null, 0f, -300f),
			"mCostumeEffect", Label("Effect", detail, null, 0f, -350f), "mOKSprite", SpriteWidget("OK", detail, 0f, -450f));
		// This finds the OK sprite made in the argument list above, which exists by now because
		// the arguments ran first.
		Label("Label", detail.transform.Find("OK").gameObject, "LOC_OK");

		GameObject stats = Node("Stats", root, 0f, 0f, false);
		UI2DSprite statsBackground = Add<UI2DSprite>(Node("Background", stats));
		GameObject statsFrame = Node("MovementFrame", stats);
		Label("Title", statsFrame, "LOC_STATS", 0f, 400f);
		// Each Value makes a title at x -150 with a child label at local x 300, and the field gets
		// that child. The rows are 80 apart, from 250 down to -150.
		StatsController statsController = Add<StatsController>(stats, "mBackground", statsBackground.gameObject, "mMovementFrame", statsFrame,
			"mKillsText", Value("Kills", statsFrame, "LOC_TOTALKILLS", 250f), "mItemsPickedUpText", Value("Items", statsFrame, "LOC_ITEMSPICKED", 170f),
			"mHighestComboText", Value("Combo", statsFrame, "LOC_HIGHESTCOMBO", 90f), "mNumPlaysText", Value("Plays", statsFrame, "LOC_PLAYS", 10f),
			"mHighestDaysSurvivedText", Value("Days", statsFrame, "LOC_DAYSSURVIVED", -70f), "mHighestChainText", Value("Chain", statsFrame, "LOC_HIGHESTCHAIN", -150f));
		Tweens<TweenAlpha>(statsBackground.gameObject, 1f, 0f, statsController, null, null);
		// The hide tween calls CloseStats when it ends.
		Tweens<TweenPosition>(statsFrame, Vector3.zero, kOffScreen, statsController, null, "CloseStats");
		Label("Close", statsFrame, "LOC_CLOSE", 0f, -400f);

		GameObject costumeTutorial = Node("CostumeTutorial", root, 0f, 0f, false);
		Label("Label", costumeTutorial, "LOC_COSTUMETUTORIAL");
		GameObject difficultyTutorial = Node("DifficultyTutorial", root, 0f, 0f, false);
		Label("Label", difficultyTutorial, "LOC_DIFFICULTYTUTORIAL");
		Label("Back", root, "LOC_BACK", -200f, -500f);
		Label("StatsButton", root, "LOC_STATS", -200f, 500f);
		Label("WorldMapButton", root, "LOC_WORLDMAP", 200f, 500f);

		Set(configuration, "mDifficultyButtons", buttons);
		Set(configuration, "mSelectionSprite", SpriteWidget("Selection", difficulty, 0f, -100f).gameObject);
		Set(configuration, "mTopLabel", Label("Top", root, "LOC_DIFFICULTY", 0f, 500f));
		Set(configuration, "mNextLabel", Label("Next", root, "LOC_NEXT", 200f, -500f));
		Set(configuration, "mDifficultyGroup", difficulty);
		Set(configuration, "mCostumeGroup", costume);
		Set(configuration, "mCostumeDetailGroup", detail);
		Set(configuration, "mCostumeDetailScroll", scroll);
		Set(configuration, "mWanCostumeShow", Add<UI2DSprite>(Node("WanCostume", costume, -150f, 200f)));
		Set(configuration, "mNyanCostumeShow", Add<UI2DSprite>(Node("NyanCostume", costume, 150f, 200f)));
		Set(configuration, "mSpriteHolder", holder);
		Set(configuration, "mCostumeTutorial", costumeTutorial);
		Set(configuration, "mDifficultyTutorial", difficultyTutorial);
		Set(configuration, "mWanCostumeName", texts[0]);
		Set(configuration, "mWanCostumeDescription", texts[1]);
		Set(configuration, "mWanCostumeEffect", texts[2]);
		Set(configuration, "mNyanCostumeName", texts[3]);
		Set(configuration, "mNyanCostumeDescription", texts[4]);
		Set(configuration, "mNyanCostumeEffect", texts[5]);
		Set(configuration, "mMovementObject", frame);
		Set(configuration, "mStatsScreen", stats);
	}

	// Loaded over the configuration screen or the main game.
	static void BuildWorldMap()
	{
		// There is no BuildCommon call, so the map adds no camera, UI root or background of its
		// own.
		GameObject root = Node("WorldMap", null);
		WorldMap map = Add<WorldMap>(root);
		GameObject areas = Node("Map", root);
		for (int i = 0; i < 45; i++)
		{
			// 45 areas laid out in 9 columns and 5 rows: x = (i%9)*60-240 and y = 300-(i/9)*100,
			// so Area10 sits at (-180, 200).
			SpriteWidget("Area" + i, areas, (i % 9) * 60f - 240f, 300f - (i / 9) * 100f);
		}
		GameObject clouds = SpriteWidget("PurpleClouds", root).gameObject;
		// Tween [0] lifts the clouds from zero to y 1200, uncovering the map, then calls
		// FinishCloudTween. Tween [1] brings them back down and calls FinishClose.
		Tweens<TweenPosition>(clouds, new Vector3(0f, 1200f, 0f), Vector3.zero, map, "FinishCloudTween", "FinishClose");
		GameObject help = Node("Help", root, 0f, 0f, false);
		Label("Label", help, "LOC_MAPHELP");
		Label("Close", help, "LOC_CLOSE", 0f, -200f);
		// The first Close belongs to the help panel; this one sits on the map itself.
		Label("Close", root, "LOC_CLOSE", 0f, -500f);
		Set(map, "mMapObject", areas);
		Set(map, "mWanNyanSprite", SpriteWidget("WanNyan", root).gameObject);
		Set(map, "mPurpleCloudGroup", clouds);
		Set(map, "mHelpButton", SpriteWidget("HelpButton", root, 250f, 500f).gameObject);
		Set(map, "mHelpGroup", help);
		Set(map, "mToursLabel", Value("Tours", root, "LOC_TOURS", -250f));
		Set(map, "mVisitedLabel", Value("Visited", root, "LOC_AREASVISITED", -300f));
		Set(map, "mTotalLabel", Value("Total", root, "LOC_TOTALDISTANCE", -350f));
		Set(map, "mNextLabel", Value("Next", root, "LOC_NEXTAREA", -400f));
	}

	static Hero BuildHero(string inName, float inY)
	{
		// Heroes start at x -3.5; the main game puts Wan at y 1.5 and Nyan at y -1.5.
		GameObject go = WorldSprite(inName, null, -3.5f, inY, 1f, 1f).gameObject;
		Add<BoxCollider2D>(go);
		Add<Animator>(go);
		// Only this tween, a full turn in 0.2 seconds, is handed over as mRotationTween. The
		// opposite turn added below keeps the default duration.
		TweenRotation rotation = Add<TweenRotation>(go, "to", new Vector3(0f, 0f, -360f), "duration", 0.2f);
		rotation.enabled = false;
		Add<TweenRotation>(go, "to", new Vector3(0f, 0f, 360f)).enabled = false;
		GameObject attack = Node("AttackCollider", go);
		Hero hero = Add<Hero>(go, "mReadySprite", Blank("ready"), "mRunSprite", Blank("run"), "mAttackSprite", Blank("attack"),
			"mAttackCollider", attack, "mGhost", WorldSprite("Ghost", go, 0f, 0f, 1f, 1f, false).gameObject,
			"mMovementLinePrefab", Add<LineRenderer>(Node("MovementLine", go)), "mRotationTween", rotation, "mLight", Add<Light>(go),
			"mLineMaterial", new Material(), "mLineFill", new Material());
		// The trigger and its back reference are added after the Hero exists, because HeroCollider
		// needs it.
		Add<BoxCollider2D>(attack, "isTrigger", true);
		Add<HeroCollider>(attack, "mHero", hero);
		return hero;
	}

	static GameObject BuildEffect(string inName, GameObject inParent, string inKey)
	{
		GameObject effect = Node(inName, inParent, 0f, 0f, false);
		Label("Label", effect, inKey);
		return effect;
	}

	static void BuildMainGame()
	{
		// The main game is the one level that asks for the transition sprite, and it uses the
		// returned UI Root.
		GameObject uiRoot = BuildCommon(true);
		GameObject viewport = Node("ViewportCamera", uiRoot);
		Add<Camera>(viewport);
		// The viewport corners are parentless markers at world (-4, 7) and (4, 3).
		Add<UIViewport>(viewport, "topLeft", Node("ViewportTopLeft", null, -4f, 7f).transform, "bottomRight", Node("ViewportBottomRight", null, 4f, 3f).transform);

		GameObject sunMoon = Node("SunMoon", null);
		Add<SunMoonController>(sunMoon, "mSun", WorldSprite("Sun", sunMoon, 0f, 0f, 1f, 1f).gameObject, "mMoon", WorldSprite("Moon", sunMoon, 0f, 0f, 1f, 1f).gameObject);
		GameObject debug = Node("DebugGenerator", null);
		Add<OnDeviceDebugGenerator>(debug, "mDebugMenu", Engine.BuildAsset(() => Add<OnDeviceDebugItem_Menu>(Node("DebugMenu", null)).gameObject));

		Hero wan = BuildHero("Wan", 1.5f);
		Hero nyan = BuildHero("Nyan", -1.5f);
		GameObject root = Node("InGameRoot", null);
		InGameController game = Add<InGameController>(root, "mWan", wan, "mNyan", nyan);

		GameObject topBar = Node("TopBar", root, 0f, 400f);
		Add<UpperUIPlatform>(topBar);
		UIGrid[] hearts = new UIGrid[2];
		for (int i = 0; i < 2; i++)
		{
			// The top grid holds 4 hearts, and the bottom one holds 6 hearts 60 lower, each spaced
			// 50 apart.
			hearts[i] = Add<UIGrid>(Node(i == 0 ? "Hearts" : "HeartsBottom", topBar, -250f, -60f * i), "cellWidth", 50f);
			for (int j = 0; j < (i == 0 ? 4 : 6); j++)
			{
				SpriteWidget("Heart" + j, hearts[i].gameObject, j * 50f);
			}
		}
		GameObject chainGauge = Node("ChainGauge", topBar, 0f, -120f);
		GameObject inventory = Node("Inventory", root, -200f, -500f);

		GameObject combo = Node("ComboEffect", root, -600f, 200f);
		// Tween [0] runs from (-600, 200) to (0, 200), and [1] runs back. The next line changes
		// [0] to start at (600, 200), so the effect enters from the right and leaves to the left.
		Tweens<TweenPosition>(combo, new Vector3(0f, 200f, 0f), new Vector3(-600f, 200f, 0f), game, null, null);
		Set(combo.GetComponents<TweenPosition>()[0], "from", new Vector3(600f, 200f, 0f));
		Label("Title", combo, "LOC_CHAIN", 0f, 50f);
		GameObject damage = SpriteWidget("DamageEffect", root).gameObject;
		// Two waiting half-second fades, one from full alpha and one from half alpha.
		Add<TweenAlpha>(damage, "from", 1f, "to", 0f, "duration", 0.5f).enabled = false;
		Add<TweenAlpha>(damage, "from", 0.5f, "to", 0f, "duration", 0.5f).enabled = false;

		GameObject menu = Node("Menu", root);
		GameObject menuFrame = Node("MovementFrame", menu);
		// The menu is active from the start. Its hide tween calls FinishCloseMenu on the game
		// controller.
		Tweens<TweenPosition>(menuFrame, Vector3.zero, kOffScreen, game, null, "FinishCloseMenu");
		Label("Title", menuFrame, "LOC_MENU", 0f, 200f);
		Label("Resume", menuFrame, "LOC_RESUME");
		Label("Exit", menuFrame, "LOC_EXIT", 0f, -100f);
		GameObject quit = Node("QuitConfirmation", root, 0f, 0f, false);
		Label("Question", quit, "LOC_EXITCONFIRM", 0f, 100f);
		Label("Yes", quit, "LOC_YES", -150f);
		Label("No", quit, "LOC_NO", 150f);

		GameObject transition = Node("GameOverTransition", root, 0f, 0f, false);
		GameObject transitionSprite = SpriteWidget("GameOverTransition", Node("GameOverTransitionRoot", transition)).gameObject;
		// Two enabled slides onto the centre, one from each side, each over half a second.
		Add<TweenPosition>(transitionSprite, "from", new Vector3(-640f, 0f, 0f), "duration", 0.5f);
		Add<TweenPosition>(transitionSprite, "from", new Vector3(640f, 0f, 0f), "duration", 0.5f);

		GameObject gameOver = Node("GameOver", root, 0f, 0f, false);
		Label("Title", gameOver, "LOC_GAMEOVER", 0f, 450f);
		Add<GameOverController>(gameOver, "mKillsLabel", Label("Kills", gameOver, null, 0f, 300f), "mHighestComboLabel", Label("HighestCombo", gameOver, null, 0f, 240f),
			"mNumCombosLabel", Label("Combos", gameOver, null, 0f, 180f), "mHighestChainLabel", Label("HighestChain", gameOver, null, 0f, 120f),
			"mFinalScoreLabel", Label("FinalScore", gameOver, null, 0f, 40f), "mDifficultyLabel", Label("Difficulty", gameOver, null, 0f, -20f),
			"mHighScoreLabel", Label("NewBest", gameOver, "LOC_NEWBEST", 0f, -80f));
		string[] keys = { "LOC_RETRY", "LOC_EXIT", "LOC_TWEET", "LOC_FACEBOOK" };
		for (int i = 0; i < keys.Length; i++)
		{
			// Two columns and two rows: RETRY at (-150, -200), EXIT at (150, -200), and the other
			// two 100 lower.
			Label(keys[i].Substring(4), gameOver, keys[i], (i % 2) * 300f - 150f, -200f - (i / 2) * 100f);
		}

		GameObject tutorial = Node("Tutorial", root, 0f, 0f, false);
		Label("Label", tutorial, "LOC_INGAMETUTORIAL", 0f, 300f);
		Label("Close", tutorial, "LOC_CLOSE", 0f, -400f);
		GameObject hand = SpriteWidget("Hand", tutorial).gameObject;
		// With a null target and null names, no callbacks are added here. Tween [0] moves the hand
		// from (-200, 100) to (300, 100).
		Tweens<TweenPosition>(hand, new Vector3(300f, 100f, 0f), new Vector3(-200f, 100f, 0f), null, null, null);
		Add<TutorialController>(tutorial, "mWanLine", SpriteWidget("WanLine", tutorial, 0f, 100f).gameObject, "mNyanLine", SpriteWidget("NyanLine", tutorial, 0f, -100f).gameObject, "mTutorialHand", hand);
		foreach (string line in new string[] { "WanLine", "NyanLine" })
		{
			// This finds the two line sprites made in the arguments above, which fill from 0 once
			// played.
			Add<TweenFill>(tutorial.transform.Find(line).gameObject, "from", 0f).enabled = false;
		}
		// When the hand's first move ends, the tutorial plays Nyan's line.
		hand.GetComponents<TweenPosition>()[0].onFinished.Add(new EventDelegate(tutorial.GetComponent<TutorialController>(), "PlayNyanLine"));

		// The icon's parent is returned, so the asset root is ShowItem with ItemIcon under it.
		GameObject showItem = Engine.BuildAsset(() => SpriteWidget("ItemIcon", Node("ShowItem", null)).transform.parent.gameObject);
		GameObject showLife = Engine.BuildAsset(() =>
		{
			GameObject life = Node("ShowLife", null);
			SpriteWidget("ItemIcon", life);
			for (int i = 1; i < 4; i++)
			{
				// The life flames sit at x 40, 80 and 120 beside the icon.
				SpriteWidget("LifeFlame" + i, life, i * 40f);
			}
			return life;
		});

		Set(game, "mPointsText", Label("Points", topBar, null, 200f));
		Set(game, "mHeartsGrid", hearts[0]);
		Set(game, "mHeartsGridBottom", hearts[1]);
		Set(game, "mEnemyPrefab", Engine.BuildAsset(() =>
		{
			GameObject enemy = WorldSprite("Enemy", null, 0f, 0f, 1f, 1f).gameObject;
			Add<CircleCollider2D>(enemy, "radius", 1f);
			Add<Rigidbody2D>(enemy);
			Add<Animator>(enemy);
			Add<TweenColor>(enemy, "to", Color.red, "duration", 0.5f).enabled = false;
			Add<Enemy>(enemy, "mLight", Add<Light>(Node("Light", enemy)));
			return enemy;
		}));
		Set(game, "mFieldItemPrefab", Engine.BuildAsset(() =>
		{
			GameObject fieldItem = WorldSprite("FieldItem", null, 0f, 0f, 0.8f, 0.8f).gameObject;
			Add<CircleCollider2D>(fieldItem, "radius", 0.4f);
			// A kinematic body, with a radius of 0.4 that matches the 0.8 sprite.
			Add<Rigidbody2D>(fieldItem, "isKinematic", true);
			Add<FieldItem>(fieldItem, "mShowItemEffect", showItem, "mShowLifeEffect", showLife, "mLight", Add<Light>(Node("Light", fieldItem)));
			return fieldItem;
		}));
		Set(game, "mMenuGroup", menu);
		Set(game, "mQuitConfirmationGroup", quit);
		Set(game, "mGameOverTransition", transition);
		Set(game, "mGameOverGroup", gameOver);
		Set(game, "mItemPrefab", Engine.BuildAsset(() =>
		{
			GameObject newItem = SpriteWidget("Item", null).gameObject;
			Add<BoxCollider>(newItem);
			SpriteWidget("ItemBG", newItem);
			Add<Item>(newItem, "mCountLabel", Label("Count", newItem, null, 30f, -30f), "mWanTab", SpriteWidget("WanTab", newItem, 0f, 40f, false).gameObject,
				"mNyanTab", SpriteWidget("NyanTab", newItem, 0f, 40f, false).gameObject);
			return newItem;
		}));
		Set(game, "mInventoryContainer", Add<UIGrid>(inventory, "cellWidth", 120f).gameObject);
		Set(game, "mComboEffect", combo);
		Set(game, "mChainNumber", Label("ChainNumber", combo, null));
		Set(game, "mComboEffectNumber", Label("ComboNumber", combo, null, 0f, -50f));
		// The slider's value is set through its field mValue by name.
		Set(game, "mChainGauge", Add<UISlider>(chainGauge, "mValue", 0f));
		Set(game, "mDamageEffect", damage);
		Set(game, "mTutorial", tutorial);
		Set(game, "mHighScoreEffect", BuildEffect("HighScoreEffect", root, "LOC_NEWBEST"));
		Set(game, "mNewCostumeEffect", BuildEffect("NewCostumeEffect", root, "LOC_NEWCOSTUME"));
		// These effects are inactive objects in the scene, built by BuildEffect rather than as
		// assets.
		Set(game, "mElitePrefab", BuildEffect("EliteEffect", root, "LOC_ELITE"));
		Set(game, "mComboEffectPrefab", Engine.BuildAsset(() =>
		{
			GameObject comboText = Node("ComboText", null);
			Label("Label", comboText, null);
			return comboText;
		}));
		Set(game, "mGameOverCurtain", SpriteWidget("Curtain", gameOver, 0f, 0f));
	}
}
