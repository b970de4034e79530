/*
 * Marks a hangar spot in the scene with a serialized id and its world position.
 */
using UnityEngine;

public class HangarReference : MonoBehaviour
{
    [SerializeField] private int hangarId;
    public int HangarId => hangarId;
    public Vector3 Position => transform.position;
}
