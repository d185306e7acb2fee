/*
 * Provokes the small or the big enemies of its creatorPlace when a Player-tagged collider enters,
 * then disables its own SphereCollider so it fires only once.
 */
using UnityEngine;
public class EnemyTrigger : MonoBehaviour
{

    public EnemyCreatorPlace creatorPlace;
    public Constants.EnemyTriggerType type;

    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Player"))
        {

            // Any trigger type other than small provokes the big enemy.
            if (type == Constants.EnemyTriggerType.kEnemyTriggerSmall)
            {
                //Provoke small enemies
                creatorPlace.ProvokeSmallEnemies(other.GetComponent<KTPlayer>());
            }
            else
            {
                //Provoke big enemy
                creatorPlace.ProvokeBigEnemy(other.GetComponent<KTPlayer>());
            }


            this.GetComponent<SphereCollider>().enabled = false;

        }
    }
}
