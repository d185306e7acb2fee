/*
 * Stores a position and Euler angles as serialized data, with no behaviour.
 */
using UnityEngine;

public class EnemyNormalTransform : MonoBehaviour {

    public Vector3 normalPosition;
    public Vector3 normalAngles;
}
