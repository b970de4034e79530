/*
 * Hides every object, then shows _max random picks. Picks can repeat, so fewer than _max objects
 * may appear.
 */
using UnityEngine;

public class RandomShow : MonoBehaviour {
    [SerializeField]
    private GameObject[] _objects;
    [SerializeField]
    private int _max = 1;

    void Awake() {
        foreach (GameObject go in _objects) {
            go.SetActive(false);
        }

        for (int i = 0; i < _max; i++) {
            _objects[Random.Range(0, _objects.Length)].SetActive(true);
        }
    }
}
