using UnityEngine;

/// <summary>
/// Spawns the cub and records its birth and family status under member number 4.
/// </summary>
public class FamilyController : MonoBehaviour {
	public FamilyMember familyPrefab;
	public GameObject cubPrefab;
	public int maxFamilyMembers = 4;
	public Transform[] nonFriendsStartingPoints;

	void Start () 
	{
		Invoke("SetupStartingFamily",0.2f);

	}

	public void ShowCub()
	{
		var cub = Instantiate(cubPrefab);
		cub.transform.localScale = cubPrefab.transform.localScale;
		// Puts the cub one unit to the player's left, facing the same way.
		cub.transform.position = GameController.SharedController().player.transform.TransformPoint(new Vector3(-1f,0f, 0f));
		cub.transform.eulerAngles = GameController.SharedController().player.transform.eulerAngles;
	}

	public void CubBorned()
	{
		Controller.UnlockFamilyMember(4);
		Controller.MakeFamilyFriend(4);
		Controller.CubBorned();
	}

	void SetupStartingFamily()
	{
		// Mates are numbers 1 to maxFamilyMembers-1; number 4 is the cub. A mate that is not yet a
		// friend appears only if it has a starting point.
		for(int i=1; i<maxFamilyMembers; i++)
		{
			if(Controller.IsFamilyFriend(i) || i <= nonFriendsStartingPoints.Length)
			{
				CreateFamilyMember(i);
			}
		}

		if(Controller.IsCubBorned())
		{
			CreateFollowingCub();
		}
	}

	void CreateFamilyMember(int currFamilyNumber)
	{
		FamilyMember fm = Instantiate(familyPrefab);
		fm.familyNumber = currFamilyNumber;
		fm.name = "FamilyMember_"+currFamilyNumber;

		// A friend places itself by the player and follows (FamilyMember.Start); any other mate
		// waits wild at its starting point with an 8 unit trigger, as the cub does.
		if(!Controller.IsFamilyFriend(currFamilyNumber))
		{
			fm.gameObject.AddComponent<FamilyInteraction>();
			SphereCollider col = fm.gameObject.AddComponent<SphereCollider>();
			col.radius = 8f;
			col.isTrigger = true;
			fm.transform.position = nonFriendsStartingPoints[currFamilyNumber-1].position;
		}
	}

	void CreateSittingCub()
	{
		GameObject go = Instantiate(cubPrefab);
		Cub cub = go.GetComponent<Cub>();
		cub.transform.localScale = cubPrefab.transform.localScale;
		cub.Init();

		FamilyMember fm = Instantiate(familyPrefab);
		fm.familyNumber = 4;
		// Cub members are half the size of the family prefab.
		fm.transform.localScale = familyPrefab.transform.localScale*0.5f;
		fm.name = "Cub";
	}

	void CreateFollowingCub()
	{
		int currFamilyNumber = 4;
		FamilyMember fm = Instantiate(familyPrefab);
		fm.familyNumber = currFamilyNumber;
		fm.transform.localScale = familyPrefab.transform.localScale*0.5f;
		fm.name = "FamilyMember_"+currFamilyNumber;

		// Members that are not yet friends get an 8 unit trigger so the player can approach them.
		if(!Controller.IsFamilyFriend(currFamilyNumber))
		{
			fm.gameObject.AddComponent<FamilyInteraction>();
			SphereCollider col = fm.gameObject.AddComponent<SphereCollider>();
			col.radius = 8f;
			col.isTrigger = true;
			fm.transform.position = Vector3.zero; //if child is not far away it will be triggered before it has got its position on the map
			
		}
	}
}
