/*
 * Runs one claw-machine round. MoveCatch charges 100 currency and starts the claw sliding
 * sideways, and CatcherStop freezes it and drops it after 0.3 seconds. Touching a Spinner-tagged
 * object decides whether the grab holds, and then the claw rises. RestartCather ends the round,
 * asks BROGame to show the dropped item if the grab held, and re-enables the buttons. isEmpty and
 * rnd carry the outcome of the grab from the trigger to RestartCather.
 */
using UnityEngine;
using System.Collections;

public class CatchScript : MonoBehaviour
{
	public static CatchScript Instance;

	public TweenPosition moveCather;
	public TweenPosition moveDown;
	public TweenPosition moveUp;
	public GameObject flag1;
	public GameObject flag2;
	public GameObject flag3;

	public Sprite catchOn;
	public Sprite catchOff;

	public GameObject Item;

	public GameObject WinConteiner;
	public GameObject ItemPrize;
	public AudioClip machine;

	public GameObject catcher;
	
	public UIButton stopButton;
	public UIButton startButton;
	public UIButton inventButton;
	
	public bool isStart;

	public int falseChance = 15;

	private int rnd;

	private bool isEmpty = true;

	private void OnEnable()
	{
		// Rechecks the start button after each rewarded video is shown, since the balance may have
		// changed; the handler is removed again in OnDisable.
		AdMob.OnRewardedVideoShown += StartButtonCheck;
	}
		
	private void OnDisable()
	{
		AdMob.OnRewardedVideoShown -= StartButtonCheck;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		stopButton.isEnabled = false;
	}

	public void StartButtonCheck()
	{
		if(!RewardedVideoController.Instance.CanBuy(100))
		{
			startButton.isEnabled = false;
		}
		else
		{
			startButton.isEnabled = true;
		}
	}

	private void Update()
	{
		
	}

	public void MoveCatch()
	{
		if(RewardedVideoController.Instance.CanBuy(100))
		{
			RewardedVideoController.Instance.AddCurrency(-100);
			isStart = true;

			// Reset each round so that an earlier catch cannot trigger a drop again.
			isEmpty = true;
			moveUp.ResetToBeginning();
			moveDown.ResetToBeginning();

			GetComponent<UI2DSprite>().sprite2D = catchOff;
			moveCather.enabled = true;
			moveCather.PlayForward();
			stopButton.isEnabled = true;
			startButton.isEnabled = false;

			BROAudioPlayer.Instance.PlayLoopSound(machine, 0, string.Empty);
		}
	}

	public void CatcherStop()
	{
		moveCather.enabled = false;
		// The drop runs from y 114 down to y -321 at the claw's current x.
		moveDown.from = new Vector2(catcher.transform.localPosition.x, 114);
		moveDown.to = new Vector2(catcher.transform.localPosition.x, -321);
		
		stopButton.isEnabled = false;
		inventButton.isEnabled = false;

		BROAudioPlayer.Instance.StopLoopSound(string.Empty);

		StartCoroutine(MoveDown());
	}

	public void CatcherUp()
	{
		moveUp.from = new Vector2(catcher.transform.localPosition.x, catcher.transform.localPosition.y);
		moveUp.to = new Vector2(catcher.transform.localPosition.x, 114);
		moveUp.enabled = true;
	}

	public void RestartCather()
	{
		if(!isEmpty && rnd >= falseChance)
		{
			BROGame.Instance.ShowDropItem();
		}

		moveCather.enabled = false;
		isStart = false;

		inventButton.isEnabled = true;
		StartButtonCheck();

		BROAudioPlayer.Instance.StopLoopSound(string.Empty);
	}

	private IEnumerator MoveDown()
	{
		yield return new WaitForSeconds(0.3f);
		moveDown.enabled = true;
		moveDown.PlayForward();
		
		BROAudioPlayer.Instance.PlayLoopSound(machine, 0, string.Empty);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Spinner"))
		{
			// rnd is 0-99, so with falseChance 15 the grab holds for 85 of the 100 values (15-99)
			// and slips for 0-14.
			rnd = Random.Range(0, 100);
			GetComponent<UI2DSprite>().sprite2D = catchOn;
			if(rnd >= falseChance)
			{
				BROGame.Instance.RouletteStoped(col.GetComponent<ItemIndexHelper>().index);
				Destroy(col.gameObject);
				isEmpty = false;
			}
			// Stops the descent at the point of contact and starts the rise from there.
			moveDown.enabled = false;
			CatcherUp();
		}
	}
}
