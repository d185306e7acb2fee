/*
 * Spawns scene-owned networked enemies: one giant per spawn point, and normal enemies at a random
 * half of the surprise-object children that are still inactive, each using a random prefab.
 */
using UnityEngine;
using StealthHunter;
using System;

public class NetworkEnemyGenerator : MonoBehaviour {

	public int maxNormalEnemies;
	public Transform[] giantSpawnPoints;
	public Transform[] giantSpawnNearerPoints;

	private void GenerateGiantEnemies() {
		for (int i = 0; i < giantSpawnPoints.Length; i++) {
			Vector3 spawnPosition = giantSpawnPoints[i].position;
			// The prefab name uses a 1-based index: point 0 loads "GiantBosses/Giant_1".
			PhotonNetwork.InstantiateSceneObject("GiantBosses/Giant_" + (i+1),spawnPosition, Quaternion.identity, 0,null);
		}
	}

	private void GenerateNormalEnemies() {
		Transform parent = GameController.SharedController().surpriseObjectController.transform;
		// Picks half the children, rounded down: 9 children give 4 indexes.
		int[] indexes = GameController.SharedController().surpriseObjectController.GetRandomUniqueIndexes(parent.childCount, parent.childCount/2);
		for (int i = 0; i < indexes.Length; i++) {
			Transform child = parent.GetChild(indexes[i]);
			// Children already active are skipped, so each spot spawns at most one enemy.
			if(!child.gameObject.activeSelf) {
				child.gameObject.SetActive(true);

				if(child.GetComponent<ParticleSystem>()) {
					Destroy(child.GetComponent<ParticleSystem>());
				}

				Vector3 spawnPosition = child.position;
				// The upper bound of the integer Range is exclusive, so with maxNormalEnemies 3
				// this picks Enemy_1 to Enemy_3.
				int randomEnemyIndex = UnityEngine.Random.Range(0,maxNormalEnemies)+1;
				PhotonNetwork.InstantiateSceneObject("NormalEnemies/Enemy_" + randomEnemyIndex, spawnPosition, Quaternion.identity, 0,null);
			}
		}
	}

	public void GenerateEnemies () {
		GenerateGiantEnemies ();
		GenerateNormalEnemies ();
	}
}
