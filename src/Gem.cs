/*
 * A spinning gem pickup. Show activates it and adds a minimap marker. PickUp plays a sound and a
 * notification, speeds up the spin and aims the cut-scene camera, and DestroySelf then records the
 * unlock and destroys the gem.
 */
using UnityEngine;
using DG.Tweening;

public class Gem : MonoBehaviour 
{
	public GemType type;
	
	public GameObject miniMapGraphicPrefab;
	public Sprite miniMapIcon;
	
	Camera cutSceneCamera;
	
	bl_MiniMapItem mapItem;
	
	float speed = 20f;
	
	void Update()
	{
		// speed is in degrees per second about the up axis, so at the default of 20 one full turn
		// takes 18 seconds.
		transform.Rotate(Vector3.up  * Time.deltaTime * speed);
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
	
	void DestroySelf()
	{
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(false);
		}
		Controller.UnlockGem(type);
		Destroy(gameObject);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		CreateMiniMapItem();
	}
	
	public void PickUp()
	{
		GetComponent<Collider>().enabled = false;
		
		string gemName = string.Empty;
		switch(type)
		{
		case GemType.kBlue :
			gemName = "Blue";
			break;
		case GemType.kGreen :
			gemName = "Green";
			break;
		case GemType.kRed :
			gemName = "Red";
			break;
		case GemType.kPink :
			// The kPink type is announced as "Purple Gem".
			gemName = "Purple";
			break;
		}
		
		gemName += " Gem";
		GameController.SharedController().soundManager.PlayGemFoundSound();
		GameController.SharedController().ShowAchNotification(gemName+" Collected!",20);
		
		cutSceneCamera = GameController.SharedController().cutSceneCamera;
		DestroyMiniMapItem();
		
		//animate speed
		DOTween.To((x)=>{ speed = x; }, speed*20, 0, 4f);
		
		// The tween above sets the spin to twenty times speed, which is 400 degrees per second
		// from the default, and runs it down to 0 over four seconds.
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(true);
			// Vector3.forward plus (0,1,0) places the camera at local (0,1,1), one unit in front
			// of the gem and one above it.
			cutSceneCamera.transform.position = transform.TransformPoint(Vector3.forward+new Vector3(0f,1f,0));
			cutSceneCamera.transform.LookAt(transform);
			Invoke("DestroySelf",2f);
		}
		else
			DestroySelf();

	}
}
