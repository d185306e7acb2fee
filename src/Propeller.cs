/*
 * Moves an object along a player's forward direction at 25 units per second and destroys it two
 * seconds after Init.
 */
using UnityEngine;

public class Propeller : MonoBehaviour
{
private Transform myTransform;
private Transform playerTransform;

void Start ()
{

}

/// <summary>
/// Init must run before the first Update, which reads both cached transforms.
/// </summary>
public void Init(Transform pTransform) {
myTransform = transform;
myTransform.localScale = Vector3.one;
playerTransform = pTransform;
Destroy(gameObject, 2);
}

void Update ()
{
myTransform.Translate(playerTransform.forward * Time.deltaTime * 25);
}
}
