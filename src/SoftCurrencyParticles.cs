/*
 * Points soft-currency fly-to particles at the mission's soft-currency icon, which is looked up on
 * first read and cached, and looked up again while it is still null.
 */
using UnityEngine;

public class SoftCurrencyParticles : UIFakeParticles
{
    public override Transform Destination
    {
        get
        {
            if (_destination == null)
            {
                _destination = GetDestination();
            }
            
            // Every read also moves the shine object onto the icon and switches it off, so it
            // waits at the icon.
            if (_destination != null && _shineOnDie != null)
            {
                _shineOnDie.transform.position = _destination.position;
                _shineOnDie.SetActive(false);
            }
            
            return _destination;
        }
    }

    private Transform GetDestination() => GameContext.Current.Mission.RocketUI.SoftCurrencyUI.CurrencyIcon.transform;
}
