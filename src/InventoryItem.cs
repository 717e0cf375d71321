/*
 * Shows one item stack and lets the player sell one unit or open the spinner with it.
 * UpdateItemState picks the sprite list by quality and overwrites price from CaseItems by itemID,
 * so saved items take this run's price. Selling credits the price and lowers the count. An emptied
 * stack is removed from the list and the saved data, and the result is saved.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	private Inventory inventory;

	public Item item;

	public UI2DSprite itemSprite;
	public UI2DSprite qualitySprite;
	public UILabel itemCountLabel;
	public UILabel itemPriceLabel;

	public GameObject button;

	private void Start()
	{
		inventory = Inventory.Instance;
	}

	public void UpdateItemState()
	{
		// typeQuality is indexed by the quality's int value.
		qualitySprite.sprite2D = CaseItems.Instance.typeQuality[item.quality];
		
		if(item.quality == (int)QualityType.Normal)
		{
			itemSprite.sprite2D = CaseItems.Instance.normalItems[item.spriteID];
		}

		if(item.quality == (int)QualityType.Unique)
		{
			itemSprite.sprite2D = CaseItems.Instance.uniqueItems[item.spriteID];
		}

		if(item.quality == (int)QualityType.Rare)
		{
			itemSprite.sprite2D = CaseItems.Instance.rareItems[item.spriteID];
		}

		if(item.quality == (int)QualityType.Epic)
		{
			itemSprite.sprite2D = CaseItems.Instance.epicItems[item.spriteID];
		}

		item.price = CaseItems.Instance.GetNewPriceItems(item.itemID);
		itemPriceLabel.text = item.price.ToString();
		itemCountLabel.text = item.count.ToString();
	}

	public void IncraseCount()
	{
		item.count++;
	}

	public void SellItem()
	{
		BROAudioPlayer.Instance.PlaySound(BROGame.Instance.gameSounds[2]);

		RewardedVideoController.Instance.AddCurrency(item.price);

		// The balance has changed, so the claw's start button is checked again.
		CatchScript.Instance.StartButtonCheck();

		item.count--;

		HideButton();
		UpdateItemState();

		// UpdateItemState above has already run with the lowered count; at zero the object leaves
		// both lists before it is destroyed.
		if(item.count <= 0)
		{
			inventory.inventoryItemsList.Remove(gameObject);
			inventory.itemListDB.Remove(item);
			Destroy(gameObject);
			inventory.itemGrid.repositionNow = true;
		}

		inventory.SaveItemListDB();
	}

	public void ShowButton()
	{
		button.SetActive(true);
		
		if(inventory.lastItem != button)
		{
			inventory.HideLastItemButton();
			inventory.lastItem = button;
		}
	}

	public void HideButton()
	{
		button.SetActive(false);
	}

	public void PlaySpinner()
	{
		HideButton();
		SpinnerScript.Instance.Open(CaseItems.Instance.normalItems[item.spriteID]);
	}
}
