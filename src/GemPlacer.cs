/*
 * Keeps a gem hidden until all listed enemies have died, then shows it. If the gem is already
 * unlocked, the enemies are hidden and no deaths are counted.
 */
using UnityEngine;

public class GemPlacer : MonoBehaviour {

	public Gem gem;
	public Enemy[] enemies;
	
	private int maxEnemiesCount;
	private int deadEnemiesCount;
	
	void Start()
	{
		gem.gameObject.SetActive(false);
		
		if(Controller.IsGemUnlocked(gem.type))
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

	void OnEnemyDeath(Enemy enemy)
	{
		// Unsubscribing here counts each enemy at most once.
		enemy.onDeath -= OnEnemyDeath;
		
		deadEnemiesCount++;
		
		if(deadEnemiesCount == maxEnemiesCount)
		{
			PlaceGem();
		}
	}
	
	void PlaceGem()
	{
		gem.Show();
	}
}
