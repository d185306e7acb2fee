/*
 * Shows a level's number on its button and displays the lock icon only while the level is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public Image[] starSprites;
	public Image lockSprite;
	public Text numberLabel;

	// Use this for initialization
	void Start()
	{
	}

	public void Init(int levelNumber, bool isUnlocked, int stars)
	{
		numberLabel.text = levelNumber.ToString();
		lockSprite.gameObject.SetActive(!isUnlocked);
	}
}
