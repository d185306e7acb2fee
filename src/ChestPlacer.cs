/*
 * Keeps a chest hidden until every listed enemy has died, then shows it. If the chest is already
 * unlocked, the enemies are hidden instead and no deaths are counted.
 */
using UnityEngine;

public class ChestPlacer : MonoBehaviour {
	public Enemy[] enemies;
	public Chest chest;
	
	private int maxEnemiesCount;
	private int deadEnemiesCount;
	
	void Start()
	{
		chest.gameObject.SetActive(false);
		
		if(Controller.IsChestUnlocked(chest.type))
		{
			for(int i = 0; i < enemies.Length; i++)
			{
				enemies[i].gameObject.SetActive(false);
			}
		}
		else
		{
			maxEnemiesCount = enemies.Length;
			
			for(int i = 0; i < enemies.Length; i++)
			{
				enemies[i].onDeath += OnEnemyDeath;
			}
		}
	}
	
	void OnDestroy()
	{
		for(int i = 0; i < enemies.Length; i++)
		{
			enemies[i].onDeath -= OnEnemyDeath;
		}
	}
	
	void OnEnemyDeath(Enemy enemy)
	{
		enemy.onDeath -= OnEnemyDeath;
		
		deadEnemiesCount++;
		
		// With an empty enemies array no death ever arrives, so the chest stays hidden.
		if(deadEnemiesCount == maxEnemiesCount)
		{
			PlaceChest();
		}
	}
	
	void PlaceChest()
	{
		chest.Show();
	}
}
