/*
 * Gives other code one place to reach the music and sound-effect players, which are found among
 * this object's children in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public MusicManager MusicManager { get; private set; }
    public SoundEffectsManager SoundEffectsManager { get; private set; }

    private void Awake()
    {
        MusicManager = GetComponentInChildren<MusicManager>();
        SoundEffectsManager = GetComponentInChildren<SoundEffectsManager>();
    }
}
