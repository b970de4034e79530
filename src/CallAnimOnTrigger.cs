/*
 * Raises an event wired up in the inspector when a collider enters the trigger, passing the
 * configured parameter name and true, and raises a second event with false when the collider
 * leaves. The (string, bool) event type matches ParameterSetBool's signature.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class StringBoolEvent : UnityEvent<string, bool> {
}

public class CallAnimOnTrigger : MonoBehaviour {
    [SerializeField] private string _parameterName;
    [SerializeField] private StringBoolEvent _onTriggerEnter;
    [SerializeField] private StringBoolEvent _onTriggerExit;

    void OnTriggerEnter(Collider other) {
        if (_onTriggerEnter == null) {
            return;
        }

        _onTriggerEnter.Invoke(_parameterName, true);
    }

    private void OnTriggerExit(Collider other) {
        if (_onTriggerExit == null) {
            return;
        }

        _onTriggerExit.Invoke(_parameterName, false);
    }
}
