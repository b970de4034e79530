/*
 * Forwards a named bool to the Animator on the same object, which is fetched once in Awake.
 */
using UnityEngine;

public class AnimatorParameterBool : MonoBehaviour {
    private Animator _animator;

    private void Awake() {
        _animator = GetComponent<Animator>();
    }

    public void ParameterSetBool(string name, bool value) {
        _animator.SetBool(name, value);
    }
}
