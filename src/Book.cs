/*
 * Collectible book that spins in place, grants its unlock and rewards when picked up, and then
 * removes itself along with its minimap marker. Start registers the marker and, 0.3 seconds later,
 * checks whether this book type is already unlocked. If it is, the book, its marker and its linked
 * enemies are destroyed at once. PickUp unlocks the type and pays out currency. It then spins the
 * book fast while the shared cut-scene camera frames it for two seconds, after which DestroySelf
 * turns the camera off and removes the book.
 */
using UnityEngine;
using static Constants;
using DG.Tweening;

public class Book : MonoBehaviour
{
	/// <summary>
	/// Enemies removed together with the book when its type is already unlocked at load; null
	/// entries are skipped.
	/// </summary>
	public Enemy[] enemies;
	public BookType type;
	public GameObject particleEffect;

	Transform myTansform;
	Camera cutSceneCamera;
	float speed = 20;

	void Start ()
	{
		myTansform = transform;

		if (GetComponent<MiniMapItemPlacer> ())
		{
			GetComponent<MiniMapItemPlacer> ().CreateMiniMapItem ();
		}

		// Invoke looks the method up by its string name, so this string must stay in step with the
		// method name.
		Invoke ("CheckForAlreadyQuestCompletion", 0.3f);
	}

	void CheckForAlreadyQuestCompletion ()
	{
		if (Controller.IsBookUnlocked (type))
		{
			if (enemies.Length > 0)
			{
				foreach (Enemy e in enemies)
				{
					if (e)
					{
						e.HideMiniMapItem ();
						Destroy (e.gameObject);
					}
				}
			}

			if (GetComponent<MiniMapItemPlacer> ())
			{
				GetComponent<MiniMapItemPlacer> ().DestroyMiniMapItem ();
			}
			
			Destroy (gameObject);
		}
	}

	void Update ()
	{
		myTansform.Rotate (Vector3.up * Time.deltaTime * speed);
	}

	void DestroySelf ()
	{
		if (cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive (false);
		}

		if (GetComponent<MiniMapItemPlacer> ())
		{
			GetComponent<MiniMapItemPlacer> ().DestroyMiniMapItem ();
		}
		
		Destroy (gameObject);
	}
	
	public void PickUp ()
	{
		// Disabling the collider first stops further contacts with this book while it waits out
		// the cut-scene before destruction.
		GetComponent<Collider> ().enabled = false;
		
		Controller.UnlockBook (type);

		string bookName = string.Empty;

		switch (type)
		{
			case BookType.kBlack:
				{
					bookName = "Black";
					break;
				}

			case BookType.kBlue:
				{
					bookName = "Blue";
					break;
				}

			case BookType.kGreen:
				{
					bookName = "Green";
					break;
				}

			case BookType.kOrange:
				{
					bookName = "Orange";
					break;
				}
		}

		bookName += " Book";
		
		GameController.SharedController().soundManager.PlayBookSound ();
		GameController.SharedController().ShowAchNotification (bookName + " Collected!", 20);
		Controller.UpdateCurrency (200);
		GameController.SharedController().UpdateData (200, EnemyType.kEnemyNone, ExtraType.kExtraNone);

		// Spin speed jumps to 20 times its current value and eases to 0 over 4 seconds; from the
		// default 20 that is 400 degrees per second, falling to none.
		DOTween.To(x => speed = x, speed * 20, 0f, 4f);
		cutSceneCamera = GameController.SharedController().cutSceneCamera;

		if (cutSceneCamera)
		{
			cutSceneCamera.gameObject.SetActive (true);
			// Puts the camera one unit ahead of and one unit above the book in its rotated local
			// space, so the framing depends on the current spin angle.
			cutSceneCamera.transform.position = transform.TransformPoint (Vector3.forward + new Vector3 (0, 1, 0));
			cutSceneCamera.transform.LookAt (transform);

			Invoke ("DestroySelf", 2f);
		}
		else
		{
			DestroySelf ();
		}
	}
}
