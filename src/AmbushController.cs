/*
 * Spawns ambush enemies near the player at a repeating interval and removes them later.
 * ScheduleAmbush picks an interval and repeats CreateAmbush at it. Each ambush weakens a random
 * prefab, announces it, drops it to the ground behind the player and attaches an AmbushEnemy.
 * AmbushEnemy makes the enemy run away after a delay and destroys it after half that delay more.
 */
using UnityEngine;

public class AmbushController : MonoBehaviour
{
	public Enemy[] ambushEnemyPrefabs;
	public float ambushStartingTimeRange = 1f;
	public float ambushEndingTimeRange = 3f;
	public float runAwayDelayInSeconds = 15f;
	public float enemyAttributesMult = 0.3f;

	private void Start ()
	{
	}

	private void OnDestroy ()
	{
		CancelInvoke ();
	}

	public void ScheduleAmbush ()
	{
		// The integer Range excludes 15, so 0–4 uses the starting value, 5–9 the difference and
		// 10–14 the ending value; with the defaults of 1 and 3 that is 1, 2 or 3 minutes, times 60
		// for seconds.
		int randVal = Random.Range(0, 15);
		float intervalMinutes = this.ambushStartingTimeRange;
		if (randVal < 5) {
			intervalMinutes = this.ambushStartingTimeRange;
		} else if (randVal < 10) {
			intervalMinutes = ambushEndingTimeRange - ambushStartingTimeRange;
		} else {
			intervalMinutes = ambushEndingTimeRange;
		}

		InvokeRepeating("CreateAmbush", intervalMinutes * 60f, intervalMinutes * 60f);
	}

	private void CreateAmbush ()
	{
		int prefabIndex = Random.Range (0, ambushEnemyPrefabs.Length);
		Enemy enemy = Instantiate (ambushEnemyPrefabs [prefabIndex]);
		enemy.isColliderTriggerEnemy = true;
		enemy.canColliderTriggerEnemyBeAttacked = true;
		enemy.isAmbushEnemy = true;

		// Casting truncates: at 0.3 a maxHealth of 100 becomes 30 and a damageValue of 7 becomes
		// 2.
		enemy.maxHealth = (int)(enemy.maxHealth * this.enemyAttributesMult);
		enemy.damageValue = (int)(enemy.damageValue * this.enemyAttributesMult);

		string ambushName = "Ambush Attack";
		if (enemy.canFly) {
			ambushName = "Bird Ambush Attack";
		}

		GameController.SharedController ().ShowAchNotification (ambushName, 12);
		GameController.SharedController ().soundManager.PlayAmbushSound ();

		float sideDistance = -0.5f;
		float placementDifference = GameController.SharedController().enemyGenerator.placementDifference * 0.5f;

		// The offset (-0.5, 0, -1) scaled by half of placementDifference is taken in the player's
		// local space, so the spawn point lies behind and to the left of the player.
		Vector3 spawnPos = GameController.SharedController ().player.transform.TransformPoint (new Vector3(sideDistance, 0, -1) * placementDifference);
		// Lifting to height 180 lets the downward ray hit the ground below; on a miss the enemy
		// stays at 180.
		spawnPos.y = 180;
		enemy.transform.position = spawnPos;
		RaycastHit hit;

		if (Physics.Raycast (spawnPos, Vector3.down, out hit)) {
			enemy.transform.position = hit.point;
		} else {
			enemy.transform.position = spawnPos;
		}
		// add script to remove later.
		AmbushEnemy ambush = enemy.gameObject.AddComponent<AmbushEnemy> ();
		ambush.Init (this.runAwayDelayInSeconds);

		GameController.SharedController ().player.CheckForEnablingCallButton ();
	}
}

public class AmbushEnemy : MonoBehaviour
{
	float delay;

	public void Init (float delay)
	{
		this.delay = delay;
		Invoke ("GoBack", delay);
	}

	private void OnDestroy ()
	{
		CancelInvoke ();
	}

	private void GoBack ()
	{
		if (GetComponent<Enemy> ()) {
			Enemy enemy = GetComponent<Enemy> ();
			enemy.RunAway ();
			// With a 15-second delay the enemy runs away at 15 s and is destroyed 7.5 s later;
			// without an Enemy component the object is kept.
			Invoke ("RemoveEnemy", this.delay / 2);
		}
	}

	private void RemoveEnemy ()
	{
		Destroy (gameObject);
	}
}
