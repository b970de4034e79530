/*
 * Drives the minigame's overlay from RocketLaunchMinigame events. The skip button calls Skip and
 * is shown or hidden as skipping becomes allowed or not. The score text appears when the minigame
 * starts and shows collected over total. Each score change fires the highlight animator's Animate
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketLaunchMinigameUI : MonoBehaviour
{
	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Image scoreHighlight;

	[SerializeField]
	private Button skipButton;

	[SerializeField]
	private RocketLaunchMinigame minigame;

	private Text skipButtonText;

	private float currentAnimationTime;
	private Coroutine highlightAnimation;

	private void Awake()
	{
		this.skipButtonText = this.skipButton.GetComponentInChildren<Text>();
		this.skipButton.onClick.AddListener(this.minigame.Skip);

		this.minigame.OnMinigameReadyToStart += this.StartMinigame;
		this.minigame.OnSkipChanged += this.SetSkipButtonActive;
		this.minigame.OnHardCurrencyCollected += this.UpdateScore;
	}

	private void StartMinigame()
	{
		this.skipButtonText.text = "Skip";
		this.scoreText.gameObject.SetActive(true);
		// Starting from 0 shows the total before any coin is clicked.
		this.UpdateScore(0, this.minigame.TotalCollectiblesToSpawn);
	}

	private void UpdateScore(int current, int total)
	{
		this.scoreText.text = $"{current}/{total}";
		this.AnimateHightlight();
	}

	private void AnimateHightlight()
	{
		this.scoreHighlight.gameObject.SetActive(true);
		this.scoreHighlight.gameObject.GetComponent<Animator>().SetTrigger("Animate");
	}

	private void SetSkipButtonActive(bool active)
	{
		this.skipButton.gameObject.SetActive(active);
	}
}
