using UnityEngine;

/// <summary>
/// Spawns an explosion when its enemy dies, then destroys itself when the effect object is
/// destroyed.
/// </summary>
public class ExplodingEnemy : MonoBehaviour
{

    public GameObject explosionEffect;

    void Start()
    {
        //If the enemy is on the scene and is alive when scene is starting > subscribe to it
        if (GetComponent<Enemy>())
        {
            // Assigned, not added, so it replaces any other onDeath handler.
            GetComponent<Enemy>().onDeath = (enemy) =>
            {

                GameObject expEffectClone = Instantiate<GameObject>(explosionEffect);
                expEffectClone.transform.position = transform.position;
                expEffectClone.transform.localScale = Vector3.one;

                expEffectClone.GetComponent<DestroyObject>().onDestroyObject = () =>
                {
                    Destroy(gameObject);
                };
            };
        }
    }
}
