/*
 * Spawns copies of a sprite as UI particles that fly from an origin to the destination and are
 * then destroyed, with a sound and an optional shine flash. CreateAndPlay and
 * CreateAndPlayRandomOrigin start a coroutine that spawns up to 80 particles spread over
 * _creationTimeSpan, each moved by its own coroutine. Speed is _speed scaled by the _acceleration
 * curve evaluated at travel progress. Live particles are kept in fakeParticles, so OnDisable can
 * destroy any still in flight. The public coroutines also let callers move objects they already
 * have, or flash the shine alone.
 */
using SRF;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFakeParticles : MonoBehaviour
{
    /// <summary>
    /// This is the hard cap on particles spawned by one CreateSystem call.
    /// </summary>
    private const int MaximumParticles = 80;
    private const int FixedAmount = 40;

    [Header("PARTICLE")]
    [SerializeField]
    private GameObject _sprite;
    [Header("SCREEN ORIGIN")]
    [SerializeField]
    private Vector2 _safeBorderRange;
    [Header("FIXED ORIGIN")]
    [SerializeField]
    protected Transform _origin;
    [SerializeField]
    private Vector2 _randomOriginPoint;
    [Header("DESTINATION")]
    [SerializeField]
    protected Transform _destination;
    [Header("BEHAVIOR")]
    [SerializeField]
    private float _creationTimeSpan;
    [SerializeField]
    private float _scaleVariance;
    [SerializeField]
    private float _speed;
    [SerializeField]
    private AnimationCurve _acceleration;

    [Header("FX")]
    [SerializeField]
    protected GameObject _shineOnDie;
    [SerializeField]
    private float _shineTime;

    [SerializeField]
    private AudioClip[] _soundWhenDie;

    private Canvas _canvas;

    /// <summary>
    /// Holds the particles created by CreateAndMoveParticle and not yet arrived. Each is removed on
    /// arrival, and all are destroyed in OnDisable.
    /// </summary>
    private List<GameObject> fakeParticles = new List<GameObject>();

    /// <summary>
    /// This is virtual so a subclass can return a different target, which CreateSystem and the
    /// one-argument MoveParticle read.
    /// </summary>
    public virtual Transform Destination
    {
        get
        {
            return _destination;
        }
    }

    public AnimationCurve Acceleration
    {
        get
        {
            return _acceleration;
        }
    }

    public float Speed
    {
        get
        {
            return _speed;
        }
    }

    protected virtual void Awake()
    {
        _canvas = GetComponentInParent<Canvas>();
        // The template stays hidden, and each copy is activated after Instantiate.
        _sprite.SetActive(false);
    }

    public void CreateAndPlay(int amount = FixedAmount)
    {
        StartCoroutine(CreateSystem(amount, false));
    }

    public void CreateAndPlayRandomOrigin(int amount = FixedAmount)
    {
        StartCoroutine(CreateSystem(amount, true));
    }

    private IEnumerator CreateSystem(int amount, bool randomOrigin)
    {
        // The count is capped at 80, but the delay below still divides by the requested amount.
        // For example, amount 100 with a 2 s span spawns 80 particles 0.02 s apart, over about 1.6
        // s. An amount of zero or less spawns nothing.
        int maximumAmount = Mathf.Min(amount, MaximumParticles);
        for (int i = 0; i < maximumAmount; i++)
        {
            // The destination position is read when each particle spawns, so a particle heads for
            // where the destination was at that moment.
            StartCoroutine(CreateAndMoveParticle(Destination.position, randomOrigin));

            // A span of zero or less spawns every particle in the same frame.
            if (_creationTimeSpan > 0)
            {
                yield return new WaitForSeconds(_creationTimeSpan / amount);
            }
        }
        yield return null;
    }

    private void OnDisable()
    {
        fakeParticles.ForEach(e =>
        {
            Destroy(e);
        });
        fakeParticles.Clear();

        _sprite.SetActive(false);
        if (_shineOnDie != null)
        {
            _shineOnDie.SetActive(false);
        }
    }

    private Vector3 GetRandomOrigin()
    {
        // Each coordinate falls between a random margin taken from _safeBorderRange and the canvas
        // pixel size minus another random margin. For example, a range of (20, 50) on a width of
        // 1080 gives an x between about 20-50 and 1030-1060.
        return new Vector3(Random.Range(Random.Range(_safeBorderRange.x, _safeBorderRange.y), _canvas.pixelRect.width - Random.Range(_safeBorderRange.x, _safeBorderRange.y)), Random.Range(Random.Range(_safeBorderRange.x, _safeBorderRange.y), _canvas.pixelRect.height - Random.Range(_safeBorderRange.x, _safeBorderRange.y)), 0);
    }

    public IEnumerator CreateAndMoveParticle(Vector3 destination, bool randomOrigin)
    {
        // This uses the fixed origin unless randomOrigin is set, and never applies a speed
        // multiplier.
        return CreateAndMoveParticle(randomOrigin ? GetRandomOrigin() : _origin.position, destination, false, 0);
    }

    public IEnumerator CreateAndMoveParticle(Vector3 origin, Vector3 destination, bool multiplySpeed, float multiply)
    {
        GameObject particle = Instantiate(_sprite, this.transform);
        fakeParticles.Add(particle);
        particle.SetActive(true);

        // Each axis is jittered by a random value between _randomOriginPoint.x and .y, and z is
        // forced to 0.
        particle.transform.position = new Vector3(origin.x + Random.Range(_randomOriginPoint.x, _randomOriginPoint.y),
                                                  origin.y + Random.Range(_randomOriginPoint.x, _randomOriginPoint.y),
                                                  0);

        // A variance of 0.2 gives a uniform scale from 0.8 to 1.2 on x and y, while z stays at 1.
        float scale = Random.Range(1.0f - _scaleVariance * 1.0f, 1.0f + _scaleVariance * 1.0f);
        particle.transform.localScale = new Vector3(scale, scale, 1);

        float distance = (particle.transform.position - destination).magnitude;
        float initDistance = distance;
        float newSpeed = _speed;

        if (multiplySpeed)
        {
            newSpeed = newSpeed * multiply;
        }

        // Movement stops within 1 unit of the target, and the particle is not snapped onto it. A
        // particle that starts that close skips the loop.
        while (distance > 1.0f)
        {
            // InverseLerp(initDistance, 0, distance) is the progress, from 0 at the start to 1 on
            // arrival; for example, 125 left of 500 gives 0.75. The curve value at that progress
            // scales the step, so a curve that is 0 at progress 0 leaves the particle still.
            particle.transform.position = Vector3.MoveTowards(particle.transform.position, destination,
                                                      newSpeed *
                                                      Time.deltaTime *
                                                      _acceleration.Evaluate(Mathf.InverseLerp(initDistance, 0, distance)));
            distance = (particle.transform.position - destination).magnitude;
            // The particle takes one step per frame, at the end of the frame.
            yield return new WaitForEndOfFrame();
        }

        // The particle is removed from the list before it is destroyed, so OnDisable does not
        // destroy it a second time.
        fakeParticles.Remove(particle);
        Destroy(particle);

        PlaySoundWhenDie();

        // Every particle uses the one shared shine object: it is turned on at a random angle from
        // 0 to 180 degrees and turned off _shineTime later by this same coroutine.
        if (_shineOnDie != null)
        {
            _shineOnDie.SetActive(true);
            _shineOnDie.transform.rotation = Quaternion.AngleAxis(Random.Range(0f, 180f), Vector3.forward);
        }
        yield return new WaitForSeconds(_shineTime);
        if (_shineOnDie != null)
        {
            _shineOnDie.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Flashes the shared shine object for _shineTime without any particle.
    /// </summary>
    public IEnumerator Shine()
    {
        if (_shineOnDie != null)
        {
            _shineOnDie.SetActive(true);
            _shineOnDie.transform.rotation = Quaternion.AngleAxis(Random.Range(0f, 180f), Vector3.forward);
        }
        yield return new WaitForSeconds(_shineTime);
        if (_shineOnDie != null)
        {
            _shineOnDie.SetActive(false);
        }
    }

    /// <summary>
    /// Moves an object the caller already has toward the current Destination. It is not tracked,
    /// destroyed or given a sound, and it always uses the base _speed.
    /// </summary>
    public IEnumerator MoveParticle(GameObject particle)
    {
        return MoveParticle(particle, Destination.position);
    }

    public IEnumerator MoveParticle(GameObject particle, Vector3 destination)
    {
        float distance = (particle.transform.position - destination).magnitude;
        float initDistance = distance;

        while (distance > 1.0f)
        {
            particle.transform.position = Vector3.MoveTowards(particle.transform.position, destination,
                                                              _speed *
                                                              Time.deltaTime *
                                                              _acceleration.Evaluate(Mathf.InverseLerp(initDistance, 0, distance)));
            distance = (particle.transform.position - destination).magnitude;
            yield return new WaitForEndOfFrame();
        }

    }

    void PlaySoundWhenDie()
    {
        // An empty clip array plays nothing.
        if (_soundWhenDie.Length > 0)
        {
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.PlayClip(_soundWhenDie.Random());
        }
    }
}
