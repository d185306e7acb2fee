using UnityEngine;

/// <summary>
/// Sits on a character's model next to its Animator and relays the animation events of the jump,
/// attack, howl and throw clips.
/// </summary>
public class PlayerModel : MonoBehaviour {
	public System.Action onJumpComplete;
	public System.Action onCompleteAttackComplete;
	public System.Action onHowlComplete;
	public System.Action onThrow;

	void JumpComplete() {
		if (onJumpComplete != null) {
			onJumpComplete();
		}
	}

	void AttackComplete() {
		if (onCompleteAttackComplete != null) {
			onCompleteAttackComplete();
		}
	}

	void HowlComplete() {
		if (onHowlComplete != null) {
			onHowlComplete();
		}
	}

	void Throw() {
		if (onThrow != null) {
			onThrow();
		}
	}
}
