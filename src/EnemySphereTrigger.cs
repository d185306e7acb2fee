/*
 * A component with no behaviour; its Start method is empty.
 */
using UnityEngine;

public class EnemySphereTrigger : MonoBehaviour {

	void Start () {
	    
	}
}
