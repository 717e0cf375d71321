/*
 * Builds the item pool for every case once at startup from four sprite lists, one per quality, and
 * then serves items from that pool. AwakeInit lists each sprite's index per quality and splits
 * each quality evenly among the cases. It then fills each case's per-quality list, giving each
 * item a running itemID and a random price that is also recorded in newPrice. In random mode all
 * four qualities are drawn without repetition; otherwise only Normal is filled, in sprite order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaseItems : MonoBehaviour
{
	public static CaseItems Instance;

	public GameObject itemPrefab;
	public Cases[] setsItems;
	public Sprite[] typeQuality;

	public List<Sprite> normalItems;
	public List<Sprite> uniqueItems;
	public List<Sprite> rareItems;
	public List<Sprite> epicItems;

	public List<int> normalIndexes;
	[HideInInspector]
	public List<int> uniqueIndexes;
	[HideInInspector]
	public List<int> rareIndexes;
	[HideInInspector]
	public List<int> epicIndexes;

	public bool isRandomItems;

	private int normalSize;
	private int uniqueSize;
	private int rareSize;
	private int epicSize;

	/// <summary>
	/// Running ID shared across all cases and qualities and never reset, so each generated item
	/// gets its own key in newPrice.
	/// </summary>
	private int itemID;

	private Dictionary<int, QualityType> qualityList = new Dictionary<int, QualityType>();
	private List<Item> tmpList = new List<Item>();

	private Dictionary<int, int> newPrice = new Dictionary<int, int>();

	private void Awake()
	{
		AwakeInit();
	}

	private void AwakeInit()
	{
		Instance = this;

		// Maps each quality's int value back to the enum; Add throws if two qualities share a
		// value.
		qualityList.Add((int)QualityType.Normal, QualityType.Normal);
		qualityList.Add((int)QualityType.Unique, QualityType.Unique);
		qualityList.Add((int)QualityType.Rare, QualityType.Rare);
		qualityList.Add((int)QualityType.Epic, QualityType.Epic);

		// Order matters: the index lists and the sizes must be ready before AddItemInCases reads
		// and consumes them.
		FillListIndexAll();
		SetSizeCase();
		AddItemInCases();
	}
	
	private void FillListIndexAll()
	{
		FillListIndexByQuality(normalItems, normalIndexes);
		FillListIndexByQuality(uniqueItems, uniqueIndexes);
		FillListIndexByQuality(rareItems, rareIndexes);
		FillListIndexByQuality(epicItems, epicIndexes);
	}

	private void FillListIndexByQuality(List<Sprite> listItemsByQuality, List<int> listIndexByQuality)
	{
		for(int i = 0; i < listItemsByQuality.Count; ++i)
			listIndexByQuality.Add(i);
	}

	private void SetSizeCase()
	{
		// Dividing two ints already truncates, so FloorToInt changes nothing; e.g. 10 normal
		// sprites over 3 cases gives 3 per case, and one sprite goes to no case. An empty
		// setsItems makes this throw DivideByZeroException.
		normalSize = Mathf.FloorToInt(normalItems.Count / setsItems.Length);
		uniqueSize = Mathf.FloorToInt(uniqueItems.Count / setsItems.Length);
		rareSize = Mathf.FloorToInt(rareItems.Count / setsItems.Length);
		epicSize = Mathf.FloorToInt(epicItems.Count / setsItems.Length);
	}

	private void AddItemInCases()
	{
		for(int indexCase = 0; indexCase < setsItems.Length; indexCase++)
		{
			if(isRandomItems)
			{
				AddRandomItemByType(indexCase, QualityType.Normal, normalItems, normalIndexes, normalSize);
				AddRandomItemByType(indexCase, QualityType.Unique, uniqueItems, uniqueIndexes, uniqueSize);
				AddRandomItemByType(indexCase, QualityType.Rare, rareItems, rareIndexes, rareSize);
				AddRandomItemByType(indexCase, QualityType.Epic, epicItems, epicIndexes, epicSize);
			}
			else
			{
				// Non-random mode fills only Normal, so looking up another quality for these cases
				// finds no entry.
				AddItemByType(indexCase, QualityType.Normal, normalItems, normalIndexes, normalSize);
			}
		}
	}

	private void AddItemByType(int indexCase, QualityType itemQuality, List<Sprite> listItemsByQuality, List<int> listIndexesByQuality, int sizeListItemsByQuality)
	{
		tmpList = new List<Item>();
		for(int i = 0; i < sizeListItemsByQuality; i++)
		{
			Item newItem = new Item();
			newItem.quality = (int)itemQuality;
			newItem.itemID = itemID;
			// Takes the first size indexes, and the RemoveRange below drops them so the next case
			// starts at the following block; e.g. with size 3, case 0 gets sprites 0-2 and case 1
			// gets 3-5.
			newItem.spriteID = listIndexesByQuality[i];

			int newPriceItem = 0;
			if(itemQuality == QualityType.Normal)
			{
				// Int Random.Range excludes its maximum, so prices are 85-155 for Normal, 50-100
				// for Unique, 175-325 for Rare and 250-750 for Epic.
				newPriceItem = 100 + UnityEngine.Random.Range(-15, 56);
			}
			else if(itemQuality == QualityType.Unique)
			{
				newPriceItem = 75 + UnityEngine.Random.Range(-25, 26);
			}
			else if(itemQuality == QualityType.Rare)
			{
				newPriceItem = 250 + UnityEngine.Random.Range(-75, 76);
			}
			else if(itemQuality == QualityType.Epic)
			{
				newPriceItem = 500 + UnityEngine.Random.Range(-250, 251);
			}

			newItem.price = newPriceItem;
			// GetNewPriceItems reads newPrice. Add throws on a repeated itemID, so AwakeInit must
			// run once.
			newPrice.Add(itemID, newPriceItem);

			tmpList.Add(newItem);
			itemID++;
		}

		listIndexesByQuality.RemoveRange(0, sizeListItemsByQuality);
		setsItems[indexCase].items.Add(itemQuality, tmpList);
	}

	private void AddRandomItemByType(int indexCase, QualityType itemQuality, List<Sprite> listItemsByQuality, List<int> index, int size)
	{
		tmpList = new List<Item>();
		for(int i = 0; i < size; i++)
		{
			// Picks a random remaining sprite index, which is removed below, so no sprite repeats
			// across the cases of one quality; size times the case count never exceeds the list
			// length, so the pool cannot run dry.
			int randomIndex = index[UnityEngine.Random.Range(0, index.Count)];
			
			Item newItem = new Item();
			newItem.quality = (int)itemQuality;
			newItem.itemID = itemID;
			newItem.spriteID = randomIndex;

			int newPriceItem = 0;
			if(itemQuality == QualityType.Normal)
			{
				// Upper bounds are exclusive here too: 10-49, 50-99, 100-499 and 500-4999.
				newPriceItem = UnityEngine.Random.Range(10, 50);
			}
			else if(itemQuality == QualityType.Unique)
			{
				newPriceItem = UnityEngine.Random.Range(50, 100);
			}
			else if(itemQuality == QualityType.Rare)
			{
				newPriceItem = UnityEngine.Random.Range(100, 500);
			}
			else if(itemQuality == QualityType.Epic)
			{
				newPriceItem = UnityEngine.Random.Range(500, 5000);
			}

			newItem.price = newPriceItem;
			newPrice.Add(itemID, newPriceItem);

			tmpList.Add(newItem);
			index.Remove(randomIndex);
			itemID++;
		}

		setsItems[indexCase].items.Add(itemQuality, tmpList);
	}

	public void SpawnRandomItem(int caseIndex, UI2DSprite spriteUI)
	{
		GameObject prefab = (GameObject)Instantiate(itemPrefab);
		prefab.GetComponent<RouletteItem>().SetupItem(GetRandomItem(caseIndex, QualityType.Normal));
	}

	public void SpawnRandomItem(int caseIndex, GameObject containerForItem, List<GameObject> rouletteItems)
	{
		// Parents the new object under the container through NGUI and adds it to the caller's
		// list.
		GameObject prefab = NGUITools.AddChild(containerForItem, itemPrefab);
		rouletteItems.Add(prefab);
		prefab.GetComponent<RouletteItem>().SetupItem(GetRandomItem(caseIndex, QualityType.Normal));
	}

	public Item GetRandomItem()
	{
		// Always reads from case 0's Normal items.
		return setsItems[0].items[QualityType.Normal][UnityEngine.Random.Range(0, setsItems[0].items[QualityType.Normal].Count)];
	}

	public Item GetRandomItem(int caseIndex, QualityType quality)
	{
		return setsItems[caseIndex].items[quality][UnityEngine.Random.Range(0, setsItems[caseIndex].items[quality].Count)];
	}

	public void SpawnItemByIndex(int caseIndex, GameObject containerForItem, List<GameObject> rouletteItems, int itemIndex)
	{
		GameObject prefab = NGUITools.AddChild(containerForItem, itemPrefab);
		rouletteItems.Add(prefab);
		prefab.GetComponent<RouletteItem>().SetupItem(GetItemByIndex(caseIndex, QualityType.Normal, itemIndex));
	}

	private Item GetItemByIndex(int caseIndex, QualityType quality, int itemIndex)
	{
		return setsItems[caseIndex].items[quality][itemIndex];
	}

	/// <summary>
	/// Throws KeyNotFoundException for an itemID not generated in this run; InventoryItem calls it
	/// to reprice saved items.
	/// </summary>
	public int GetNewPriceItems(int itemID)
	{
		return newPrice[itemID];
	}

	public Sprite GetSpriteByQuality(int quality, int index)
	{
		if(quality == (int)QualityType.Normal)
			return normalItems[index];

		if(quality == (int)QualityType.Unique)
			return uniqueItems[index];

		if(quality == (int)QualityType.Rare)
			return rareItems[index];

		// Any quality value other than the first three falls through to the epic list.
		return epicItems[index];
	}

	public Sprite GetSpriteByQuality(int index)
	{
		return normalItems[index];
	}
}
