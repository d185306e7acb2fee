/*
 * Marks a quest task, or one numbered part of it, complete when the player touches it. Start
 * restores completed state by hiding effects, and picks trigger or collision events based on the
 * collider found. A whole task (miniTaskNumber -1) completes on first touch; a part records itself
 * and completes the task once parts 1 through maxMiniTasks are all recorded.
 */
using UnityEngine;

public class Task : MonoBehaviour
{
	public GameObject particleEffect;
	public GameObject mainObject;
	public int maxMiniTasks = 4;
	public int taskNumber;
	public int miniTaskNumber;
	public string taskText;
	public AudioClip taskClip;
	public int rewardValue = 1000;
	private bool isTrigger;
	public bool hideGameObjectOnCompletion;
	public bool canPlaySound = true;

	// Use this for initialization
	void Start()
	{
		if (mainObject == null) {
			mainObject = this.gameObject;
		}
		// Box is checked before sphere; a mesh collider or none leaves isTrigger false, so
		// collisions are used.
		if (mainObject.GetComponent<BoxCollider>()) {
			isTrigger = mainObject.GetComponent<BoxCollider>().isTrigger;
		} else if (mainObject.GetComponent<SphereCollider>()) {
			isTrigger = mainObject.GetComponent<SphereCollider>().isTrigger;
		} else if (mainObject.GetComponent<MeshCollider>()) {
			isTrigger = false;
		}
		if (miniTaskNumber == -1 && Controller.IsTaskCompleted(taskNumber)) {
			particleEffect.gameObject.SetActive(false);
			HideMapIcon();
			if (hideGameObjectOnCompletion) {
				this.gameObject.SetActive(false);
			}
			this.GetComponent<Task>().enabled = false;
		} else if (Controller.IsMiniTaskCompleted(taskNumber, miniTaskNumber)) {
			particleEffect.gameObject.SetActive(false);
			mainObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only one of the two contact callbacks acts, matching the collider's trigger setting.
		if (isTrigger) {
			CheckCompletionTask(other.tag);
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if (!isTrigger) {
			CheckCompletionTask(other.transform.tag);
		}
	}

	private void CompleteTask()
	{
		Controller.CompleteTask(taskNumber);
		GameController.SharedController().ShowTaskText(taskText);
		Controller.UpdateCurrency(rewardValue);
		GameController.SharedController().UpdateData(rewardValue, Constants.EnemyType.kEnemyNone, Constants.ExtraType.kExtraNone);
		this.GetComponent<Task>().enabled = false;
		HideMapIcon();
		if (hideGameObjectOnCompletion) {
			if (GetComponent<BoxCollider>()) {
				GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	private void HideMapIcon()
	{
		if (this.GetComponent<bl_MiniMapItem>()) {
			this.GetComponent<bl_MiniMapItem>().DestroyItem(true);
			Destroy(this.GetComponent<bl_MiniMapItem>());
		}
	}

	private void CheckCompletionTask(string tag)
	{
		if (tag.Equals("Player")) {
			// Particles hide on any player contact, even when the task is already complete.
			particleEffect.gameObject.SetActive(false);
			if (miniTaskNumber == -1) {
				if (!Controller.IsTaskCompleted(taskNumber)) {
					if (canPlaySound) {
						GameController.SharedController().soundManager.PlayTaskSound(taskClip);
					}
					CompleteTask();
				}
			} else {
				if (!Controller.IsMiniTaskCompleted(taskNumber, miniTaskNumber)) {
					Controller.CompleteMiniTask(taskNumber, miniTaskNumber);
					if (hideGameObjectOnCompletion) {
						if (GetComponent<BoxCollider>()) {
							GetComponent<BoxCollider>().enabled = false;
						}
					}
					bool taskCompleted = true;
					// Part numbers are 1-based: with maxMiniTasks 4 the task completes when parts
					// 1 to 4 are all done, on whichever touch finishes the last.
					for (int i = 1; i <= maxMiniTasks; i++) {
						if (!Controller.IsMiniTaskCompleted(taskNumber, i)) {
							taskCompleted = false;
							break;
						}
					}
					// The Task on the part touched last supplies the sound, text and reward.
					if (taskCompleted) {
						if (canPlaySound) {
							GameController.SharedController().soundManager.PlayTaskSound(taskClip);
						}
						CompleteTask();
					}
				}
			}
		}
	}

	public void Activate()
	{
		// A completed task stays hidden.
		if (!Controller.IsTaskCompleted(taskNumber)) {
			this.gameObject.SetActive(true);
		}
	}
}
