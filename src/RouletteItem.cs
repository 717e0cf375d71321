/*
 * Holds the item that a roulette cell represents and shows its sprite, looked up by quality and
 * spriteID.
 */
using UnityEngine;

public class RouletteItem : MonoBehaviour 
{
	public Item item;

	public UI2DSprite itemSprite;
	public UI2DSprite qualitySprite;

	public void SetupItem(Item newItem)
	{
		item = newItem;
		itemSprite.sprite2D = CaseItems.Instance.GetSpriteByQuality(item.quality, item.spriteID);
	}
}
