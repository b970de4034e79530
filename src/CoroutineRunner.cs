/*
 * Runs coroutines and delayed actions for code that has no MonoBehaviour of its own, using a
 * hidden component that is created on first use. The static calls all share that one host. The
 * extension overloads run on the caller's behaviour instead, so that behaviour's StopAllCoroutines
 * or its destruction cancels them. Each delayed call waits on one yield instruction and then
 * invokes the action.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CoroutineRunner {
    private class CoroutineRunnerGameObject : MonoBehaviour {
    }

    static CoroutineRunnerGameObject instance;

    static CoroutineRunnerGameObject Instance {
        get {
            // Unity's equality check treats a destroyed object as null, so a runner that has been
            // destroyed is rebuilt on the next access.
            if (instance == null) {
                instance = new GameObject("Coroutine Runner").AddComponent<CoroutineRunnerGameObject>();
            }
            return instance;
        }
    }

    public static Coroutine StartCoroutine(IEnumerator coroutine) {
        return Instance.StartCoroutine(coroutine);
    }

    public static void StopCoroutine(Coroutine coroutine) {
        if (coroutine != null) {
            Instance.StopCoroutine(coroutine);
        }
    }

    public static void DelayCall(YieldInstruction yieldInstruction, Action action) {
        Instance.StartCoroutine(DelayedCallRunner(yieldInstruction, action));
    }

    static IEnumerator DelayedCallRunner(YieldInstruction yieldInstruction, Action action) {
        yield return yieldInstruction;
        action();
    }

    public static void DelayCall(this MonoBehaviour monoBehaviour, float delay, Action action) {
        monoBehaviour.StartCoroutine(DelayedCallRunner(new WaitForSeconds(delay), action));
    }

    public static void DelayCall(this MonoBehaviour monoBehaviour, YieldInstruction yieldInstruction, Action action) {
        monoBehaviour.StartCoroutine(DelayedCallRunner(yieldInstruction, action));
    }
}
