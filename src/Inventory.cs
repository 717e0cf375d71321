/*
 * Keeps the player's item stacks and cases as NGUI grid children and saves the item list through
 * TestXML. Items are merged by itemID: a repeat raises the count of the existing stack, while a
 * new item is added to itemListDB and spawned. Each item added is saved at once; cases are only
 * shown and are not saved here. lastItem holds the one visible action button shared by the item
 * and case cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
	public static Inventory Instance;

	public GameObject prefabInventoryCase;
	public GameObject prefabInventoryItem;
	public GameObject itemContainer;

	public List<GameObject> inventoryCaseList;
	public List<GameObject> inventoryItemsList;

	public List<Item> itemListDB = new List<Item>();

	public UIGrid itemGrid;

	public GameObject lastItem;

	private void Awake()
	{
		Instance = this;

		if(itemGrid == null)
		{
			itemGrid = itemContainer.GetComponent<UIGrid>();
		}
	}

	private void Start()
	{
		// Runs in Start, after every Awake, so TestXML's file path and the CaseItems price table
		// are already set.
		LoadItemListDB();
	}

	public void AddItemToInventory(GameObject dropItem)
	{
		bool notSpawn = false;
		Item item = dropItem.GetComponent<RouletteItem>().item;

		if(inventoryItemsList.Count > 0)
		{
			foreach(GameObject listItem in inventoryItemsList)
			{
				InventoryItem inventoryItem = listItem.GetComponent<InventoryItem>();
				if(inventoryItem.item.itemID == item.itemID)
				{
					inventoryItem.IncraseCount();
					inventoryItem.UpdateItemState();
					notSpawn = true;
					break;
				}
			}

			if(!notSpawn)
			{
				// Only a new stack enters itemListDB; for a repeat, the count is kept on the
				// existing stack's item.
				itemListDB.Add(item);
				SpawnItem(item);
			}
		}
		else
		{
			itemListDB.Add(item);
			SpawnItem(item);
		}

		itemGrid.repositionNow = true;
		SaveItemListDB();
	}

	public void AddCaseToInventory(ShopItem shopItem)
	{
		bool notSpawn = false;
		if(inventoryCaseList.Count > 0)
		{
			foreach(GameObject listCase in inventoryCaseList)
			{
				InventoryCase inventoryCase = listCase.GetComponent<InventoryCase>();
				// Cases are matched by shop index; a match only refreshes the label, because the
				// quantity is read from shopItem.
				if(inventoryCase.shopItem.itemIndex == shopItem.itemIndex)
				{
					inventoryCase.UpdateItemState();
					notSpawn = true;
					break;
				}
			}

			if(!notSpawn)
			{
				SpawnCase(shopItem);
			}
		}
		else
		{
			SpawnCase(shopItem);
		}

		itemGrid.repositionNow = true;

		BROAudioPlayer.Instance.PlaySound(BROGame.Instance.gameSounds[2]);
	}

	private void SpawnItem(Item item)
	{
		GameObject dropItem = NGUITools.AddChild(itemContainer, prefabInventoryItem);
		InventoryItem newItem = dropItem.GetComponent<InventoryItem>();
		newItem.item = item;
		// Raises the count by one for a fresh drop; the loading path skips this because the saved
		// count is already restored.
		newItem.IncraseCount();
		newItem.UpdateItemState();
		dropItem.name = "Item_" + newItem.item.quality.ToString() + "_" + newItem.item.itemID.ToString();
		inventoryItemsList.Add(dropItem);
	}

	private void SpawnItemLoadDB(Item item)
	{
		GameObject dropItem = NGUITools.AddChild(itemContainer, prefabInventoryItem);
		InventoryItem newItem = dropItem.GetComponent<InventoryItem>();
		newItem.item = item;
		newItem.UpdateItemState();
		dropItem.name = "Item_" + newItem.item.quality.ToString() + "_" + newItem.item.itemID.ToString();
		inventoryItemsList.Add(dropItem);
	}

	public void SpawnCase(ShopItem shopItem)
	{
		if(prefabInventoryCase != null)
		{
			GameObject dropCase = NGUITools.AddChild(itemContainer, prefabInventoryCase);
			InventoryCase newCase = dropCase.GetComponent<InventoryCase>();
			newCase.shopItem = shopItem;
			newCase.UpdateItemState();
			dropCase.name = "Case_" + shopItem.itemIndex.ToString();
			inventoryCaseList.Add(dropCase);
			itemGrid.repositionNow = true;
		}
	}

	public void SaveItemListDB()
	{
		TestXML.Instance.SaveDB(itemListDB);
	}

	public void LoadItemListDB()
	{
		itemListDB = TestXML.Instance.LoadDB();
		foreach(Item item  in itemListDB)
		{
			// Rebuilds one cell per saved entry and keeps its stored count.
			SpawnItemLoadDB(item);
		}
		itemGrid.repositionNow = true;
	}

	public void HideLastItemButton()
	{
		// Hides the action button of the previously selected cell so that only one is shown.
		if(lastItem != null)
		{
			lastItem.SetActive(false);
		}
	}
}
