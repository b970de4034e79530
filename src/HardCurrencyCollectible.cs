/*
 * A tappable pickup that, when tapped, notifies listeners and disables its collider so no second
 * tap registers. It then hides its sprite and flies a UI particle from its screen position to the
 * particles' destination before destroying itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class HardCurrencyCollectible : MonoBehaviour, IPointerDownHandler {
    public event Action<HardCurrencyCollectible> OnClick;
    public float SpawnTime;

    [SerializeField] private float UISpeedMultiplier;
    [SerializeField] private SpriteRenderer sprite;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        if (OnClick != null) {
            OnClick(this);
        }

        DisableCollider();
        StartCoroutine(AnimateAndDestroy());
    }

    IEnumerator AnimateAndDestroy() {
        UIFakeParticles particles = GameContext.Current.ParticlesManager.HardParticles;
        Camera gameCamera = GameContext.Current.CameraManager.Camera;

        HideSprite();
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.MinigameCollect();
        // The particle stop is scheduled on the global runner to fire 0.5 seconds later, so it
        // does not depend on this coroutine.
        StopParticles(0.5f);
        // Waiting on the nested coroutine keeps the object alive until the particle arrives.
        yield return StartCoroutine(particles.CreateAndMoveParticle(gameCamera.WorldToScreenPoint(transform.position),
                                                              particles.Destination.position, true, UISpeedMultiplier));

        Destroy(gameObject);
    }

    private void DisableCollider() {
        GetComponent<Collider>().enabled = false;
    }

    private void HideSprite() {
        GetComponentInChildren<SpriteRenderer>().enabled = false;
    }

    private void StopParticles(float time) {
        CoroutineRunner.DelayCall(new WaitForSeconds(0.5f), () => GetComponentInChildren<ParticleSystem>().Stop());
    }
}
