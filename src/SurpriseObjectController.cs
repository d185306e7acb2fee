/*
 * Seeds surprises: offline, Init picks half of this object's children at random and gives each a
 * random SurpriseData, and SetupStartingMagicItem drops up to two random magic items on the ground
 * near the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurpriseObjectController : MonoBehaviour
{
	public SurpriseObject surpriseObjPrefab;
	public SurpriseData[] surprisesData;

	public void Init()
	{
		if (Controller.gameModeType == GameModeType.kOffline) {
			// Integer halving: 7 children give 3 distinct picks; every child must carry a
			// SurpriseObject.
			int[] indexes = GetRandomUniqueIndexes(this.transform.childCount, this.transform.childCount / 2);
			for (int i = 0; i < indexes.Length; i++) {
				SurpriseData data = surprisesData[Random.Range(0, surprisesData.Length)];
				this.transform.GetChild(indexes[i]).GetComponent<SurpriseObject>().Init(data);
			}
		}
	}

	/// <summary>
	/// Rejection sampling of distinct values in [0, maxRandomNumber); maxArrayCount must not exceed
	/// maxRandomNumber or the loop never ends, and 0 returns an empty array.
	/// </summary>
	public int[] GetRandomUniqueIndexes(int maxRandomNumber, int maxArrayCount)
	{
		List<int> rndIndexList = new List<int>();
		while (rndIndexList.Count < maxArrayCount) {
			int rndIndex = Random.Range(0, maxRandomNumber);
			while (rndIndexList.Contains(rndIndex)) {
				rndIndex = Random.Range(0, maxRandomNumber);
			}
			rndIndexList.Add(rndIndex);
		}
		return rndIndexList.ToArray();
	}

	public void SetupStartingMagicItem(KTPlayer player)
	{
		// Local-space offsets follow the player's facing and scale: 80 to each side, 120 up, 10
		// forward.
		Vector3 pos1 = player.transform.TransformPoint(new Vector3(-80, 120, 10));
		Vector3 pos2 = player.transform.TransformPoint(new Vector3(80, 120, 10));

		RaycastHit hit;
		if (Physics.Raycast(pos1, Vector3.down, out hit)) {
			pos1 = hit.point;
		} else {
			// Vector3.zero marks a missed raycast, so no item is spawned for that point.
			pos1 = Vector3.zero;
		}
		if (Physics.Raycast(pos2, Vector3.down, out hit)) {
			pos2 = hit.point;
		} else {
			pos2 = Vector3.zero;
		}

		if (pos1 != Vector3.zero) {
			SurpriseObject item = Instantiate(surpriseObjPrefab, pos1 + new Vector3(0, 0.5f, 0), Quaternion.identity);
			AssignRandomMagicItem(item);
		}
		if (pos2 != Vector3.zero) {
			SurpriseObject item = Instantiate(surpriseObjPrefab, pos2 + new Vector3(0, 0.5f, 0), Quaternion.identity);
			AssignRandomMagicItem(item);
		}
	}

	private void AssignRandomMagicItem(SurpriseObject item)
	{
		SurpriseItemType type = SurpriseItemType.kMagicFireball;

		// Integer range 0..19 splits into four bands of five values, 25% per type; for example 12
		// gives Invincibility.
		int rndVal = Random.Range(0, 20);
		if (rndVal < 5) {
			type = SurpriseItemType.kMagicFireball;
		} else if (rndVal < 10) {
			type = SurpriseItemType.kMagicIceball;
		} else if (rndVal < 15) {
			type = SurpriseItemType.kMagicInvincibility;
		} else {
			type = SurpriseItemType.kMagicThunderbolt;
		}
		SurpriseData data = new SurpriseData(type);
		item.Init(data);
	}
}

[System.Serializable]
public class SurpriseData
{
	public SurpriseItemType type;
	public Enemy[] enemies;
	public Nymph nymph;
	public int val;

	public SurpriseData(SurpriseItemType type)
	{
		this.type = type;
	}
}
