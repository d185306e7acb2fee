/*
 * A nymph that gives a potion, a key or points on pickup, with sounds, a notification, an action
 * animation and a cut-scene. PickUp moves state from kFound to kBlowPetals. When the NymphModel
 * added in Awake reports the animation complete, state becomes kFly and the nymph rises. Once
 * NymphRenderer reports it invisible, DestroySelf runs. DestroySelf is also scheduled two seconds
 * after pickup, or called at once when there is no cut-scene camera.
 */
using UnityEngine;

public class Nymph : MonoBehaviour {
	public Enemy[] guardingEnemies;
	
	public PickUpType pickUpType;
	public GameObject pickingObj;
	
	//if type == PickUpType.kPotion
	public PotionType potionType;
	
	public string actionAnimKey = "BlowPetals";
	
	//if type == PickUpType.kKey
	public KeyType keyType;
	
	//if type == PickUpType.kPoints
	[HideInInspector]
	public int freePoints;
	
	Camera cutSceneCamera;
	
	/// <summary>
	/// PickUp acts only while state is kFound and leaves that state at once, so any later call does
	/// nothing.
	/// </summary>
	NymphState state;
	Transform myTransform;
	
	const float speed = 20f;

	Animator myAnimator;
	NymphRenderer myRenderer;
	
	void Awake()
	{
		myTransform = transform;
		myAnimator = GetComponentInChildren<Animator>();
		
		// BlowPetalsComplete has no direct caller in this code. Unity can reach it by name on the
		// Animator's object, for example from an animation event, and it moves the nymph to kFly.
		NymphModel model = myAnimator.gameObject.AddComponent<NymphModel>();
		model.onBlowPetalsCompleteAction += OnBlowPetalsComplete;
		// NymphRenderer sits on the first child Renderer's object, so Unity's OnBecameInvisible
		// for that renderer reaches this script.
		myRenderer = GetComponentInChildren<Renderer>().gameObject.AddComponent<NymphRenderer>();
		myRenderer.onBecameInvisibleAction += OnRendererBecomeInvisible;
		
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().CreateMiniMapItem();
		}
		
		// Runs 0.3 seconds after Awake. If the potion or key is already unlocked, it removes the
		// guards, the marker and the nymph. kPoints is not checked, so points nymphs always stay.
		Invoke("CheckForAlreadyQuestCompletion",0.3f);
	}

	void CheckForAlreadyQuestCompletion()
	{
		switch(pickUpType)
		{
		case PickUpType.kPotion :
			if(Controller.IsPotionUnlocked(potionType))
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
			break;
		case PickUpType.kKey :
			if(Controller.IsKeyUnlocked(keyType))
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
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(state)
		{
		case NymphState.kFly :
			// Moves at 20 × 0.75 = 15 units per second while the cut-scene camera keeps looking at
			// the nymph.
			myTransform.Translate(myTransform.up*Time.deltaTime*speed*0.75f);
			if(cutSceneCamera)
			{
				cutSceneCamera.transform.LookAt(transform);
			}
			break;
		default:
			// In every other state the held object spins at 20 degrees per second.
			pickingObj.transform.Rotate(Vector3.up * Time.deltaTime * speed);
			break;
		}
	}
	
	void OnBlowPetalsComplete(NymphModel model)
	{
		model.onBlowPetalsCompleteAction -= OnBlowPetalsComplete;
		
		state = NymphState.kFly;
	}
	
	void OnRendererBecomeInvisible(NymphRenderer renderer)
	{
		// Turning invisible before the nymph flies does nothing.
		if(state==NymphState.kFly)
		{
			DestroySelf();
		}
	}
	
	void DestroySelf()
	{
		myRenderer.onBecameInvisibleAction -= OnRendererBecomeInvisible;
		
		if(cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive(false);
		}
		
		if(GetComponent<MiniMapItemPlacer>())
		{
			GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
		}
		
		Destroy(gameObject);
	}
	
	public void PickUp()
	{
		switch(state)
		{
		case NymphState.kFound :
			pickingObj.SetActive(false);
			state = NymphState.kBlowPetals;
			myAnimator.SetTrigger(actionAnimKey);
			
			string pickUpText = string.Empty;
			
			switch(pickUpType)
			{
			case PickUpType.kPotion :
				Controller.UnlockPotion(potionType);
				
				switch(potionType)
				{
				case PotionType.kBlack :
					pickUpText = "Black";
					break;
				case PotionType.kBlue :
					pickUpText = "Blue";
					break;
				case PotionType.kGreen :
					pickUpText = "Green";
					break;
				case PotionType.kRed :
					pickUpText = "Red";
					break;
				}
				
				pickUpText += " Potion";
				
				// Potions and keys each add a fixed 200 to both the currency and the game data.
				Controller.UpdateCurrency(200);
				GameController.SharedController().UpdateData(200,Constants.EnemyType.kEnemyNone,Constants.ExtraType.kExtraNone);
				break;
			case PickUpType.kKey :
				Controller.UnlockKey(keyType);
				
				switch(keyType)
				{
				case KeyType.kBlue :
					pickUpText = "Blue";
					break;
				case KeyType.kGold :
					pickUpText = "Gold";
					break;
				case KeyType.kGreen :
					pickUpText = "Green";
					break;
				case KeyType.kSilver :
					pickUpText = "Silver";
					break;
				}
				
				pickUpText += " Key";
				
				Controller.UpdateCurrency(200);
				GameController.SharedController().UpdateData(200,Constants.EnemyType.kEnemyNone,Constants.ExtraType.kExtraNone);
				break;
			case PickUpType.kPoints :
				pickUpText = freePoints+" Points";
				
				// freePoints is hidden from the inspector, so its value must be set from code; at
				// 0 the text reads "0 Points".
				Controller.UpdateCurrency(freePoints);
				GameController.SharedController().UpdateData(freePoints,Constants.EnemyType.kEnemyNone,Constants.ExtraType.kExtraNone);
				break;
			}
			
			GameController.SharedController().soundManager.PlayPotionSound();
			GameController.SharedController().soundManager.PlayNymphSound();
			GameController.SharedController().ShowAchNotification(pickUpText+" Collected!",20);
			
			cutSceneCamera = GameController.SharedController().cutSceneCamera;

			if(cutSceneCamera)
			{
				cutSceneCamera.gameObject.SetActive(true);
				// Vector3.forward plus (0,4,3) places the camera at local (0,4,4), four units in
				// front of the nymph and four above it.
				cutSceneCamera.transform.position = transform.TransformPoint(Vector3.forward+new Vector3(0f,4f,3f));
				cutSceneCamera.transform.LookAt(transform);
				
				Invoke("DestroySelf",2f);
			}
			else
				DestroySelf();
			break;
		}
	}
}
