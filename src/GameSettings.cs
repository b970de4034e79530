/*
 * Holds the player's sound, music, notification and power-saving choices in a serializable model
 * and applies device settings from them. Either constructor takes a model, loaded by Persistence
 * or given by the caller, and then runs Setup, which sets the screen sleep timeout and picks the
 * frame rate. Each Toggle method writes the model before raising its event, so listeners that read
 * the properties already see the new value. GameSettingsModel can also be rebuilt from a
 * GameSettings and printed as indented JSON.
 */
using System;
using UnityEngine;

public class GameSettings
{
	/// <summary>
	/// A value of -1 asks Unity for the platform's default frame rate instead of a fixed cap.
	/// </summary>
	const int SystemDefaultFPS = -1;
	const int TargetFPS = 60;

	GameSettingsModel settingsModel;

	public GameSettings()
	{
		this.settingsModel = Persistence.LoadSettings();
		this.Setup();
	}

	public GameSettings(GameSettingsModel model)
	{
		this.settingsModel = model;
		this.Setup();
	}

	// Triggers when the user changes the setting in settings screen
	public event Action<bool> OnSoundChange;
	public event Action<bool> OnMusicChange;
	public event Action<bool> OnNotificationChange;
	public event Action<bool> OnPowerSavingChange;

	public bool IsNotificationActive => this.settingsModel.IsNotificationActive;

	public bool IsSoundActive => this.settingsModel.IsSoundActive;

	public bool IsMusicActive => this.settingsModel.IsMusicActive;

	public bool IsPowerSavingActive => this.settingsModel.IsPowerSavingActive;

	private void Setup()
	{
		// Thirty minutes gives 1800 seconds, the time the screen may stay awake without input.
		Screen.sleepTimeout = (int)TimeSpan.FromMinutes(30).TotalSeconds;
		// With power saving on, the platform default rate is used; with it off, 60 frames per
		// second is requested.
		Application.targetFrameRate = this.IsPowerSavingActive ? SystemDefaultFPS : TargetFPS;
	}

	public void ToggleSound(bool active)
	{
		this.settingsModel.IsSoundActive = active;
		this.OnSoundChange?.Invoke(active);
	}

	public void ToggleMusic(bool active)
	{
		this.settingsModel.IsMusicActive = active;
		this.OnMusicChange?.Invoke(active);
	}

	public void ToggleNotification(bool active)
	{
		this.settingsModel.IsNotificationActive = active;
		this.OnNotificationChange?.Invoke(active);
	}

	public void TogglePowerSaving(bool active)
	{
		this.settingsModel.IsPowerSavingActive = active;
		// Applies the new frame rate at once, using the same rule as Setup.
		Application.targetFrameRate = this.IsPowerSavingActive ? SystemDefaultFPS : TargetFPS;
		this.OnPowerSavingChange?.Invoke(active);
	}
}

[Serializable]
public class GameSettingsModel
{
	/// <summary>
	/// Every field starts as true, so a new model has all options switched on.
	/// </summary>
	public bool IsNotificationActive = true;

	public bool IsSoundActive = true;

	public bool IsMusicActive = true;

	public bool IsPowerSavingActive = true;

	public GameSettingsModel() { }

	public GameSettingsModel(GameSettings settings)
	{
		this.IsNotificationActive = settings.IsNotificationActive;
		this.IsSoundActive = settings.IsSoundActive;
		this.IsMusicActive = settings.IsMusicActive;
		this.IsPowerSavingActive = settings.IsPowerSavingActive;
	}

	public override string ToString()
	{
		return JsonUtility.ToJson(this, true);
	}
}
