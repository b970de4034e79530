/*
 * Drives a character's Animator and its particle and package attachments. Walk, Load, Work and
 * Idle each pick a random state name from the matching serialized array, cross-fade to it over 0.1
 * s, and then call Working to start or stop the cargo effects. Work can set _wait for _workTime
 * seconds, and during that time Walk, Load and any Idle call without force are ignored. Effects
 * and packages show fuel or resource variants by comparing the mission's current objective state
 * with FuelObjectiveState. Manage starts a loop that picks a new idle animation every 2–5 seconds.
 */
using System.Collections;
using UnityEngine;

public class AnimateChar : MonoBehaviour
{
    [Header("Animation Names")]
    [SerializeField]
    private string[] _walk;
    [SerializeField]
    private string[] _load;
    [SerializeField]
    private string[] _loadedWalk;
    [SerializeField]
    private string[] _idle;
    [SerializeField]
    private string[] _work;
    [SerializeField]
    private bool _forceWorkTime;
    [SerializeField]
    private float _workTime;
    [Header("Attachments")]
    [SerializeField]
    private ParticleSystem _boostParticle;
    [SerializeField]
    private ParticleSystem _workComplete;
    [SerializeField]
    private ParticleSystem _workingResources;
    [SerializeField]
    private ParticleSystem _workingFuel;
    [SerializeField]
    private ParticleSystem _resourcesCargo;
    [SerializeField]
    private ParticleSystem _fuelCargo;
    [SerializeField]
    private GameObject[] _resourcesPackage;
    [SerializeField]
    private GameObject[] _fuelPackage;
    /// <summary>
    /// Set to true only while ForceWait runs; it blocks Walk, Load and Idle without force, but Work
    /// itself is never blocked.
    /// </summary>
    private bool _wait;
    /// <summary>
    /// Manage sets this flag, and ChangeAnim keeps looping while it stays true.
    /// </summary>
    private bool _isManaging;

    private Animator _animator;
    /// <summary>
    /// Fetches the Animator on first use and caches it; Unity's == null is also true for a
    /// destroyed component, so it is fetched again then.
    /// </summary>
    private Animator Animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }

    public void Walk(bool loaded)
    {
        if (_wait) return;
        if (loaded)
        {
            // The int overload of Random.Range excludes the upper bound, so a length of 3 yields
            // index 0, 1 or 2; each animation array needs at least one name.
            Animator.CrossFade(_loadedWalk[Random.Range(0, _loadedWalk.Length)], 0.1f);
            Packages(true);
        }
        else
        {
            Animator.CrossFade(_walk[Random.Range(0, _walk.Length)], 0.1f);
            Packages(false);
        }
        // Stops every cargo and working particle, because the character is moving rather than
        // working.
        Working(false);
    }

    /// <summary>
    /// Hides every package, then, if show is true, activates one random package of the current
    /// phase's kind; an empty array shows nothing.
    /// </summary>
    void Packages(bool show)
    {
        foreach (var fPackage in _fuelPackage)
        {
            fPackage.SetActive(false);
        }
        foreach (var rPackage in _resourcesPackage)
        {
            rPackage.SetActive(false);
        }
        if (!show) return;

        var state = GameContext.Current.Mission.CurrentState.State;
        // From the fuel phase onward fuel visuals replace resource visuals.
        if (state >= ObjectiveStateEnum.FuelObjectiveState)
        {
            if (_fuelPackage.Length > 0)
            {
                int fuelPackageIndex = Random.Range(0, _fuelPackage.Length);
                _fuelPackage[fuelPackageIndex].SetActive(true);
            }
        }
        else
        {
            if (_resourcesPackage.Length > 0)
            {
                int resourcesPackageIndex = Random.Range(0, _resourcesPackage.Length);
                _resourcesPackage[resourcesPackageIndex].SetActive(true);
            }
        }
    }

    public void Load()
    {
        if (_wait) return;
        Animator.CrossFade(_load[Random.Range(0, _load.Length)], 0.1f);
        Working(false);
    }

    public void Work()
    {
        // Not gated by _wait, so work can always interrupt the other animations.
        Animator.CrossFade(_work[Random.Range(0, _work.Length)], 0.1f);
        Working(true);
        if (_forceWorkTime)
        {
            // Starts the window during which other animation requests are dropped.
            StartCoroutine(ForceWait(_workTime));
        }
    }

    public void WorkComplete()
    {
        if (_workComplete != null) _workComplete.Play();
    }

    public void Idle(bool force = false)
    {
        // Idle(true) overrides the forced work window.
        if (_wait && !force) return;
        Animator.CrossFade(_idle[Random.Range(0, _idle.Length)], 0.1f);
        Working(false);
    }

    /// <summary>
    /// To use when character is in a boost area
    /// </summary>
    public void Manage()
    {
        _isManaging = true;
        StartCoroutine(ChangeAnim());
    }

    public void Boost(bool enable)
    {
        if (enable)
        {
            _boostParticle.Play();
        }
        else
        {
            _boostParticle.Stop();
        }
    }

    /// <summary>
    /// When work is true, plays the cargo and working particles for the current phase and hides the
    /// packages; when false, stops all four particles whatever the phase. Unassigned particles are
    /// skipped.
    /// </summary>
    void Working(bool work)
    {
        if (work)
        {
            var state = GameContext.Current.Mission.CurrentState.State;
            if (state >= ObjectiveStateEnum.FuelObjectiveState)
            {
                if (_fuelCargo != null)
                    _fuelCargo.Play();
                if (_workingFuel != null)
                    _workingFuel.Play();
            }
            else
            {
                if (_resourcesCargo != null)
                    _resourcesCargo.Play();
                if (_workingResources != null)
                    _workingResources.Play();
            }
            Packages(false);
        }
        else
        {
            if (_fuelCargo != null)
                _fuelCargo.Stop();
            if (_resourcesCargo != null)
                _resourcesCargo.Stop();
            if (_workingResources != null)
                _workingResources.Stop();
            if (_workingFuel != null)
                _workingFuel.Stop();
        }
    }

    IEnumerator ForceWait(float time)
    {
        // WaitForSeconds uses scaled time, so the window stretches or shrinks with Time.timeScale.
        _wait = true;
        yield return new WaitForSeconds(time);
        _wait = false;
    }

    IEnumerator ChangeAnim()
    {
        while (_isManaging)
        {
            // Calls Idle without force, so no new idle is picked while _wait is set.
            Idle();
            // The float overload is inclusive, so the delay is between 2 and 5 seconds.
            yield return new WaitForSeconds(Random.Range(2f, 5f));
        }
        _isManaging = false;
        yield return null;
    }
}
