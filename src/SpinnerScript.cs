/*
 * Runs the spinner mini-game. Open shows the level object with the chosen sprite and caps its
 * RotateAround at that level's maximum speed, and each tap adds speedUp. Each Update while started
 * shows the speed, plays a loop whose pitch follows the speed, and counts score. Close pays out
 * the score as currency and resets the game.
 */
using UnityEngine;

public class SpinnerScript : MonoBehaviour
{
	public static SpinnerScript Instance;

	public GameObject[] levels;
	public int levelIndex;

	public UI2DSprite spinnerSprite;

	public RotateAround currentRotator;
	public float speedUp = 100;
	public float period;

	public int currentScore;
	public UILabel currentScoreLabel;

	public int[] maxSpeeds;

	public bool isStart;
	
	public UILabel rpmLabel;

	public AudioClip spinSound;

	private bool isSoundPlaying;
	private float rewardTimer;
	private float currentRPM;

	private float newPitch = 1f;

	private void Awake()
	{
		Instance = this;
		// Keeps the screen awake while spinning.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private void Start()
	{
		
	}

	private void Update()
	{
		if(isStart)
		{
			currentRPM = currentRotator.GetSpeed();

			UpdateRewardTimer();
			UpdateRPMLabel();
			UpdateAudio();
		}
	}

	private void UpdateRewardTimer()
	{
		if(currentRotator.play)
		{
			rewardTimer += Time.deltaTime;
			
			// One point per period seconds of spinning; with period 0, a point is added every
			// frame.
			if(rewardTimer >= period)
			{
				rewardTimer = 0;
				currentScore++;
				currentScoreLabel.text = currentScore.ToString();
			}
		}
	}

	private void UpdateRPMLabel()
	{
		rpmLabel.text = currentRPM.ToString("0") + " RPM";
	}

	private void UpdateAudio()
	{
		if(!currentRotator.play && isSoundPlaying)
		{
			BROAudioPlayer.Instance.StopLoopSound(string.Empty);
			isSoundPlaying = false;
		}
		else if(currentRotator.play && !isSoundPlaying)
		{
			BROAudioPlayer.Instance.PlayLoopSound(spinSound, 0, string.Empty);
			isSoundPlaying = true;
		}
		
		if(isSoundPlaying)
		{
			// Pitch scales with speed against the first level's cap; e.g. a cap of 1000 at speed
			// 100 gives pitch 1.
			newPitch = 10f * currentRPM / maxSpeeds[0];
			BROAudioPlayer.Instance.SetLoopPitch(newPitch);
		}
	}

	public void UpdateSpinner()
	{
		// Each tap adds speedUp, and the rotator's maxSpeed clamps the total.
		currentRotator.Play(speedUp);
	}

	public void Open(Sprite spinnerSprite)
	{
		this.spinnerSprite.sprite2D = spinnerSprite;
		Time.timeScale = 1;

		levels[levelIndex].SetActive(true);
		currentRotator = this.spinnerSprite.GetComponentInChildren<RotateAround>();
		currentRotator.SetMaxSpeed(maxSpeeds[levelIndex]);

		levels[levelIndex].SetActive(true);
		isStart = true;
	}

	public void Close()
	{
		// Must run before currentScore is reset, or the payout would be zero.
		SaveRecords();

		isStart = false;
		levels[levelIndex].SetActive(false);
		rewardTimer = 0;
		currentScore = 0;
		currentScoreLabel.text = currentScore.ToString();
		currentRotator.Stop();

		BROAudioPlayer.Instance.StopLoopSound(string.Empty);
		isSoundPlaying = false;
	}

	public void SaveRecords()
	{
		RewardedVideoController.Instance.AddCurrency(currentScore);
	}
}
