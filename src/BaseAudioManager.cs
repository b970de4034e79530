/*
 * Shared base for the audio players: it caches the AudioSource on the same object in Awake, and
 * subclasses decide through isAudioEnabled and SetSoundActive when that source plays.
 */
using UnityEngine;

public abstract class BaseAudioManager : MonoBehaviour
{
    [SerializeField] protected float volume;

    protected AudioSource audioSource;

    protected virtual bool isAudioEnabled { get; set; }

    protected virtual void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public abstract void SetSoundActive(bool active);

    public void Stop()
    {
        audioSource.Stop();
    }
}
