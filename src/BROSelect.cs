/*
 * Switches between the game's UI panels by turning whole container objects on and off, and loads
 * scenes by name. Awake publishes the instance for other scripts, and Start opens on the help
 * panel. When a handler leaves the roulette panel while it is active, it first calls BROGame to
 * move the pending item into the inventory and then hides the roulette.
 */
using UnityEngine;

public class BROSelect : MonoBehaviour
{
	public static BROSelect Instance;

	public GameObject gameContainer;
	public GameObject helpContainer;
	public GameObject rouletteContainer;
	public GameObject inventoryContainer;
	public BoxCollider toggleTweenMenu;
	public UILabel header;

	public TweenPosition tweenMenu;
	public bool menuIsShown;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		ShowHelpContainer();
	}

	/// <summary>
	/// Shows the game and roulette panels together and leaves the inventory panel as it was.
	/// </summary>
	public void ShowGameContainer()
	{
		gameContainer.SetActive(true);
		helpContainer.SetActive(false);
		rouletteContainer.SetActive(true);
	}

	public void ShowHelpContainer()
	{
		gameContainer.SetActive(false);
		helpContainer.SetActive(true);
		rouletteContainer.SetActive(false);
		inventoryContainer.SetActive(false);
	}

	public void ShowCasesContainer()
	{
		inventoryContainer.SetActive(false);
		// Checking activeSelf first means TakeItemInInventory runs only when a roulette is
		// actually open.
		if(rouletteContainer.activeSelf)
		{
			BROGame.Instance.TakeItemInInventory();
			rouletteContainer.SetActive(false);
		}
		header.text = "Cases";
	}

	public void ShowInventoryContainer()
	{
		inventoryContainer.SetActive(true);
		if(rouletteContainer.activeSelf)
		{
			BROGame.Instance.TakeItemInInventory();
			rouletteContainer.SetActive(false);
		}
	}

	public void ShowInfoContainer()
	{
		inventoryContainer.SetActive(false);
		if(rouletteContainer.activeSelf)
		{
			BROGame.Instance.TakeItemInInventory();
			rouletteContainer.SetActive(false);
		}
		header.text = "Info";
	}

	public void ShowCatchContainer()
	{
		rouletteContainer.SetActive(true);
		inventoryContainer.SetActive(false);
	}

	public void HideCatchContainer()
	{
		rouletteContainer.SetActive(false);
		inventoryContainer.SetActive(true);
	}

	public void LoadMenuScene()
	{
		Application.LoadLevel("menu");
	}

	public void LoadGameScene()
	{
		Application.LoadLevel("game");
	}
}
