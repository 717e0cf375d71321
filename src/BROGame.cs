/*
 * Runs a case-opening roulette. An OpenCase call fills a scroll container with random items for
 * the chosen case, and Update then eases the scroll bar toward a random stop point. When the bar
 * reaches that point, one more item is appended and taken as the prize. Its sprite is shown and
 * the item goes to the inventory, while TakeItemInInventory later destroys the spawned objects.
 * Awake seeds each index helper with a random item, and Start grants starting currency only while
 * the StartMoneyEarn key is absent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BROGame : MonoBehaviour
{
	public static BROGame Instance;
	
	public AudioClip[] gameSounds;

	public UI2DSprite dropItem;
    public TweenRotation tweenDropItem;
    public UI2DSprite dropItemQuality;

    /// <summary>
    /// Roulette
    /// </summary>
	public GameObject listDrops;
	
	public GameObject dropObject;
    
    public Sprite[] itemSprite;
	
    public UIScrollBar scrollBar;

    public bool isRoulette;

    public float duration;
    private float startTime;
    private float timer = 120f;
    /// <summary>
    /// Scroll bar value where the spin stops, picked between 0.8 and 0.9 on each fill.
    /// </summary>
    private float end;
    private int numberCase;
    public GameObject containerDropItems;

    public int countItemsInRoulette;
	
	public List<GameObject> rouletteItems = new List<GameObject>();

    public int videoReward = 300;
    public int freeReward = 100;
    public int startMoney = 1000;

    public void VideoReward()
    {
        RewardedVideoController.Instance.AddCurrency(videoReward);
    }
    public void FreeReward()
    {
        RewardedVideoController.Instance.AddCurrency(freeReward);
    }

    public ItemIndexHelper[] indexHelpers;

    private void Awake()
	{
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        foreach (ItemIndexHelper ih in indexHelpers)
        {
            GenerateNewSpinner(ih);
        }
    }

    private void GenerateNewSpinner(ItemIndexHelper ih)
    {
        Item itm = CaseItems.Instance.GetRandomItem();
        ih.index = itm.itemID;
        ih.GetComponent<UI2DSprite>().sprite2D = CaseItems.Instance.GetSpriteByQuality(itm.spriteID);
    }
	
	private void Start()
    {
        // The flag is written right after the grant, so later launches skip it.
        if(!PlayerPrefs.HasKey("StartMoneyEarn"))
        {
            RewardedVideoController.Instance.AddCurrency(startMoney, -1);
            PlayerPrefs.SetInt("StartMoneyEarn", 1);
        }
        CatchScript.Instance.StartButtonCheck();

    }
    void Update()
    {
        UpdateTimer();
    }
    void UpdateTimer()
    {
        if (isRoulette)
        {
            if (scrollBar.value < end)
            {
                // SmoothStep clamps t to 0..1, so with duration 5, after 2.5 seconds the value is
                // end times 0.5, and after 5 seconds it equals end, sending the next frame to the
                // stop branch.
                float t = (Time.time - startTime) / duration;
                scrollBar.value = Mathf.SmoothStep(0.0f, end, t);
            }
            else
            {
                RouletteStoped();
            }


        }
    }

    #region Roulette
	public void FillRoulette(int numberCase)
    {
        this.numberCase = numberCase;
        for (int i = 0; i < countItemsInRoulette; i++)
        {
			CaseItems.Instance.SpawnRandomItem(numberCase, containerDropItems, rouletteItems);
		}
        listDrops.SetActive(true);
        scrollBar.value = 0;
        // Stopping short of 1 keeps the stop inside the filled list rather than at its very end.
        end = UnityEngine.Random.Range(0.8f, 0.9f);
        startTime = Time.time;
        containerDropItems.GetComponent<UIGrid>().Reposition();
        isRoulette = true;
	}
	
	/// <summary>
	/// With -1 a random item from the current case is appended; any other index appends that
	/// specific item, passing 0 as the case.
	/// </summary>
	public void RouletteStoped(int index = -1)
    {
        isRoulette = false;
        
        if (index != -1)
        {
            CaseItems.Instance.SpawnItemByIndex(0, containerDropItems, rouletteItems, index);
        }
        else
        {
            CaseItems.Instance.SpawnRandomItem(numberCase, containerDropItems, rouletteItems);
        }
		
        // The prize is read from the last list entry, so this relies on the spawn call above
        // having appended to rouletteItems.
        RouletteItem item = rouletteItems[rouletteItems.Count-1].GetComponent<RouletteItem>();
        dropItem.sprite2D = item.itemSprite.sprite2D;
        Inventory.Instance.AddItemToInventory(item.gameObject);
	}
	
	public void TakeItemInInventory()
    {
		foreach(GameObject g in rouletteItems)
        {
			Destroy(g);
		}
		// Clearing after destroying leaves the next fill with an empty list, so the prize lookup
		// finds the new item.
		rouletteItems.Clear();
	}

    #endregion
	public void CloseDropItem()
    {
		dropObject.SetActive(false);
        // Resetting the tween lets the next ShowDropItem replay the scale animation from its
        // start.
        dropObject.GetComponent<TweenScale>().ResetToBeginning();
	}	
	
	public void ShowDropItem()
    {
		dropObject.SetActive(true);
        dropObject.GetComponent<TweenScale>().enabled = true;
        // gameSounds needs at least two entries.
        BROAudioPlayer.Instance.PlaySound(gameSounds[1]);
    }
    public void OpenCase01()
    {
        FillRoulette(0);
    }
    public void OpenCase02()
    {
        FillRoulette(1);
    }
    public void OpenCase03()
    {
        FillRoulette(2);
    }

    public void OpenCase(int indexCase)
    {
        FillRoulette(indexCase);
    }

    public void SaveGame()
    {
		Inventory.Instance.SaveItemListDB();
	}
}
