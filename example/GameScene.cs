using UnityEngine;
using System.Linq;

/// <summary>
/// The game scene as its scene file would hold it: the objects, their scripts and their inspector
/// values, with blank placeholder art (sprites and clips that only have names).
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		// Assets that the scripts copy: kept under an inactive object, so they never play.
		var prefabs = Obj("Prefabs", null);
		prefabs.SetActive(false);
		var rouletteTile = Obj("RouletteTile", prefabs);
		var rouletteItem = rouletteTile.AddComponent<RouletteItem>();
		rouletteItem.itemSprite = rouletteTile.AddComponent<UI2DSprite>();
		rouletteItem.qualitySprite = Add<UI2DSprite>("Quality", rouletteTile);
		var itemTile = Obj("ItemTile", prefabs);
		var inventoryItem = itemTile.AddComponent<InventoryItem>();
		inventoryItem.itemSprite = itemTile.AddComponent<UI2DSprite>();
		inventoryItem.qualitySprite = Add<UI2DSprite>("Quality", itemTile);
		inventoryItem.itemCountLabel = Add<UILabel>("Count", itemTile);
		inventoryItem.itemPriceLabel = Add<UILabel>("Price", itemTile);
		inventoryItem.button = Button("Actions", itemTile, false);
		var caseTile = Obj("CaseTile", prefabs);
		var inventoryCase = caseTile.AddComponent<InventoryCase>();
		inventoryCase.caseSprite = caseTile.AddComponent<UI2DSprite>();
		inventoryCase.caseCountLabel = Add<UILabel>("Count", caseTile);
		inventoryCase.button = Button("Open", caseTile, false);

		var ui = Obj("UI", null);
		var header = Add<UILabel>("Header", ui);
		header.text = "Claw";
		var menu = Obj("Menu", ui, 2000, 0);
		menu.AddComponent<BoxCollider>().size = new Vector3(200, 600, 1);
		var tweenMenu = menu.AddComponent<TweenPosition>();
		tweenMenu.enabled = false;
		var help = Obj("Help", ui);
		Add<UILabel>("Text", help).text = "Sweep the claw, stop it over a prize and catch it. Sell prizes and open cases in the inventory.";

		// The claw machine: the claw sweeps at y 114 over a row of prizes at y -250, with gaps between them.
		var machine = Obj("ClawMachine", ui);
		var clawObject = Obj("Claw", machine, -300, 114);
		var clawSprite = clawObject.AddComponent<UI2DSprite>();
		clawObject.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		var claw = clawObject.AddComponent<CatchScript>();
		claw.catcher = clawObject;
		claw.catchOn = Art("claw_closed");
		claw.catchOff = clawSprite.sprite2D = Art("claw_open");
		claw.machine = Clip("machine");
		claw.moveCather = Tween(clawObject, new Vector2(-300, 114), new Vector2(300, 114), 6f);
		claw.moveDown = Tween(clawObject, new Vector2(-300, 114), new Vector2(-300, -321), 1.5f);
		claw.moveUp = Tween(clawObject, new Vector2(-300, -321), new Vector2(-300, 114), 1.5f);
		claw.moveDown.onFinished = claw.CatcherUp;
		claw.moveUp.onFinished = claw.RestartCather;
		claw.startButton = Button("Start", machine, true).GetComponent<UIButton>();
		claw.stopButton = Button("Stop", machine, true).GetComponent<UIButton>();
		claw.inventButton = Button("ToInventory", machine, true).GetComponent<UIButton>();
		var spinners = Enumerable.Range(0, 5).Select(i =>
		{
			var spinner = Obj("Spinner_" + i, machine, -240 + 120 * i, -250);
			spinner.tag = "Spinner";
			spinner.AddComponent<UI2DSprite>();
			spinner.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
			return spinner.AddComponent<ItemIndexHelper>();
		}).ToArray();

		var roulette = Obj("Roulette", ui);
		var listDrops = Obj("List", roulette);
		listDrops.SetActive(false);
		var scrollBar = Add<UIScrollBar>("Bar", listDrops);
		var rouletteGrid = Add<UIGrid>("Tiles", listDrops);
		var inventoryPanel = Obj("Inventory", ui);
		var inventoryGrid = Add<UIGrid>("Grid", inventoryPanel);
		var shop = Obj("Shop", ui);
		var shopItems = Enumerable.Range(0, 3).Select(i =>
		{
			var shopItem = Add<ShopItem>("Shop_" + i, shop);
			shopItem.itemIndex = i;
			shopItem.shopItemSprite = shopItem.gameObject.AddComponent<UI2DSprite>();
			shopItem.shopItemSprite.sprite2D = Art("case_" + i);
			shopItem.currentQuantity = 2;
			return shopItem;
		}).ToArray();
		var dropPopup = Obj("DropPopup", ui);
		dropPopup.AddComponent<TweenScale>().enabled = false;
		var dropItem = Add<UI2DSprite>("Item", dropPopup);
		var tweenDropItem = dropItem.gameObject.AddComponent<TweenRotation>();
		tweenDropItem.enabled = false;
		var dropItemQuality = Add<UI2DSprite>("Quality", dropPopup);
		dropPopup.SetActive(false);
		var spinnerGame = Obj("SpinnerGame", ui);
		var spinnerSprite = Add<UI2DSprite>("Sprite", spinnerGame);
		var rotor = Add<RotateAround>("Rotor", spinnerSprite.gameObject, 0, 50);
		rotor.target = spinnerSprite.transform;
		rotor.cType = ControlsType.Manual;
		rotor.slowDown = true;
		var scoreLabel = Add<UILabel>("Score", spinnerGame);
		scoreLabel.text = "0";
		var rpmLabel = Add<UILabel>("RPM", spinnerGame);
		spinnerGame.SetActive(false);

		// The managers, on one root that stays active; CaseItems wakes first.
		var game = Obj("Game", null);
		var caseItems = game.AddComponent<CaseItems>();
		caseItems.itemPrefab = rouletteTile;
		caseItems.setsItems = new[] { new Cases(), new Cases(), new Cases() };
		caseItems.normalItems = Art("normal", 9).ToList();
		caseItems.uniqueItems = Art("unique", 3).ToList();
		caseItems.rareItems = Art("rare", 3).ToList();
		caseItems.epicItems = Art("epic", 3).ToList();
		caseItems.typeQuality = new[] { Art("frame_normal"), Art("frame_unique"), Art("frame_rare"), Art("frame_epic") };
		var broGame = game.AddComponent<BROGame>();
		broGame.gameSounds = new[] { Clip("click"), Clip("drop"), Clip("coins") };
		broGame.dropItem = dropItem;
		broGame.tweenDropItem = tweenDropItem;
		broGame.dropItemQuality = dropItemQuality;
		broGame.listDrops = listDrops;
		broGame.dropObject = dropPopup;
		broGame.scrollBar = scrollBar;
		broGame.duration = 4f;
		broGame.containerDropItems = rouletteGrid.gameObject;
		broGame.countItemsInRoulette = 8;
		broGame.indexHelpers = spinners;
		var select = game.AddComponent<BROSelect>();
		select.gameContainer = machine;
		select.helpContainer = help;
		select.rouletteContainer = roulette;
		select.inventoryContainer = inventoryPanel;
		select.toggleTweenMenu = menu.GetComponent<BoxCollider>();
		select.tweenMenu = tweenMenu;
		select.header = header;
		var inventory = game.AddComponent<Inventory>();
		inventory.prefabInventoryItem = itemTile;
		inventory.prefabInventoryCase = caseTile;
		inventory.itemContainer = inventoryGrid.gameObject;
		game.AddComponent<TestXML>();
		game.AddComponent<RewardedVideoController>();
		var audio = game.AddComponent<BROAudioPlayer>();
		audio.soundSource = Add<AudioSource>("Sound", game);
		audio.loopSource = Add<AudioSource>("Loop", game);
		var spinner = game.AddComponent<SpinnerScript>();
		spinner.levels = new[] { spinnerGame };
		spinner.spinnerSprite = spinnerSprite;
		spinner.currentScoreLabel = scoreLabel;
		spinner.rpmLabel = rpmLabel;
		spinner.maxSpeeds = new[] { 1000 };
		spinner.period = 0.5f;
		spinner.spinSound = Clip("spin");

		// A rewarded video pays VideoReward before CatchScript, which subscribes when it wakes, re-checks its button.
		AdMob.OnRewardedVideoShown -= VideoReward;
		AdMob.OnRewardedVideoShown += VideoReward;
	}

	static void VideoReward() => BROGame.Instance.VideoReward();

	static Sprite Art(string name) => new Sprite { name = name };

	static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + "_" + i)).ToArray();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component => Obj(name, parent, x, y).AddComponent<T>();

	static GameObject Button(string name, GameObject parent, bool active)
	{
		var button = Add<UIButton>(name, parent).gameObject;
		button.SetActive(active);
		return button;
	}

	static TweenPosition Tween(GameObject go, Vector2 from, Vector2 to, float duration)
	{
		var tween = go.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}
}
