/*
 * Reflects a book's unlocked state by setting this object's Toggle from Controller each time the
 * object is enabled.
 */
using UnityEngine;
using static Constants;
using UnityEngine.UI;

public class BookUIItem : MonoBehaviour
{
	public BookType type;

	void OnEnable ()
	{
		bool isUnlocked = Controller.IsBookUnlocked (type);
		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
