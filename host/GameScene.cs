using UnityEngine;
using static Scenes;

/// <summary>
/// The game scene (2): LevelController and the controllers it wires, the player on the island, the
/// jars' spawn points, the field's edges and shore, the prefabs that the controllers pool (fish at
/// their EnemyType slots, weapons at their WeaponType slots, rewards at their RewardType slots,
/// effects) and the in-game GUI. The field runs x -7..7 from y -15 up to the island near y 0; the
/// main camera looks along z from (0,-5,-25). Every trigger carries the numeric tag that the
/// scripts parse: 0 weapon, 1 fish, 2 reward, 3 ultimate, 4 attack range, 5 shore (blowfish burst),
/// 7 ice, 8 edge, 9 enemy weapon.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		GameObject panel = Root();
		GameObject prefabs = Holder(null);

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, -5, -25);
		cam.AddComponent<Camera>().orthographicSize = 10;

		GameObject level = new GameObject("Level");
		LevelController lc = level.AddComponent<LevelController>();
		lc.main = panel;
		lc.cameraShake = cam.AddComponent<CameraShake>();
		lc.treasureControllerRef = level.AddComponent<TreasureController>();
		lc.enemyControllerRef = level.AddComponent<EnemyController>();
		lc.weaponControllerRef = level.AddComponent<WeaponController>();
		lc.guiControllerRef = level.AddComponent<GUIController>();
		lc.fingerManagerRef = level.AddComponent<FingerManager>();
		lc.rewardControllerRef = level.AddComponent<RewardController>();
		lc.animationControllerRef = level.AddComponent<AnimationController>();
		lc.statsControllerRef = level.AddComponent<StatsController>();

		World(level, lc, prefabs);
		lc.playerObj = Player(lc.fingerManagerRef);
		Jars(lc.treasureControllerRef, prefabs);
		Fish(lc.enemyControllerRef, prefabs);
		Weapons(lc.weaponControllerRef, prefabs);
		Rewards(lc.rewardControllerRef, prefabs);
		Transform coinIcon = Gui(lc.guiControllerRef, panel, prefabs);
		Effects(lc.animationControllerRef, level, prefabs, coinIcon);
	}

	/// <summary>
	/// The sea and the island with their animated art, the water current, the side edges that turn
	/// the whale, seastar and eel, and the shore where blowfish burst.
	/// </summary>
	static void World(GameObject level, LevelController lc, GameObject prefabs)
	{
		GameObject world = Obj("World", level);
		UVScroller sea = Obj("Sea", world).AddComponent<UVScroller>();
		sea.render = Model(sea.gameObject, "Water");
		sea.godrayRender = Model(sea.gameObject, "Godrays");
		sea.godrayRender.gameObject.AddComponent<TextureAnimation>();
		TextureSwapper sky = Model(world, "Sky").gameObject.AddComponent<TextureSwapper>();
		sky.textures = new Texture[] { Tex("sky0"), Tex("sky1") };
		GameObject island = Obj("Island", world);
		island.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		Model(island, "Sand").gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		island.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		island.AddComponent<CombineMeshes>();
		GameObject palms = Obj("Palms", world);
		Model(palms, "Palm").gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		palms.AddComponent<MeshMerger>().meshFilters = new MeshFilter[0];

		lc.current = Obj("Current", world);
		lc.waterCurrent = lc.current.AddComponent<WaterCurrent>();
		lc.waterCurrent.leftBubble = Obj("LeftBubble", lc.current);
		lc.waterCurrent.rightBubble = Obj("RightBubble", lc.current);
		lc.waterCurrent.rightBubble.SetActive(false);

		Box(Obj("LeftEdge", world), "8", new Vector3(2, 40, 10)).transform.position = new Vector3(-11, -5, 0);
		Box(Obj("RightEdge", world), "8", new Vector3(2, 40, 10)).transform.position = new Vector3(11, -5, 0);
		Box(Obj("Shore", world), "5", new Vector3(24, 1, 10)).transform.position = new Vector3(0, -0.5f, 0);
	}

	/// <summary>
	/// The player on the island: the throwing hand in the weapons' depth layer, the power particle
	/// that FingerManager shows, and the ultimate's trigger over the whole field.
	/// </summary>
	static GameObject Player(FingerManager finger)
	{
		GameObject go = new GameObject("Player");
		go.transform.position = new Vector3(0, 1, 0);
		Player player = go.AddComponent<Player>();
		player.playerLeftHand = Obj("LeftHand", go);
		player.playerLeftHand.transform.localPosition = new Vector3(0.5f, 0, Utility.WEAPON_Z_INDEX);
		finger.powerParticle = Obj("PowerParticle", player.playerLeftHand);
		player.ultimateAttack = Box(Obj("UltimateAttack", go), "3", new Vector3(30, 24, 10));
		player.ultimateAttack.transform.localPosition = new Vector3(0, -9, 0);
		player.ultimateAttack.SetActive(false);
		return go;
	}

	/// <summary>
	/// Three jar spawn points below the island and the jar prefab with its attack range.
	/// </summary>
	static void Jars(TreasureController treasures, GameObject prefabs)
	{
		GameObject jar = Obj("Jar", prefabs);
		jar.AddComponent<Treasure>();
		Box(Obj("AttackRange", jar), "4", new Vector3(2, 2, 10));
		treasures.treasurePrefab = jar;
		treasures.treasureSpawnPoints = new Transform[3];
		for (int i = 0; i < 3; i++) {
			treasures.treasureSpawnPoints[i] = new GameObject("JarSpawnPoint").transform;
			treasures.treasureSpawnPoints[i].position = new Vector3(-4 + 4 * i, -1.5f, 0);
		}
	}

	/// <summary>
	/// One prefab per kind of fish at the slot of its YELLOW_ type; the colour variants' slots hold
	/// the same prefab (EnemyController reads only their transform). Twelve skins in textures.
	/// </summary>
	static void Fish(EnemyController enemies, GameObject prefabs)
	{
		enemies.textures = new Texture[12];
		for (int i = 0; i < 12; i++) enemies.textures[i] = Tex("fishSkin" + i);
		enemies.enemyPrefabs = new GameObject[50];
		Kind(enemies, FishPrefab<EnemyPlancoAI>(prefabs, "Planco", false), Utility.EnemyType.YELLOW_PLANCO, Utility.EnemyType.ORANGE_PLANCO);
		Kind(enemies, FishPrefab<EnemyBossAI>(prefabs, "MiniBoss", false), Utility.EnemyType.YELLOW_MINIBOSS);
		Kind(enemies, FishPrefab<EnemyPiranhaAI>(prefabs, "Piranha", false), Utility.EnemyType.YELLOW_PIRANHA, Utility.EnemyType.ORANGE_PIRANHA, Utility.EnemyType.PINK_PIRANHA);
		Kind(enemies, FishPrefab<EnemyBlowFishAI>(prefabs, "BlowFish", false), Utility.EnemyType.YELLOW_BLOWFISH, Utility.EnemyType.ORANGE_BLOWFISH, Utility.EnemyType.PINK_BLOWFISH, Utility.EnemyType.GREEN_BLOWFISH);
		Kind(enemies, FishPrefab<EnemyWhaleAI>(prefabs, "Whale", true), Utility.EnemyType.YELLOW_WHALE, Utility.EnemyType.ORANGE_WHALE, Utility.EnemyType.PINK_WHALE);
		Kind(enemies, FishPrefab<EnemySharkAI>(prefabs, "Shark", false), Utility.EnemyType.YELLOW_SHARK, Utility.EnemyType.ORANGE_SHARK, Utility.EnemyType.PINK_SHARK);
		Kind(enemies, FishPrefab<EnemyEelAI>(prefabs, "Eel", false), Utility.EnemyType.YELLOW_ELECTRICEEL, Utility.EnemyType.ORANGE_ELECTRICEEL);
		Kind(enemies, FishPrefab<EnemySeaStarAI>(prefabs, "SeaStar", false), Utility.EnemyType.ORANGE_SEASTAR, Utility.EnemyType.PINK_SEASTAR, Utility.EnemyType.YELLOW_SEASTAR);
	}

	static void Kind(EnemyController enemies, GameObject prefab, params Utility.EnemyType[] types)
	{
		foreach (Utility.EnemyType type in types) enemies.enemyPrefabs[(int)type] = prefab;
	}

	/// <summary>
	/// A fish: Enemy (EnemyWhale with its hats for the whale), the AI of its kind, EnemyAttack,
	/// Health, a tag-1 trigger, and the normal, attacked and killed models.
	/// </summary>
	static GameObject FishPrefab<T>(GameObject prefabs, string name, bool whale) where T : EnemyAI
	{
		GameObject go = Obj(name, prefabs);
		Enemy enemy = whale ? go.AddComponent<EnemyWhale>() : go.AddComponent<Enemy>();
		enemy.enemyAIRef = go.AddComponent<T>();
		enemy.enemyAttackRef = go.AddComponent<EnemyAttack>();
		enemy.enemyHealthRef = go.AddComponent<Health>();
		Ball(go, "1", 0.5f);
		enemy.normalModelMaterial = Model(go, "Normal");
		enemy.attackedModelMaterial = Model(go, "Attacked");
		enemy.deadModelMaterial = Model(go, "Killed");
		enemy.normalModel = enemy.normalModelMaterial.gameObject;
		enemy.attackedModel = enemy.attackedModelMaterial.gameObject;
		enemy.killedModel = enemy.deadModelMaterial.gameObject;
		if (whale) {
			EnemyWhale w = (EnemyWhale)enemy;
			w.hatNormalMaterial = Model(go, "HatNormal");
			w.hatGotHitMaterial = Model(go, "HatGotHit");
			w.hatDeadMaterial = Model(go, "HatDead");
			w.hatNormal = w.hatNormalMaterial.gameObject;
			w.hatGotHit = w.hatGotHitMaterial.gameObject;
			w.hatDead = w.hatDeadMaterial.gameObject;
		}
		return go;
	}

	/// <summary>
	/// weaponPrefabs in WeaponType order: thrown fruit with a gravity rigidbody, the placed shield
	/// and desserts at the spots where they are put (in front of the jars), the enemies' weapons.
	/// </summary>
	static void Weapons(WeaponController weapons, GameObject prefabs)
	{
		weapons.weaponPrefabs = new GameObject[] {
			Thrown<Bullet>(prefabs, "Coconut", 0.4f),
			Thrown<Bullet>(prefabs, "Banana", 0.4f),
			Thrown<Bullet>(prefabs, "Grape", 0.3f),
			Thrown<Weapon>(prefabs, "Pineapple", 1f),
			Placed<Shield>(prefabs, "Watermelon", "0", new Vector3(0, -4.5f, -12), new Vector3(12, 1, 10)),
			Placed<FakeDessert>(prefabs, "DecoyCake", "4", new Vector3(0, -6, -12), new Vector3(2, 2, 10)),
			Placed<Weapon>(prefabs, "SlowDownDessert", "7", new Vector3(0, -8, -12), new Vector3(20, 16, 10)),
			Ball(Obj("EnemyNinja", prefabs), "9", 0.3f).AddComponent<Weapon>().gameObject,
			Ball(Obj("EnemyAxe", prefabs), "9", 0.3f).AddComponent<Weapon>().gameObject,
		};
	}

	static GameObject Thrown<T>(GameObject prefabs, string name, float radius) where T : Weapon
	{
		GameObject go = Ball(Obj(name, prefabs), "0", radius);
		go.AddComponent<T>();
		go.AddComponent<Rigidbody>();
		return go;
	}

	static GameObject Placed<T>(GameObject prefabs, string name, string tag, Vector3 position, Vector3 size) where T : Weapon
	{
		GameObject go = Box(Obj(name, prefabs), tag, size);
		go.transform.position = position;
		go.AddComponent<T>().lifeTime = 10f;
		return go;
	}

	/// <summary>
	/// rewardPrefabs in RewardType order; each reward is its own parent, with its model as child.
	/// </summary>
	static void Rewards(RewardController rewards, GameObject prefabs)
	{
		GameObject coin = RewardPrefab<RewardCoin>(prefabs, "Coin");
		coin.GetComponent<RewardCoin>().particle = Obj("Particle", coin);
		rewards.rewardPrefabs = new GameObject[] {
			coin,
			RewardPrefab<RewardWeapon>(prefabs, "WoodenCrate"),
			RewardPrefab<RewardBomb>(prefabs, "Bomb"),
			RewardPrefab<RewardCake>(prefabs, "Cake"),
			RewardPrefab<RewardCoconut>(prefabs, "CoconutReload"),
		};
	}

	static GameObject RewardPrefab<T>(GameObject prefabs, string name) where T : Reward
	{
		GameObject go = Box(Obj(name, prefabs), "2", new Vector3(1.5f, 1.5f, 10));
		T reward = go.AddComponent<T>();
		go.AddComponent<Animation>();
		reward.parent = go;
		reward.child = Model(go, "Model").gameObject;
		return go;
	}

	/// <summary>
	/// The pooled effects, the crate's item animation and the coin counter's icon that coins fly to.
	/// </summary>
	static void Effects(AnimationController animation, GameObject level, GameObject prefabs, Transform coinIcon)
	{
		animation.shockwaveObj = Obj("Shockwave", prefabs);
		animation.boomObj = Obj("Boom", prefabs);
		animation.hitObj = Obj("Hit", prefabs);
		animation.hitObj2 = Obj("Hit2", prefabs);
		animation.explosionRedObj = Obj("ExplosionRed", prefabs);
		animation.bombExplosionObj = Obj("BombExplosion", prefabs);
		animation.bombExplosionObj.AddComponent<ParticleEmitter>();
		GameObject item = Obj("RandomItem", prefabs);
		item.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		RandomItemAnimation random = item.AddComponent<RandomItemAnimation>();
		random.textures = new Texture[5];
		for (int i = 0; i < 5; i++) random.textures[i] = Tex("w_" + i);
		animation.randomItemAnimationPrefab = item;
		animation.CoinIcon = coinIcon;
		animation.rewardAnimationController = level.AddComponent<RewardAnimationController>();
	}

	/// <summary>
	/// The in-game GUI: health (and pause) top left, score and coins top right, the item slots bottom
	/// left, the ultimate, anger and weapon timer bottom right; the centre text, the bite warning, the
	/// pause screen, the revive/give-up dialog and the summary with its button back to the menu.
	/// Returns the coin counter's icon.
	/// </summary>
	static Transform Gui(GUIController gui, GameObject panel, GameObject prefabs)
	{
		gui.topLeftUI = Obj("TopLeft", panel);
		gui.healthBar = Slider(gui.topLeftUI, "HealthBar");
		gui.healthText = Label(gui.topLeftUI, "HealthText", string.Empty);
		Btn(gui.topLeftUI, "PauseBtn", 18);

		gui.topRightUI = Obj("TopRight", panel);
		gui.comboText = Label(gui.topRightUI, "ComboText", string.Empty);
		gui.scoreNumberText = Label(gui.topRightUI, "Score", "0");
		gui.comboNumberText = Label(gui.topRightUI, "Combo", string.Empty);
		gui.coinText = Label(gui.topRightUI, "Coins", "0");
		Transform coinIcon = Sprite(gui.topRightUI, "CoinIcon", "coin").transform;
		coinIcon.localPosition = new Vector3(12, 4, -18);

		gui.bottomLeftUI = Obj("BottomLeft", panel);
		gui.itemSlots = new UIItemSlotBtn[3];
		for (int i = 0; i < 3; i++) {
			GameObject slot = Obj("ItemSlot" + (i + 1), gui.bottomLeftUI);
			gui.itemSlots[i] = slot.AddComponent<UIItemSlotBtn>();
			gui.itemSlots[i].background = Sprite(slot, "Icon", "s00");
			gui.itemSlots[i].imageBtn = slot.AddComponent<UIImageButton>();
			gui.itemSlots[i].imageBtn.target = gui.itemSlots[i].background;
		}

		gui.bottomRightUI = Obj("BottomRight", panel);
		GameObject ultimate = Btn(gui.bottomRightUI, "UltimateBtn", 19);
		ultimate.AddComponent<UIUltimateBtn>().btn = ultimate.GetComponent<UISprite>();
		gui.ultimateCoconutActive = ultimate.AddComponent<UIImageButton>();
		gui.ultimateBtnParticle = Obj("UltimateParticle", gui.bottomRightUI);
		ultimate.SetActive(false);
		gui.ultimateBtnParticle.SetActive(false);
		gui.angerBar = Slider(gui.bottomRightUI, "AngerBar");
		gui.weaponTimer = Slider(gui.bottomRightUI, "WeaponTimer");
		gui.currentWeaponSprite = Sprite(gui.bottomRightUI, "CurrentWeapon", "w_0");

		gui.centerText = Label(panel, "CenterText", string.Empty);
		gui.playerAttackedWarning = Sprite(panel, "AttackedWarning", "warning").gameObject;
		gui.playerAttackedWarning.AddComponent<FlickingAnimation>();
		gui.playerAttackedWarning.SetActive(false);

		gui.pauseScreenPanel = Obj("PauseScreen", panel);
		Label(gui.pauseScreenPanel, "Desc", "Paused");
		Btn(gui.pauseScreenPanel, "ResumeBtn", 18);
		gui.pauseScreenPanel.SetActive(false);

		gui.dialog = Obj("Dialog", panel);
		Sprite(gui.dialog, "Bg", "dialog");
		Label(gui.dialog, "Desc", "The fish ate your desserts!");
		Btn(gui.dialog, "GiveUpBtn", 3);
		Btn(gui.dialog, "ReviveBtn", 4);
		gui.dialog.SetActive(false);

		gui.summaryScreen = Obj("Summary", panel);
		UIPointsAnimation points = gui.summaryScreen.AddComponent<UIPointsAnimation>();
		points.pointsText = Label(gui.summaryScreen, "Points", string.Empty);
		GameObject stripes = Obj("Stripes", gui.summaryScreen);
		points.textureScroller = stripes.AddComponent<UITextureScroller>();
		points.textureScroller.spriteTarget = stripes.AddComponent<UITiledOffsetSprite>();
		points.shakeAnimation = Obj("Shake", gui.summaryScreen).AddComponent<UIShakeAnimation>();
		points.shakeAnimation.obj = points.shakeAnimation.gameObject;
		UITickAnimation score = Obj("ScoreCount", gui.summaryScreen).AddComponent<UITickAnimation>();
		score.txt = Label(score.gameObject, "Text", string.Empty);
		score.coinAnimation = Obj("CoinCount", gui.summaryScreen).AddComponent<UITickAnimationCoin>();
		score.coinAnimation.txt = Label(score.coinAnimation.gameObject, "Text", string.Empty);
		gui.cardRewardAnimationPanel = Obj("CardReward", gui.summaryScreen);
		gui.cardRewardPrefab = MenuScene.CardPrefab(prefabs);
		gui.summaryScreen.SetActive(false);

		gui.bottomUI = Obj("BottomUI", panel);
		Button(gui.bottomUI, "MenuBtn").AddComponent<UILoadSceneBtn>().scene = Utility.SCENE.Menu;
		gui.bottomUI.SetActive(false);
		return coinIcon;
	}

	static UISlider Slider(GameObject parent, string name)
	{
		UISlider slider = Obj(name, parent).AddComponent<UISlider>();
		slider.foreground = Sprite(slider.gameObject, "Foreground", "bar").transform;
		return slider;
	}

	static GameObject Box(GameObject go, string tag, Vector3 size)
	{
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return go;
	}

	static GameObject Ball(GameObject go, string tag, float radius)
	{
		go.tag = tag;
		SphereCollider ball = go.AddComponent<SphereCollider>();
		ball.isTrigger = true;
		ball.radius = radius;
		return go;
	}
}
