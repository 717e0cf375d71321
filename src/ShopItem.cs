using UnityEngine;

/// <summary>
/// A case that the player holds. InventoryCase shows its sprite and quantity.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public int itemIndex;
	public UI2DSprite shopItemSprite;
	public int currentQuantity;

	public void UseItem()
	{
		currentQuantity--;
	}
}
