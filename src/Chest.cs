/*
 * Shows a collectible chest with a minimap marker, either in Start when showAtStart is set or when
 * another script calls Show. PickUp plays a sound and a notification and aims the cut-scene
 * camera. DestroySelf then hides the camera, records the unlock and removes the chest.
 */
using UnityEngine;

public class Chest : MonoBehaviour {
	public ChestType type;
	public bool showAtStart;
	
	public GameObject miniMapGraphicPrefab;
	public Sprite miniMapIcon;
	
	Camera cutSceneCamera;
	
	bl_MiniMapItem mapItem;
	
	void Start () {
		if(showAtStart)
		{
			Show();
			// A chest that is already unlocked is shown and then removed at once, so the marker
			// that Show just added is destroyed with it.
			if(Controller.IsChestUnlocked(type))
			{
				DestroyMiniMapItem();
				Destroy(gameObject);
			}
		}
	}
	
	void DestroySelf()
	{
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(false);
		}
		Controller.UnlockChest(type);
		Destroy(gameObject);
	}
	
	void DestroyMiniMapItem()
	{
		if(mapItem != null)
		{
			mapItem.DestroyItem(true);
			Destroy(mapItem);
		}
	}
	
	void CreateMiniMapItem()
	{
		if(miniMapGraphicPrefab != null && miniMapIcon != null)
		{
			mapItem = gameObject.AddComponent<bl_MiniMapItem>();
			mapItem.GraphicPrefab = miniMapGraphicPrefab;
			mapItem.Icon = miniMapIcon;
			mapItem.Size = 15f;
			mapItem.OffScreen = false;
			mapItem.isInteractable = false;
			mapItem.BorderOffScreen = 0.01f;
			mapItem.OffScreenSize = 10f;
			mapItem.m_Effect = ItemEffect.None;
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		CreateMiniMapItem();
	}
	
	public void PickUp()
	{
		// Disabling the collider first stops a second pickup during the two-second cut-scene.
		GetComponent<Collider>().enabled = false;
		
		string chestName = string.Empty;
		switch(type)
		{
		case ChestType.kBlue :
			chestName = "Blue";
			break;
		case ChestType.kGreen :
			chestName = "Green";
			break;
		case ChestType.kRed :
			chestName = "Red";
			break;
		case ChestType.kWood :
			chestName = "Wood";
			break;
		}
		
		chestName += " Chest";
		
		GameController.SharedController().soundManager.PlayChestSound();
		GameController.SharedController().ShowAchNotification(chestName+" Collected!",20);
		
		cutSceneCamera = GameController.SharedController().cutSceneCamera;
		DestroyMiniMapItem();
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(true);
			// Vector3.forward plus (0,4,1) gives local (0,4,2), which is two units in front of the
			// chest and four above it.
			cutSceneCamera.transform.position = transform.TransformPoint(Vector3.forward+new Vector3(0f,4f,1f));
			cutSceneCamera.transform.LookAt(transform);
			// The unlock is recorded only in DestroySelf, so here it waits two seconds; without a
			// cut-scene camera it happens at once.
			Invoke("DestroySelf",2f);
		}
		else
			DestroySelf();
	}
	
	
}
