// Stand-in for the engine's sound, animation, particles and colliders: they keep what is set on them, play and move nothing.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1;
        [SerializeField] private bool m_Loop;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AnimationClip : Object
    {
        /// <summary>A blank clip lasts nothing.</summary>
        public float length => 0;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;
        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }
        /// <summary>
        /// Only the exact name given to CrossFade matches here; the engine's IsName also accepts
        /// the name prefixed with its layer.
        /// </summary>
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Keeps the state last asked for; it has no clips, so none is playing.</summary>
    public class Animator : Behaviour
    {
        private string state;

        /// <summary>
        /// Parameters and triggers are dropped here and never change the state, unlike the engine's
        /// Animator.
        /// </summary>
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => state = stateName;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }
}
