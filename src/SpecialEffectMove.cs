/*
 * Moves a projectile toward the transform given to Init at 50 units per second, following it if it
 * moves, while its rotation stays as Init set it; before Init it stays still.
 */
using UnityEngine;

public class SpecialEffectMove : MonoBehaviour // this script gets placed on the projectile
{
    Transform targetTransform;
    Transform myTransform;

    void Start()
    {

    }

    void Update()
    {
        if (targetTransform != null)
        {
            myTransform.position = Vector3.MoveTowards(myTransform.position, targetTransform.position, Time.deltaTime * 50);
        }
    }

    public void Init(Transform target)
    {
        myTransform = transform;
        myTransform.LookAt(target);
        targetTransform = target;
    }
}
