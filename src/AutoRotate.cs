/*
 * Spins the object steadily about the chosen local axes, at speed degrees per second on each
 * enabled axis.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private bool rotateX = false;
    [SerializeField] private bool rotateY = false;
    [SerializeField] private bool rotateZ = true;
    
    private Vector3 rotation;

    private void OnEnable()
    {
        // The axis mask is built only on enable, so toggles changed while enabled take effect on
        // the next enable.
        rotation = new Vector3(rotateX ? 1 : 0, rotateY ? 1 : 0, rotateZ ? 1 : 0);
    }

    private void Update()
    {
        transform.Rotate(rotation * Time.deltaTime * speed, Space.Self);
    }
}
