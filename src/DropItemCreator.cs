/*
 * Creates one DropItem under this object's grandparent on wake, and forwards drop requests to it
 * once the tutorial has reached step 5.
 */
using UnityEngine;

public class DropItemCreator : MonoBehaviour {
    [SerializeField] GameObject _clickItemPrefab;

    DropItem _dropItem;

    private void Awake() {
        var go = Instantiate(_clickItemPrefab, transform.parent.parent);
        _dropItem = go.GetComponent<DropItem>();
    }

    public void DropAnItem(Vector3 charPos, Lormero.Number currentLoad, int trip) {
        if (ApplicationSession.Instance.Tutorial.CurrentStep < 5) {
            return;
        }

        _dropItem.CreateItem(charPos, currentLoad, trip);
    }
}
