/*
 * Draws an editor gizmo at the object's position, choosing a cube or a sphere, and a wire or solid
 * shape, from two flags.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour {
    [SerializeField] private bool _wire;
    [SerializeField] private bool _isCube;
    [SerializeField] private Color _color = Color.red;
    [SerializeField] private float _radius = 1;

    private void OnDrawGizmos() {
        Gizmos.color = _color;

        if (_isCube) {
            if (_wire) {
                // Here _radius is the cube's full edge length, so a value of 1 gives a cube half
                // as wide as the sphere's diameter.
                Gizmos.DrawWireCube(transform.position, new Vector3(_radius, _radius, _radius));
            } else {
                Gizmos.DrawCube(transform.position, new Vector3(_radius, _radius, _radius));
            }
        } else if (_wire) {
            Gizmos.DrawWireSphere(transform.position, _radius);
        } else {
            Gizmos.DrawSphere(transform.position, _radius);
        }
    }
}
