/*
 * Tests each drive a fresh run of the game through typed commands and check the results in the
 * scene, the coins and the saved Units.xml. Every test gets a new class instance, so the
 * constructor points persistentDataPath at an empty temporary folder before Program.Start, and no
 * save file or preference carries over between tests. The helpers hide the timing: Drop converts a
 * sweep time into claw position, and CatchAPair picks two spinners holding the same item. Logged
 * captures console output, where Debug writes its errors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's game scene with its own save folder and drives it with the typed
/// commands. The claw sweeps 100 units a second from x -300; Spinner_i stands at x -240 + 120 i.
/// </summary>
public class GameTests
{
	readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public GameTests()
	{
		// This must come before Program.Start; otherwise the start money and the save file would
		// be read from the previous folder.
		UnityEngine.Application.persistentDataPath = folder;
		Program.Start();
	}

	static void Play(params string[] lines)
	{
		foreach (var line in lines) Program.Execute(line);
	}

	static string Logged(params string[] lines)
	{
		// Restored in finally, so a command that throws cannot leave later tests writing into a
		// dead StringWriter.
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { Play(lines); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static int Coins => RewardedVideoController.Instance.currency;
	static GameObject Find(string name) => GameObject.Find(name);
	static string Text(string name) => Find(name).GetComponent<UILabel>().text;
	static InventoryItem[] Tiles => Inventory.Instance.inventoryItemsList.Select(t => t.GetComponent<InventoryItem>()).ToArray();
	/// <summary>
	/// Reads the save straight from disk, so assertions check what was written, not what is held in
	/// memory.
	/// </summary>
	string Saved => File.ReadAllText(Path.Combine(folder, "Units.xml"));

	/// <summary>Pays, sweeps for the given seconds, drops, and waits for the claw to come back.</summary>
	static void Drop(float sweep) => Play("Claw MoveCatch", "wait " + (sweep - 0.02f), "Claw CatcherStop", "wait 3.5");

	/// <summary>Catches the first two spinners that hold the same item (five spinners, three items) and returns its itemID.</summary>
	static int CatchAPair()
	{
		CatchScript.Instance.falseChance = 0;
		var ids = BROGame.Instance.indexHelpers.Select(h => h.index).ToList();
		// j is the first index from 1 to 4 whose id already appears earlier, and i is where that
		// id first appears. With five spinners and three items, some id must repeat among the
		// first four. Example: ids 2,0,2,1,0 give j = 2 and i = 0.
		int j = Enumerable.Range(1, 4).First(k => ids.Take(k).Contains(ids[k])), i = ids.IndexOf(ids[j]);
		Play("Game ShowGameContainer");
		// The claw reaches Spinner_i after 60 + 120 i units, which is 0.6 + 1.2 i seconds at 100
		// units a second.
		Drop(0.6f + 1.2f * i);
		// The second sweep starts from where the claw stopped, so 1.2 (j - i) seconds covers the
		// 120 (j - i) units from Spinner_i to Spinner_j.
		Drop(1.2f * (j - i));
		return ids[i];
	}

	[Fact]
	public void StartGrantsStartMoneyOnceLoadsAnEmptyInventoryAndShowsHelp()
	{
		Assert.Equal(1000, Coins);
		Assert.True(CatchScript.Instance.startButton.isEnabled);
		Assert.NotNull(Find("Help"));
		Assert.Null(Find("ClawMachine"));
		Assert.All(BROGame.Instance.indexHelpers, h => Assert.Equal(CaseItems.Instance.normalItems[h.index], h.GetComponent<UI2DSprite>().sprite2D));
		Assert.Empty(Tiles);
		Assert.Contains("ArrayOfItem", Saved);
		// After the reload, coins stay at 1000 - 300 = 700, which shows the start money is granted
		// only once per save folder.
		Play("Game AddCurrency -300", "Game LoadGameScene");
		Assert.Equal(700, Coins);
	}

	[Fact]
	public void ClawPaysCatchesTheSpinnerUnderItAndShowsTheDrop()
	{
		CatchScript.Instance.falseChance = 0;
		int id = BROGame.Instance.indexHelpers[0].index;
		Play("Game ShowGameContainer");
		Drop(0.6f);
		// One drop costs 100, so 1000 becomes 900.
		Assert.Equal(900, Coins);
		Assert.Null(Find("Spinner_0"));
		Assert.Equal(id, Tiles.Single().item.itemID);
		Assert.Contains("<itemID>" + id + "</itemID>", Saved);
		// A y of 114 is where the claw is expected to rest after the 3.5 second return.
		Assert.Equal(114, CatchScript.Instance.transform.localPosition.y);
		Assert.Equal(CaseItems.Instance.normalItems[id], BROGame.Instance.dropItem.sprite2D);
		Assert.NotNull(Find("DropPopup"));
		Assert.True(CatchScript.Instance.startButton.isEnabled);
	}

	[Fact]
	public void ClawComesBackEmptyOnARollUnderFalseChanceAndBetweenSpinners()
	{
		CatchScript.Instance.falseChance = 100;
		Play("Game ShowGameContainer");
		Drop(0.6f);
		Assert.NotNull(Find("Spinner_0"));
		Assert.Equal(CatchScript.Instance.catchOn, Find("Claw").GetComponent<UI2DSprite>().sprite2D);
		CatchScript.Instance.falseChance = 0;
		Drop(0.6f);
		// The first drop left the claw at -240. Another 0.6 seconds moves it 60 units to -180,
		// halfway between Spinner_0 and Spinner_1, so nothing is caught even with falseChance 0.
		// Two paid drops leave 800.
		Assert.Equal(-180, CatchScript.Instance.transform.localPosition.x, 1);
		Assert.Equal(114, CatchScript.Instance.transform.localPosition.y, 1);
		Assert.Equal(800, Coins);
		Assert.Empty(Tiles);
		Assert.Null(Find("DropPopup"));
	}

	[Fact]
	public void RouletteRunsForItsDurationDropsIntoTheInventoryAndClearsOnLeaving()
	{
		Play("Game ShowCatchContainer", "Game OpenCase02", "wait 2");
		// After 2 of the 4.04 seconds waited in all, the scroll bar is expected near the middle of
		// its range.
		Assert.InRange(BROGame.Instance.scrollBar.value, 0.4f, 0.46f);
		Assert.Empty(Tiles);
		Play("wait 2.04");
		Assert.False(BROGame.Instance.isRoulette);
		Assert.Equal(9, BROGame.Instance.rouletteItems.Count);
		Assert.All(BROGame.Instance.rouletteItems, t => Assert.Contains(t.GetComponent<RouletteItem>().item, CaseItems.Instance.setsItems[1].items[QualityType.Normal]));
		// The last tile in the strip is the item that lands in the inventory.
		Assert.Equal(BROGame.Instance.rouletteItems.Last().GetComponent<RouletteItem>().item, Tiles.Single().item);
		Play("Game ShowInventoryContainer");
		Assert.Empty(BROGame.Instance.rouletteItems);
		Assert.Null(Find("RouletteTile(Clone)"));
	}

	[Fact]
	public void DropPopupShowsAndCloses()
	{
		Play("Game ShowDropItem");
		Assert.NotNull(Find("DropPopup"));
		Play("Game CloseDropItem");
		Assert.Null(Find("DropPopup"));
	}

	[Fact]
	public void InventoryStacksByItemIdKeepsOneButtonOpenAndSellsOneUnitAtATime()
	{
		string tile = "Item_0_" + CatchAPair();
		int price = Tiles.Single().item.price;
		// Both catches hold the same itemID, so they stack into one tile with a count of 2.
		Assert.Equal(2, Tiles.Single().item.count);
		Assert.Contains("<count>2</count>", Saved);
		// Opening the tile's button after the case's is expected to close the case's Open button.
		Play("Game ShowInventoryContainer", "Game AddCaseToInventory Shop_0", "Case_0 ShowButton", tile + " ShowButton");
		Assert.Null(Find("Open"));
		Play(tile + " SellItem");
		// 800 is 1000 minus the two drops made by CatchAPair. Each sale adds one unit's price.
		Assert.Equal(800 + price, Coins);
		Assert.Equal("1", Text("Count"));
		Assert.Contains("<count>1</count>", Saved);
		Play(tile + " ShowButton", tile + " SellItem");
		Assert.Equal(800 + 2 * price, Coins);
		Assert.Null(Find(tile));
		Assert.DoesNotContain("<Item>", Saved);
	}

	[Fact]
	public void SaveAndRestartReloadTheTilesAndAnUnreadableFileStartsEmpty()
	{
		int id = CatchAPair();
		Play("Game SaveGame", "Game LoadGameScene", "Game ShowInventoryContainer");
		Assert.Equal(id, Tiles.Single().item.itemID);
		Assert.Equal("2", Text("Count"));
		// Overwriting the save with text that is not XML must make the next load log an error and
		// start with no tiles.
		File.WriteAllText(Path.Combine(folder, "Units.xml"), "not xml");
		Assert.Contains("Error:", Logged("Game LoadGameScene"));
		Assert.Empty(Tiles);
	}

	[Fact]
	public void CaseTileOpensTheRouletteUsesOneUpAndGoesAtZero()
	{
		var shop = Find("Shop_1").GetComponent<ShopItem>();
		Play("Game ShowInventoryContainer", "Game AddCaseToInventory Shop_1");
		// The case tile's count mirrors the shop's currentQuantity, as the change to 3 below
		// shows.
		Assert.Equal("2", Text("Count"));
		shop.currentQuantity = 3;
		Play("Game AddCaseToInventory Shop_1");
		Assert.Equal("3", Text("Count"));
		Assert.Single(Inventory.Instance.inventoryCaseList);
		Play("Case_1 OpenCase");
		Assert.True(BROGame.Instance.isRoulette);
		Assert.NotNull(Find("List"));
		Assert.Equal(2, shop.currentQuantity);
		// Two more opens take the quantity from 2 to 0, and at zero the tile and its list entry
		// are removed.
		Play("Game ShowInventoryContainer", "Case_1 OpenCase", "Game ShowInventoryContainer", "Case_1 OpenCase", "Game ShowInventoryContainer");
		Assert.Equal(0, shop.currentQuantity);
		Assert.Null(Find("Case_1"));
		Assert.Empty(Inventory.Instance.inventoryCaseList);
	}

	[Fact]
	public void SpinnerSpeedsUpToTheLevelMaxEarnsWhileTurningSlowsDownAndCreditsOnClose()
	{
		var spinner = SpinnerScript.Instance;
		var level0 = new GameObject("Level_0");
		level0.SetActive(false);
		// With levelIndex 1, only the second level should show, so Level_0 must stay inactive.
		spinner.levels = new[] { level0, spinner.levels[0] };
		spinner.maxSpeeds = new[] { 1000, 1000 };
		spinner.levelIndex = 1;
		Play("Game OpenCase01", "wait 4.1", "Game ShowInventoryContainer");
		Play(Inventory.Instance.inventoryItemsList[0].name + " PlaySpinner");
		Assert.NotNull(Find("SpinnerGame"));
		Assert.False(level0.activeSelf);
		// Twelve updates bring the speed to 998 RPM, and the loop pitch is expected to be RPM /
		// 100, here 9.98.
		Play(Enumerable.Repeat("Game UpdateSpinner", 12).ToArray());
		Assert.Equal("998 RPM", Text("RPM"));
		Assert.Equal("spin", BROAudioPlayer.Instance.loopSource.clip.name);
		Assert.Equal(9.98f, BROAudioPlayer.Instance.loopSource.pitch, 2);
		// After 12 seconds of slowing down, the score has stopped growing, and the wait of 1
		// second below confirms it stays fixed.
		Play("wait 12");
		int score = int.Parse(Text("Score"));
		Assert.InRange(score, 20, 60);
		Assert.Equal("0 RPM", Text("RPM"));
		Assert.False(BROAudioPlayer.Instance.loopSource.isPlaying);
		Play("wait 1");
		Assert.Equal(score.ToString(), Text("Score"));
		Play("Game Close");
		// The score is credited only on Close, on top of the 1000 start money.
		Assert.Equal(1000 + score, Coins);
		Assert.Null(Find("SpinnerGame"));
	}

	[Fact]
	public void PanelsShowAndHideAndScenesLoadByName()
	{
		string[] panels = { "ClawMachine", "Help", "Roulette", "Inventory" };
		void Shown(string command, string expected)
		{
			Play(command);
			Assert.Equal(expected, string.Join(" ", panels.Where(p => Find(p) != null)));
		}
		Shown("Game ShowGameContainer", "ClawMachine Roulette");
		Shown("Game ShowInventoryContainer", "ClawMachine Inventory");
		Shown("Game ShowCatchContainer", "ClawMachine Roulette");
		Shown("Game HideCatchContainer", "ClawMachine Inventory");
		Shown("Game ShowCasesContainer", "ClawMachine");
		Assert.Equal("Cases", Text("Header"));
		Shown("Game ShowCatchContainer", "ClawMachine Roulette");
		Shown("Game ShowInfoContainer", "ClawMachine");
		Assert.Equal("Info", Text("Header"));
		Shown("Game ShowHelpContainer", "Help");
		var game = BROGame.Instance;
		// "menu" is not registered, so Application.LoadLevel logs an error and the same BROGame
		// stays in place.
		Assert.Contains("Error: Scene 'menu'", Logged("Game LoadMenuScene"));
		Assert.Same(game, BROGame.Instance);
		Shown("Game LoadGameScene", "Help");
		// Loading "game" builds a new scene, so Instance points to a new object.
		Assert.NotSame(game, BROGame.Instance);
	}

	[Fact]
	public void RewardsPayAndTheVideoReChecksTheStartButton()
	{
		// 1000 - 950 leaves 50, below the drop cost of 100, so the start button is disabled and
		// MoveCatch leaves the claw at -300.
		Play("Game AddCurrency -950", "Game ShowGameContainer", "Claw StartButtonCheck", "Claw MoveCatch", "wait 1");
		Assert.False(CatchScript.Instance.startButton.isEnabled);
		Assert.Equal(50, Coins);
		Assert.Equal(-300, CatchScript.Instance.transform.localPosition.x);
		// The video adds 300, to 350, and re-checks the start button, which is then enabled.
		Play("video");
		Assert.Equal(350, Coins);
		Assert.True(CatchScript.Instance.startButton.isEnabled);
		Play("Game FreeReward");
		Assert.Equal(450, Coins);
	}

	[Fact]
	public void CaseTablesHandOutOrderedBlocksOfNormalItemsPricedByQuality()
	{
		var cases = CaseItems.Instance.setsItems;
		for (int c = 0; c < 3; c++)
		{
			// Case c holds IDs 3c to 3c + 2; for example, case 2 holds 6, 7 and 8.
			Assert.Equal(new[] { 3 * c, 3 * c + 1, 3 * c + 2 }, cases[c].items[QualityType.Normal].Select(i => i.spriteID));
			Assert.Equal(new[] { 3 * c, 3 * c + 1, 3 * c + 2 }, cases[c].items[QualityType.Normal].Select(i => i.itemID));
			Assert.All(cases[c].items[QualityType.Normal], i => Assert.InRange(i.price, 85, 155));
			Assert.Single(cases[c].items);
		}
		Assert.Empty(CaseItems.Instance.normalIndexes);
	}

	[Fact]
	public void RandomCaseTablesDrawWithoutRepeatsAndTheirItemsReachTheInventory()
	{
		// Registers a builder for "game" that also turns on isRandomItems, so the LoadGameScene
		// below builds its case tables at random.
		Engine.Register("game", () =>
		{
			GameScene.Build();
			Find("Game").GetComponent<CaseItems>().isRandomItems = true;
		});
		Play("Game LoadGameScene", "Game OpenCase01", "wait 4.1");
		Assert.InRange(Tiles.Single().item.price, 10, 49);
		Assert.Contains("<price>" + Tiles.Single().item.price + "</price>", Saved);
		foreach (QualityType quality in Enum.GetValues(typeof(QualityType)))
		{
			var sprites = CaseItems.Instance.setsItems.SelectMany(c => c.items[quality]).Select(i => i.spriteID).ToList();
			// Within each quality, no sprite appears in two tables or twice in one.
			Assert.Equal(sprites.Count, sprites.Distinct().Count());
			Assert.NotEmpty(sprites);
		}
	}

	[Fact]
	public void RotateAroundTurnsAlwaysInAutoOnlyWhenPlayedInManualAndSlowsToAStop()
	{
		RotateAround Rotor(ControlsType type)
		{
			var rotor = new GameObject("Rotor").AddComponent<RotateAround>();
			rotor.transform.localPosition = new Vector3(10, 0, 0);
			rotor.target = new GameObject("Centre").transform;
			rotor.cType = type;
			rotor.slowDown = type == ControlsType.Manual;
			return rotor;
		}
		RotateAround auto = Rotor(ControlsType.Auto), manual = Rotor(ControlsType.Manual);
		Engine.Run(1);
		// In one second the auto rotor at radius 10 turns 25 degrees, which puts x at 10 cos 25°.
		Assert.Equal(10 * Math.Cos(25 * Math.PI / 180), auto.transform.position.x, 2);
		Assert.Equal(10, manual.transform.position.x, 4);
		manual.SetMaxSpeed(200);
		manual.Play(150);
		// Each Play adds 150, but the speed is capped at the maximum set above, 200.
		manual.Play(150);
		Assert.Equal(200, manual.GetSpeed());
		Engine.Run(1);
		Assert.True(manual.play);
		Assert.NotEqual(10, manual.transform.position.x, 1);
		// By 2.1 seconds the manual rotor has slowed to a stop, and play turns off.
		Engine.Run(1.1f);
		Assert.False(manual.play);
		Assert.Equal(0, manual.GetSpeed());
	}
}
