/*
 * Runs a family member's birth sequence on timers: Init freezes the body in a tired pose, and six
 * seconds later GiveBirth announces the cub, sets the player and family howling and spawns the
 * cub. Four seconds on, the fade-in's completion records the birth and reloads the scene; at six
 * seconds the howling stops and the member idles again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FamilyBirth : MonoBehaviour {
	
	Animator modelAnimator;

	void OnDestroy()
	{		
		// Drops any pending scheduled steps when this component is destroyed.
		CancelInvoke();
	}

	public void Init(Animator animator, Rigidbody rigidbody)
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		animator.SetTrigger("Tired");

		modelAnimator = animator;
		Invoke("GiveBirth",6f);
	}

	void GiveBirth()
	{
		GameController.SharedController().ShowAchNotification("A Baby is Born",12);

		GameController.SharedController().soundManager.PlayCubBornSound();

		GameController.SharedController().player.Howl(false);
		GameController.SharedController().soundManager.PlayCallSound();
		GameController.SharedController().player.MakeFamilyMembersHowl();

		GameController.SharedController().familyController.ShowCub();

		Invoke("StopHowling",6f);
		Invoke("FadeIn",4f);
	}

	void FadeIn()
	{
		GameController.SharedController().fadeInfadeOut.FadeIn();
        //onFadeInComplete
		GameController.SharedController().fadeInfadeOut.OnFadeInComplete = ()=>{
			GameController.SharedController().familyController.CubBorned();
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			Destroy(this);
		};
	}

	void StopHowling()
	{
		GameController.SharedController().player.StopHowling(false);
		GameController.SharedController().player. StopFamilyMembersHowl();

		GetComponent<FamilyMember>().enabled = true;
		GetComponent<FamilyMember>().StopBirth();
		modelAnimator.SetTrigger("Idle");
	}
}
