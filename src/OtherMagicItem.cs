/*
 * A spinning magic ingredient guarded by enemies. Start adds its minimap marker and, 0.3 seconds
 * later, removes the item and its guards if the item is already unlocked. PickUp grants 200
 * currency, speeds up the spin and shows a cut-scene. DestroySelf then records the unlock and
 * removes the marker and the object.
 */
using UnityEngine;
using DG.Tweening;

public class OtherMagicItem : MonoBehaviour {
	public Enemy[] guardingEnemies;
	public OtherMagicItemType type;
	public GameObject particleEffect;
	
	Transform myTansform;
	Camera cutSceneCamera;
	
	float speed = 20f;

	void Start () 
	{
		myTansform = transform;
		
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().CreateMiniMapItem();
		}
		
		Invoke("CheckForAlreadyQuestCompletion",0.3f);
	}

	void CheckForAlreadyQuestCompletion()
	{
		if(Controller.IsOtherMagicItemUnlocked(type))
		{
			for(int i = 0; i < guardingEnemies.Length; i++)
			{
				guardingEnemies[i].HideMiniMapItem();
				Destroy(guardingEnemies[i].gameObject);
			}
			
			if(GetComponent<MiniMapItemPlacer>())
			{
				GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
			}
			
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		myTansform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
	
	void DestroySelf()
	{
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(false);
		}
		
		// The unlock is recorded here rather than in PickUp, so it lands when the cut-scene ends,
		// or at once when there is no camera.
		Controller.UnlockOtherMagicItem(type);
		
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
		}
		
		Destroy(gameObject);
	}
	
	public void PickUp()
	{
		// Disabling the collider stops a second pickup while the two-second cut-scene plays.
		GetComponent<Collider>().enabled = false;
		
		string pickUpText = string.Empty;
		
		switch(type)
		{
		case OtherMagicItemType.kCauldronBlue :
			pickUpText = "Cauldron";
			break;
		case OtherMagicItemType.kClawRed :
			pickUpText = "Claw";
			break;
		case OtherMagicItemType.kFeatherGreen :
			pickUpText = "Feather";
			break;
		case OtherMagicItemType.kSeedsPurple :
			pickUpText = "Seeds";
			break;
		}
		
		GameController.SharedController().soundManager.PlayOtherMagicItemSound();
		
		Controller.UpdateCurrency(200);
		GameController.SharedController().UpdateData(200,Constants.EnemyType.kEnemyNone,Constants.ExtraType.kExtraNone);
		
		//animate speed
		DOTween.To((x)=>{ speed = x; }, speed*20, 0, 4f);
		
		// The tween above sets the spin to twenty times speed, 400 degrees per second from the
		// default, and runs it down to 0 over four seconds.
		cutSceneCamera = GameController.SharedController().cutSceneCamera;
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(true);
			// Vector3.forward plus (0,1,0) places the camera at local (0,1,1), one unit in front
			// of the item and one above it.
			cutSceneCamera.transform.position = transform.TransformPoint(Vector3.forward+new Vector3(0f,1f,0));
			cutSceneCamera.transform.LookAt(transform);
			Invoke("DestroySelf",2f);
		}
		else
			DestroySelf();
		
		
	}
}
