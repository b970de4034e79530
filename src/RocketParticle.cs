/*
 * Plays a rocket's launch effects. Fire starts the fire particles, then detaches the ground
 * particles and moves them to height 0 under the rocket's x position, so they stay behind as it
 * rises.
 */
using UnityEngine;

public class RocketParticle : MonoBehaviour
{
	[SerializeField]
	ParticleSystem[] _warmParticles;

	[SerializeField]
	ParticleSystem[] _fireParticles;

	[SerializeField]
	ParticleSystem[] _groundParticles;

	public void Prepare()
	{
	}

	public void Fire()
	{
		if (_fireParticles == null) return;
		foreach (var particle in _fireParticles)
			particle.Play();

		if (_groundParticles == null) return;
		foreach (var particle in _groundParticles)
		{
			particle.gameObject.transform.parent = null;
			particle.gameObject.transform.position = new Vector3(transform.position.x, 0, 0);
			particle.Play();
		}
	}
}
