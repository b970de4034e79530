/*
 * A Toggle carrying an integer value; while it is on, it swaps in a selected sprite. It resets its
 * graphic's alpha to 1 at start, on enable and on every change, so the graphic stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValuedToggle : Toggle
{
	/// <summary>
	/// UpgradeUI reads -1 as the maximum number of affordable levels.
	/// </summary>
	public int value;

	[SerializeField]
	private Sprite selectedSprite;

	private Image targetImage;

	protected override void Start()
	{
		base.Start();
		targetImage = (Image)graphic;
		onValueChanged.AddListener(OnValueChange);
		graphic.canvasRenderer.SetAlpha(1f);
		OnValueChange(this.isOn);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		graphic.canvasRenderer.SetAlpha(1f);
	}

	private void OnValueChange(bool enabled)
	{
		targetImage.overrideSprite = enabled ? selectedSprite : null;
		graphic.canvasRenderer.SetAlpha(1f);
	}
}
