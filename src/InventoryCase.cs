/*
 * Shows one owned case with its remaining quantity and, when opened, starts a claw round for it;
 * the cell is destroyed once the quantity reaches zero.
 */
using UnityEngine;

public class InventoryCase : MonoBehaviour
{
	private Inventory inventory;

	public ShopItem shopItem;

	public UI2DSprite caseSprite;
	public UILabel caseCountLabel;

	public GameObject button;

	private void Start()
	{
		inventory = Inventory.Instance;
	}

	public void UpdateItemState()
	{
		caseSprite.sprite2D = shopItem.shopItemSprite.sprite2D;
		caseCountLabel.text = shopItem.currentQuantity.ToString();
	}

	public void OpenCase()
	{
		BROSelect.Instance.ShowCatchContainer();
		// Turns off the menu toggle's collider so the menu cannot be opened during the round.
		BROSelect.Instance.toggleTweenMenu.enabled = false;
		BROGame.Instance.FillRoulette(shopItem.itemIndex);
		HideButton();
		shopItem.UseItem();
		UpdateItemState();

		if(shopItem.currentQuantity <= 0)
		{
			inventory.inventoryCaseList.Remove(gameObject);
			Destroy(gameObject);
			inventory.itemGrid.repositionNow = true;
		}
	}

	public void ShowButton()
	{
		button.SetActive(true);

		// Makes this button the only visible action button.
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
}
