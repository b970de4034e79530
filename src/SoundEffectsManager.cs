/*
 * Plays short one-shot effects for game events on the shared AudioSource, each checked against the
 * current sound setting when it is requested. The setting's change event only stops playback;
 * turning sound back on needs no action, since later calls read the setting again.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundEffectsManager : BaseAudioManager
{
    [SerializeField] private AudioClip upgradeButtonClip;
    [SerializeField] private AudioClip upgradeButtonShortClip;
    [SerializeField] private AudioClip popUpClip;
    [SerializeField] private AudioClip closePopUpClip;
    [SerializeField] private AudioClip gainSoftClip;
    [SerializeField] private AudioClip gainHardClip;
    [SerializeField] private AudioClip[] minigameCollectClips;
    [SerializeField] private AudioClip launchSequenceClip;
    [SerializeField] private AudioClip assemblyPayloadClip;
    [SerializeField] private AudioClip[] resourceCollectClips;
    [SerializeField] private AudioClip[] timeCollectClips;

    protected override bool isAudioEnabled
    {
        get { return ApplicationSession.Instance.Settings.IsSoundActive; }
    }

    protected virtual void Start()
    {
        ApplicationSession.Instance.Settings.OnSoundChange += SetSoundActive;
    }

    public override void SetSoundActive(bool active)
    {
        if (!active)
        {
            Stop();
        }
    }

    private void PlayOneShot(AudioClip clip)
    {
        PlayOneShot(clip, volume);
    }

    /// <summary>
    /// The volume parameter hides the serialized field, and the one-argument overload passes that
    /// field in.
    /// </summary>
    private void PlayOneShot(AudioClip clip, float volume)
    {
        if (isAudioEnabled)
        {
            audioSource.PlayOneShot(clip, volume);
        }
    }

    public void LaunchRocket()
    {
        // The source is stopped whatever the setting says; only the launch clip itself depends on
        // IsSoundActive.
        audioSource.loop = false;
        audioSource.Stop();
        PlayOneShot(launchSequenceClip);
    }

    public void UpgradeButton()
    {
        PlayOneShot(upgradeButtonClip);
    }

    public void UpgradeButtonShort()
    {
        PlayOneShot(upgradeButtonShortClip);
    }

    public void ShowPopup()
    {
        PlayOneShot(popUpClip);
    }

    public void ClosePopup()
    {
        PlayOneShot(closePopUpClip);
    }

    public void GainSoftCurrency()
    {
        PlayOneShot(gainSoftClip);
    }

    public void GainHardCurrency()
    {
        PlayOneShot(gainHardClip);
    }

    public void AssemblyPayload()
    {
        PlayOneShot(assemblyPayloadClip);
    }

    public void MinigameCollect()
    {
        // Random.Range with int bounds excludes the upper bound, so with three clips the index is
        // 0, 1 or 2. Each array needs at least one clip, because Range(0, 0) yields 0 and indexing
        // an empty array throws.
        PlayOneShot(minigameCollectClips[Random.Range(0, minigameCollectClips.Length)]);
    }

    public void ResourceCollect()
    {
        PlayOneShot(resourceCollectClips[Random.Range(0, resourceCollectClips.Length)]);
    }

    public void TimeCollect()
    {
        PlayOneShot(timeCollectClips[Random.Range(0, timeCollectClips.Length)]);
    }

    public void PlayClip(AudioClip clip)
    {
        // Lets callers play any clip at the default volume, under the same sound-setting check.
        PlayOneShot(clip);
    }
}
