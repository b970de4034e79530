/*
 * At start, reparents this object under the scene object found by the configured name.
 */
using UnityEngine;

public class ElevatorCables : MonoBehaviour {
    [SerializeField] private string _attachObjectName;

    private void Start() {
        transform.parent = null; //not inherit parent scale
        transform.parent = GameObject.Find(_attachObjectName).transform;
    }
}
