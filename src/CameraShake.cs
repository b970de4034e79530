/*
 * Shakes the object's local rotation with random pitch and yaw for about shakeDuration seconds,
 * then snaps the rotation back to identity. ShakeCamera starts only one coroutine at a time. The
 * isRunning flag guards this, and both the coroutine's end and StopShake clear it.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    [SerializeField] private float shakeAmount;
    [SerializeField] private float shakeDuration;

    float shakePercentage;
    float startAmount;
    float startDuration;

    bool isRunning;

    [SerializeField]
    bool smooth;

    [SerializeField]
    float smoothAmount = 5f;

    Coroutine shake;

    public void ShakeCamera() {
        startAmount = shakeAmount;
        startDuration = shakeDuration;

        // A call during a running shake does not start a second coroutine. It only refreshes
        // startAmount, which the running loop reads on every frame.
        if (!isRunning) {
            shake = StartCoroutine(Shake());
        }
    }

    public void StopShake() {
        if (shake != null) {
            StopCoroutine(shake);
        }
        isRunning = false;
    }

    System.Collections.IEnumerator Shake() {
        isRunning = true;
        var currentAmount = shakeAmount;

        float t = 1.0f;
        while (t > 0.0f) {
            Vector3 rotationAmount = Random.insideUnitSphere * currentAmount;
            rotationAmount.z = 0;

            // With shakeDuration 2 and t at 0.5, shakePercentage is 1, so the next amount is
            // startAmount/100. The first frame still uses the raw shakeAmount.
            shakePercentage = shakeDuration * t;
            currentAmount = startAmount * shakePercentage / 100;
            t -= Time.deltaTime / shakeDuration;

            if (smooth) {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotationAmount), Time.deltaTime * smoothAmount);
            } else {
                transform.localRotation = Quaternion.Euler(rotationAmount);
            }

            yield return null;
        }

        transform.localRotation = Quaternion.identity;
        isRunning = false;
    }
}
