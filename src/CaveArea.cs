/*
 * Turns a set of fog objects on or off together, all off at start; only objects whose active state
 * differs are changed.
 */
using UnityEngine;

public class CaveArea : MonoBehaviour
{
	public GameObject[] innerFogEffects;
	
	private void Start()
	{
		EnableFogEffect(false);
	}

	public void EnableFogEffect(bool enable)
	{
		for(int i = 0; i < innerFogEffects.Length; ++i) {
			if(innerFogEffects[i].activeSelf != enable) {
				innerFogEffects[i].SetActive(enable);
			}
		}
	}
}
