/*
 * A world pickup whose effect is set by the SurpriseData passed to Init. Enabling it with data
 * adds a minimap icon and drops it onto terrain; Collect runs once, removing icon, particles and
 * collider, then applies the effect for its type: a hunger or water change, a giant enemy, a
 * nymph, or a magic item.
 */
using UnityEngine;

public class SurpriseObject : MonoBehaviour
{
	/// <summary>
	/// Guards Collect so repeated contacts apply the effect only once.
	/// </summary>
	private bool isCollected;
	private SurpriseData data;

	private void OnEnable()
	{
		// Without data from Init this stays inert; Init assigns data before activating so this
		// branch runs.
		if (data != null) {
			if (GetComponent<MiniMapItemPlacer>()) {
				GetComponent<MiniMapItemPlacer>().CreateMiniMapItem();
			}
			RaycastHit hit;
			Ray ray = new Ray(transform.position, Vector3.down);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				if (hit.transform.CompareTag("Terrain")) {
					// Lifts the object by half its box collider height so the box rests on the
					// terrain hit point; hits on anything not tagged Terrain leave it in place.
					transform.position = hit.point + new Vector3(0.0f, GetComponent<BoxCollider>().size.y / 2.0f, 0.0f);
				}
			}
		}
	}

	public void Collect()
	{
		if (!isCollected && data != null) {
			isCollected = true;
			if (GetComponent<MiniMapItemPlacer>()) {
				GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
			}
			if (GetComponent<ParticleSystem>()) {
				Destroy(GetComponent<ParticleSystem>());
			}
			GameController.SharedController().soundManager.PlayTouchQuestionMarkSound();
			GetComponent<BoxCollider>().enabled = false;
			switch (data.type) {
				case SurpriseItemType.kDepleteHunger:
					GameController.SharedController().uiController.DepleteHunger();
					GameController.SharedController().ShowAchNotification("Hunger Depleted!", 10);
					break;
				case SurpriseItemType.kDepleteWater:
					GameController.SharedController().uiController.DepleteWater();
					GameController.SharedController().ShowAchNotification("Water Depleted!", 10);
					break;
				case SurpriseItemType.kEnemyGiant:
					// Picks any enemy prefab in data.enemies, since the integer Random.Range
					// excludes its upper bound, and spawns it under this object's parent at this
					// position.
					Enemy enemy = data.enemies[Random.Range(0, data.enemies.Length)];
					Enemy giantEnemy = Instantiate(enemy, this.transform.parent);
					giantEnemy.transform.localScale = enemy.transform.localScale;
					giantEnemy.transform.position = this.transform.position;
					giantEnemy.isColliderTriggerEnemy = true;
					giantEnemy.canColliderTriggerEnemyBeAttacked = true;
					GameController.SharedController().ShowAchNotification("Giant Attack!", 10);
					break;
				case SurpriseItemType.kFillHunger:
					GameController.SharedController().uiController.RefillHunger();
					GameController.SharedController().ShowAchNotification("Hunger Refilled!", 10);
					break;
				case SurpriseItemType.kFillWater:
					GameController.SharedController().uiController.RefillWater();
					GameController.SharedController().ShowAchNotification("Water Refilled!", 10);
					break;
				case SurpriseItemType.kFreePoints:
					Nymph nymph = Instantiate(data.nymph, this.transform.parent);
					nymph.transform.localScale = data.nymph.transform.localScale;
					nymph.transform.position = this.transform.position;
					// This case shows no notification; the spawned nymph carries data.val as its
					// points.
					nymph.freePoints = data.val;
					break;
				case SurpriseItemType.kMagicFireball:
					GameController.SharedController().uiController.PurchaseFireball(true);
					GameController.SharedController().ShowAchNotification("You got free Fireballs!", 10);
					break;
				case SurpriseItemType.kMagicIceball:
					GameController.SharedController().uiController.PurchaseIceBall(true);
					GameController.SharedController().ShowAchNotification("You got free Iceballs!", 10);
					break;
				case SurpriseItemType.kMagicInvincibility:
					GameController.SharedController().uiController.PurchaseInvicibility(true);
					GameController.SharedController().ShowAchNotification("You got free Invincibility!", 10);
					break;
				case SurpriseItemType.kMagicThunderbolt:
					GameController.SharedController().uiController.PurchaseLightening(true);
					GameController.SharedController().ShowAchNotification("You got free Thunderbolts!", 10);
					break;
				default:
					break;
			}
		}
	}

	public void Init(SurpriseData data)
	{
		this.data = data;
		// If the object is already active this does not re-run OnEnable, so the icon and terrain
		// snap are skipped.
		this.gameObject.SetActive(true);
	}
}
