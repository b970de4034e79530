/*
 * Plays one looping music clip and follows the music setting, stopping or restarting when that
 * setting changes.
 */
using UnityEngine;

public class MusicManager : BaseAudioManager
{
    [SerializeField] private AudioClip musicClip;

    protected override bool isAudioEnabled
    {
        get { return ApplicationSession.Instance.Settings.IsMusicActive; }
    }

    protected virtual void Start()
    {
        var settingsManager = ApplicationSession.Instance.Settings;
        settingsManager.OnMusicChange += SetSoundActive;

        PlayMusic();
    }

    public override void SetSoundActive(bool active)
    {
        if (!active)
        {
            Stop();
        }
        else
        {
            // PlayMusic checks IsMusicActive again, so this restarts the music only if the setting
            // already reads true when the event fires.
            PlayMusic();
        }
    }

    public void PlayMusic()
    {
        if (!isAudioEnabled)
        {
            return;
        }

        audioSource.clip = musicClip;
        audioSource.volume = volume;
        audioSource.loop = true;
        audioSource.Play();
    }
}
