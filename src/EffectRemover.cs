/*
 * Removes this object's ParticleSystem component when an object tagged Player touches it, through
 * either a trigger or a physical collision.
 */
using UnityEngine;

public class EffectRemover : MonoBehaviour {
void OnTriggerEnter (Collider other) {
    CheckForEffectRemover(other.gameObject.tag);
}

void OnCollisionEnter (Collision other) {
    CheckForEffectRemover(other.gameObject.tag);
}

void CheckForEffectRemover (string tag)
{
    if (GetComponent<ParticleSystem>()!=null &&  tag.Equals("Player")) {
        Destroy(GetComponent<ParticleSystem>());
    }
}
}
