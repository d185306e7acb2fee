/*
 * Seats a cub beside the player and dresses it with the skin and tattoo stored for family number
 * 4. Init triggers the sit pose, grounds and turns the cub, registers it on the player, then
 * schedules both texture updates.
 */
using UnityEngine;

public class Cub : MonoBehaviour {

	public SkinnedMeshRenderer[] meshRenderers;
	const int familyNumber = 4;
	public int tatooMatIndex = 1;

	void Start () {
	}

	void PlaceAtBack(float zPosDiff, float yPos)
	{
		float xPosDiff = -1f;

		Transform playerTransform = GameController.SharedController().player.transform;
		Vector3 raycastOrigin = playerTransform.position + playerTransform.forward * zPosDiff + playerTransform.right * xPosDiff;
		raycastOrigin.y = yPos;
		RaycastHit hit;
		// Casts straight down from 5 units above the player's height, one unit to the player's
		// left; with no hit the cub keeps its current position.
		if (Physics.Raycast(raycastOrigin,Vector3.down,out hit))
		{
			transform.position = hit.point;
		}
	}

	public void Init()
	{
		Animator anim = GetComponentInChildren<Animator>();
		anim.SetTrigger("Sit");
		PlaceAtBack(0f,GameController.SharedController().player.transform.position.y+5f);
		transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		GameController.SharedController().player.cub = this;

		// Both updates run a quarter second later, after Init has returned.
		Invoke("UpdateTexture",0.25f);
		Invoke("UpdateTatoo",0.25f);
	}

	public void UpdateTexture ()
	{
		int textureIndex = Controller.GetTextureIndex(familyNumber);

		for(int i=0; i<meshRenderers.Length; i++)
		{
			meshRenderers[i].material = GameController.SharedController().characterEditor.mats[textureIndex];
		}
	}

	public void UpdateTatoo()
	{
		int tatooIndex = Controller.GetTatooIndex(familyNumber);
		for(int i=0; i<meshRenderers.Length; i++)
		{
			meshRenderers[i].materials[tatooMatIndex].mainTexture = GameController.SharedController().characterEditor.tatooTextures[tatooIndex];
		}
	}
}
