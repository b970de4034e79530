/*
 * Runs the coin-catching minigame after launch. StartGame makes the camera follow the rocket and
 * prepares it. When the camera's LaunchController reports it is ready, the rocket lifts off, and
 * after a delay Update spawns collectibles just above the screen, moves them down and removes
 * those that have fallen past it. Each click earns hard currency and raises a score event.
 * Skipping either speeds up time before the minigame starts or, once it has started, completes the
 * mission state at once. Both kinds of ending destroy the remaining coins and this object.
 */
using Lormero;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RocketLaunchMinigame : MonoBehaviour
{
	[SerializeField]
	private HardCurrencyCollectible collectible;

	/// <summary>
	/// x and y are the minimum and maximum number of seconds between spawns.
	/// </summary>
	[SerializeField]
	private Vector2 collectibleSpawnIntervalRange;

	[SerializeField]
	private float collectibleFallSpeed;

	[SerializeField]
	private int collectibleHardCurrencyReward;

	[SerializeField]
	private int collectiblesToBeSpawned;

	[SerializeField]
	private float skipTimeScale = 10;

	[SerializeField]
	private float startMinigameDelay = 5;

	private Rocket rocket;
	private Vector2 collectibleSpawnBoundsMin;
	private Vector2 collectibleSpawnBoundsMax;

	private Camera camera;

	private LaunchController launchController;

	private bool minigameReadyToStart;
	private bool minigameEnded;

	private float timeForCoinToLeaveScreen;

	/// <summary>
	/// No coin spawns until game time passes 4 seconds.
	/// </summary>
	private float nextCollectibleSpawnTime = 4;
	private List<HardCurrencyCollectible> activeCollectibles = new List<HardCurrencyCollectible>();

	private bool canSkip = true;

	public event Action OnMinigameReadyToStart;

	public event Action<bool> OnSkipChanged;

	public event HardCurrencyCollectedHandler OnHardCurrencyCollected;

	public int TotalCollectiblesToSpawn { get; private set; }

	public int TotalCollectiblesCollected { get; private set; }

	public bool CanSkip
	{
		get => this.canSkip;
		private set
		{
			this.canSkip = value;
			this.OnSkipChanged?.Invoke(value);
		}
	}

	public delegate void HardCurrencyCollectedHandler(int current, int total);

	public void StartGame(Rocket rocket, Transform platform)
	{
		this.rocket = rocket;

		this.TotalCollectiblesToSpawn = this.collectiblesToBeSpawned;

		this.camera = GameContext.Current.CameraManager.Camera;
		// Spawn x spans 10% to 80% of the screen width, and y is 10 pixels above the top. On a
		// 1000-pixel-wide screen, x runs from 100 to 800.
		this.collectibleSpawnBoundsMax = new Vector2(Screen.width * 0.8f, Screen.height + 10);
		this.collectibleSpawnBoundsMin = new Vector2(Screen.width - Screen.width * 0.9f, Screen.height + 10);

		this.launchController = this.camera.GetComponent<LaunchController>();
		this.launchController.EnableFollow(this.rocket, platform);
		// The launch waits for the camera controller's signal instead of starting here.
		this.launchController.OnReadyToLaunch += this.LaunchRocket;

		rocket.PrepareRocket();
	}

	public void Skip()
	{
		if (!this.CanSkip)
		{
			return;
		}

		this.CanSkip = false;
		// Before the minigame starts, skipping raises the time scale. With a scale of 10, a
		// 5-second startMinigameDelay passes in half a real second, and MinigamePreparation then
		// resets the scale to 1.
		if (this.minigameReadyToStart)
		{
			AnalyticsManager.SkipMinigame();
			this.EndGame(true);
		}
		else
		{
			Time.timeScale = this.skipTimeScale;
		}
		ApplicationSession.Instance.AudioManager.SoundEffectsManager.Stop();
	}

	public void EndGame(bool skip)
	{
		GameContext.Current.Mission.RocketUI.HideFuelGoalUI();
		GameContext.Current.Mission.RocketUI.HideTechGoalUI();
		// Unsubscribing keeps a later ready signal from starting the launch again.
		this.launchController.OnReadyToLaunch -= this.LaunchRocket;

		if (skip)
		{
			// Update would otherwise run once more before the destroy takes effect.
			this.minigameReadyToStart = false;
			// Completing the state here makes Update's state check end the minigame as well, which
			// is why the flag is cleared first.
			GameContext.Current.Mission.CurrentState.CompleteProgress();
			this.DestroyAll();
		}
		else
		{
			// A natural ending waits one fall time so coins still on screen can finish falling
			// before everything is destroyed.
			CoroutineRunner.DelayCall(this, new WaitForSeconds(this.timeForCoinToLeaveScreen), this.DestroyAll);
		}
	}

	private void DestroyAll()
	{
		foreach (HardCurrencyCollectible item in this.activeCollectibles)
		{
			Destroy(item.gameObject);
		}
		Destroy(this.gameObject);
	}

	private void Update()
	{
		if (!this.minigameReadyToStart)
		{
			return;
		}

		// If the mission has left the end state by some other path, the minigame is closed without
		// completing the state that is now current.
		if (GameContext.Current.Mission.CurrentState.State != ObjectiveStateEnum.MissionEndObjectiveState)
		{
			this.minigameReadyToStart = false;
			this.DestroyAll();
			return;
		}

		this.HandleCollectibleSpawn();
		this.EvaluateCollectibles();
	}

	private void HandleCollectibleSpawn()
	{
		// When the count reaches zero the game is marked ended, and the next click or fallen coin
		// calls EndGame.
		if (this.collectiblesToBeSpawned > 0)
		{
			if (Time.time > this.nextCollectibleSpawnTime)
			{
				this.nextCollectibleSpawnTime = Time.time + UnityEngine.Random.Range(this.collectibleSpawnIntervalRange.x, this.collectibleSpawnIntervalRange.y);
				this.collectiblesToBeSpawned--;
				this.SpawnCollectible();
			}
		}
		else
		{
			this.minigameEnded = true;
		}
	}

	private void SpawnCollectible()
	{
		// Keeping world position while parenting to the rocket means coins rise with it while also
		// falling on their own.
		HardCurrencyCollectible newCollectible = Instantiate(this.collectible, this.rocket.transform, true);
		newCollectible.SpawnTime = Time.time;
		Vector3 spawnPosition = VectorExtensions.RandomRange(this.collectibleSpawnBoundsMin, this.collectibleSpawnBoundsMax);
		// The camera-to-rocket distance is used as screen depth so the point lands at the rocket's
		// depth. z is then moved to the minimum z of the rocket's bounds.
		spawnPosition.z = (this.rocket.transform.position - this.camera.transform.position).magnitude;
		Vector3 finalSpawnPosition = this.camera.ScreenToWorldPoint(spawnPosition);
		finalSpawnPosition.z = this.rocket.CalculateRocketBounds().min.z;
		newCollectible.transform.position = finalSpawnPosition;
		this.activeCollectibles.Add(newCollectible);
		newCollectible.OnClick += this.OnCollectibleClick;
	}

	private void OnCollectibleClick(HardCurrencyCollectible collectible)
	{
		ApplicationSession.Instance.User.HardCurrencyManager.Earn(this.collectibleHardCurrencyReward, HardCurrencyEarnSource.Minigame);

		// The pre-increment reports the new count, for example 3 of 10 after the third click.
		this.OnHardCurrencyCollected?.Invoke(++this.TotalCollectiblesCollected, this.TotalCollectiblesToSpawn);
		this.activeCollectibles.Remove(collectible);

		if (this.minigameEnded)
		{
			this.EndGame(false);
		}
	}

	private void EvaluateCollectibles()
	{
		var cameraDistance = (this.rocket.transform.position - this.camera.transform.position).magnitude;
		var screenBoundsTop = this.camera.ScreenToWorldPoint(new Vector3(0, Screen.height, cameraDistance));
		var screenBoundsBottom = this.camera.ScreenToWorldPoint(new Vector3(0, 0, cameraDistance));

		// Fall time is the visible world height divided by the fall speed: 20 units at 4 units per
		// second gives 5 seconds.
		this.timeForCoinToLeaveScreen = (screenBoundsTop.y - screenBoundsBottom.y) / this.collectibleFallSpeed;

		// Iterates backwards because items are removed during the loop.
		for (int i = this.activeCollectibles.Count - 1; i >= 0; i--)
		{
			HardCurrencyCollectible collectible = this.activeCollectibles[i];

			if (Time.time - collectible.SpawnTime > this.timeForCoinToLeaveScreen)
			{
				this.activeCollectibles.Remove(collectible);
				Destroy(collectible.gameObject);

				if (this.minigameEnded)
				{
					this.EndGame(false);
				}
			}
			else
			{
				collectible.transform.Translate(new Vector3(0, -this.collectibleFallSpeed * Time.deltaTime, 0));
			}
		}
	}

	private void LaunchRocket()
	{
		this.CanSkip = false;
		this.StartCoroutine(this.MinigamePreparation());
	}

	private System.Collections.IEnumerator MinigamePreparation()
	{
		// The rocket lifts off now. Collectibles appear only after startMinigameDelay, when the
		// time scale returns to 1 and skipping is allowed again.
		this.rocket.LaunchRocket();
		yield return new WaitForSeconds(this.startMinigameDelay);
		Time.timeScale = 1;
		this.CanSkip = true;
		this.minigameReadyToStart = true;

		this.OnMinigameReadyToStart?.Invoke();
		GameContext.Current.Mission.RocketUI.ShowHardCurrency();
	}
}
