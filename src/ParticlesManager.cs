/*
 * Holds the soft and hard currency particle objects, found among the children on Awake, and
 * switches both on or off together.
 */
using UnityEngine;

public class ParticlesManager : MonoBehaviour
{
    public UIFakeParticles SoftParticles { get; private set; }
    public UIFakeParticles HardParticles { get; private set; }

    private void Awake()
    {
        // By default only active children are searched, so both must be active at Awake.
        SoftParticles = GetComponentInChildren<SoftCurrencyParticles>();
        HardParticles = GetComponentInChildren<HardCurrencyParticles>();
    }

    public void SetParticlesActive(bool active)
    {
        SoftParticles.gameObject.SetActive(active);
        HardParticles.gameObject.SetActive(active);
    }
}
