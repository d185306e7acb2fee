/*
 * Drives one actor in a scripted cut scene. Init starts it with its place in the sequence. While
 * in the move state, Update pushes it forward. Timed Invoke calls then run an action chosen by the
 * pairing of sceneType and animType. When its part ends it raises onActionComplete with its index
 * so a controller can start the next actor. onStartInteraction lets it wake actors left in a
 * waiting state, and onUpdateMessage asks for the next caption. Most action methods run only from
 * an expected CharacterState.
 */
using UnityEngine;

/// <summary>
/// kWaitingForJump and kWaitingForFight mark actors that have already reported completion and now
/// wait for Interact.
/// </summary>
public enum CharacterState {
	kIdle,
	kMove,
	kFight,
	kJumping,
	kPerformMagic,
	kWaitingForJump,
	kWaitingForFight
}

public enum AnimType {
	kThrow,
	kIdle,
	kFly,
	kWalk,
	kFairyAdvice,
	kJump,
	kExplode,
	kFight
}

public enum CutSceneType {
	kAttack,
	kFight,
	kTakeAway,
	kDropping,
	kFinal
}

public class CutSceneCharacter : MonoBehaviour {

	public float speed = 15f;
	public System.Action<int, CutSceneCharacter> onActionComplete;
	public System.Action<CutSceneCharacter> onStartInteraction;
	public System.Action<CutSceneCharacter> onUpdateMessage;
	public Vector3 moveDirection = Vector3.forward;
	public CutSceneType sceneType;
	public AnimType animType;
	public Transform effectOriginator;
	public GameObject effect;
	/// <summary>
	/// Seconds of movement before the timed action; zero skips movement in Init.
	/// </summary>
	public float walkTime = 0f;

	/// <summary>
	/// Delay before Explode or BreakShield in final scenes; Explode hides the actor after a further
	/// 70% of it.
	/// </summary>
	public float effectTime = 0f;
	public Transform targetTransform1;
	public Transform targetTransform2;
	public string idleAnimTrigger = "Idle";
	public string moveAnimTrigger = "Walk";
	public string actionAnim1Trigger = "Attack";
	Animator myAnimator;
	CharacterState myState;
	Transform myTransform;
	Transform targetTransform;
	int myIndex;

	/// <summary>
	/// moveDirection is taken in local space, so the same vector follows the actor's facing, and
	/// flying actors first turn toward targetTransform. At speed 15 and a 0.02 s frame, the step is
	/// 0.3 units.
	/// </summary>
	void Update() {
		if (myState == CharacterState.kMove) {
			if (animType == AnimType.kFly && targetTransform != null) {
				myTransform.LookAt(targetTransform.position);
			}
			myTransform.Translate(myTransform.TransformDirection(moveDirection) * speed * Time.deltaTime, Space.World);
		}
	}

	void BecomeIdle() {
		myState = CharacterState.kIdle;
		myAnimator.SetTrigger(idleAnimTrigger);
	}

	/// <summary>
	/// With effectTime 2, RemoveSelf runs 1.4 s after the effect appears.
	/// </summary>
	void Explode() {
		effect.SetActive(true);
		Invoke("RemoveSelf", effectTime * 0.7f);
	}

	void RemoveSelf() {
		// The effect is moved to the parent first, so disabling this object does not hide it too.
		effect.transform.parent = transform.parent;
		gameObject.SetActive(false);
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// Hides the effect, asks for the next caption, then starts walking; Move acts only from idle.
	/// </summary>
	void BreakShield() {
		effect.SetActive(false);
		if (onUpdateMessage != null) {
			onUpdateMessage(this);
		}
		Move();
	}

	/// <summary>
	/// Starts only from idle, so a second call is ignored. The scene and animation pairing picks
	/// the action that runs after walkTime; a pairing not listed keeps walking with no timed
	/// action.
	/// </summary>
	void Move() {
		if (myState == CharacterState.kIdle) {
			myState = CharacterState.kMove;
			myAnimator.SetTrigger(moveAnimTrigger);
			if (sceneType == CutSceneType.kFight) {
				Invoke("Fight", walkTime);
			} else if (sceneType == CutSceneType.kAttack) {
				Invoke("PerformMagic", walkTime);
			} else if (sceneType == CutSceneType.kTakeAway && animType == AnimType.kFly) {
				targetTransform = targetTransform1;
				Invoke("PickUp", walkTime);
			} else if (sceneType == CutSceneType.kDropping && animType == AnimType.kFly) {
				Invoke("Drop", walkTime);
			} else if (sceneType == CutSceneType.kTakeAway && animType == AnimType.kFairyAdvice) {
				Invoke("GiveAdvice", walkTime);
			} else if (sceneType == CutSceneType.kFinal && animType == AnimType.kJump) {
				Invoke("Jump", walkTime);
			} else if (sceneType == CutSceneType.kFinal && animType == AnimType.kIdle) {
				Invoke("CompleteAction", walkTime);
			}
		}
	}

	void CompleteAction() {
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// Reached after walking or through Interact while waiting. It reports completion, then asks
	/// the controller to make every actor interact.
	/// </summary>
	void Jump() {
		if (myState == CharacterState.kMove || myState == CharacterState.kWaitingForJump) {
			myState = CharacterState.kJumping;
			myAnimator.SetTrigger(actionAnim1Trigger);
			
			if (onActionComplete != null) {
				onActionComplete(myIndex, this);
			}
			if (onStartInteraction != null) {
				onStartInteraction(this);
			}
		}
	}

	/// <summary>
	/// Stops, asks for the next caption, and reports completion after half of walkTime.
	/// </summary>
	void GiveAdvice() {
		if (myState == CharacterState.kMove) {
			myState = CharacterState.kIdle;
			myAnimator.SetTrigger(idleAnimTrigger);
			Invoke("CompleteAdviceAction", walkTime/2f);
			if (onUpdateMessage != null) {
				onUpdateMessage(this);
			}
		}
	}

	void CompleteAdviceAction() {
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// Puts the carried object back in its normal local pose under this actor's parent, then aims
	/// flight at targetTransform2.
	/// </summary>
	void Drop() {
		if (targetTransform1.GetComponent<EnemyNormalTransform>()) {
			targetTransform1.SetParent(transform.parent);
			targetTransform1.localPosition = targetTransform1.GetComponent<EnemyNormalTransform>().normalPosition;
			targetTransform1.localEulerAngles = targetTransform1.GetComponent<EnemyNormalTransform>().normalAngles;
		}
		targetTransform = targetTransform2;
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// targetTransform was set to targetTransform1 in Move. It is attached to effectOriginator in
	/// its eat pose when one exists, and flight then heads for targetTransform2.
	/// </summary>
	void PickUp() {
		targetTransform.SetParent(effectOriginator);
		if (targetTransform.GetComponent<EnemyEatTransform>()) {
			targetTransform.localPosition = targetTransform.GetComponent<EnemyEatTransform>().eatPosition;
			targetTransform.localEulerAngles = targetTransform.GetComponent<EnemyEatTransform>().eatRotation;
		}
		targetTransform = targetTransform2;
		
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// Throw actors wait for the model's onThrow event before reporting; other types show the
	/// effect and report at once.
	/// </summary>
	void PerformMagic() {
		if (myState == CharacterState.kMove) {
			myState = CharacterState.kPerformMagic;
			myAnimator.SetTrigger(GetTriggerString());

			if (animType == AnimType.kThrow) {
				PlayerModel model = GetComponentInChildren<PlayerModel>();
				model.onThrow += ThrowComplete;
			} else {
				effect.SetActive(true);
				if (onActionComplete != null) {
					onActionComplete(myIndex, this);
				}
			}
		}
	}

	/// <summary>
	/// Unsubscribes first so a later throw is not handled twice. Each throw spawns a copy of effect
	/// at effectOriginator. A MagicBall is launched from there, while a Propeller is moved under
	/// the root's parent before Init.
	/// </summary>
	void ThrowComplete() {
		PlayerModel model = GetComponentInChildren<PlayerModel>();
		model.onThrow -= ThrowComplete;

		Invoke("BecomeIdle", 0.5f);
		GameObject newEffect = Instantiate(effect);
		newEffect.transform.parent = effectOriginator;
		newEffect.transform.localPosition = new Vector3(0, 0, 0);

		if (newEffect.GetComponent<MagicBall>()) {
			newEffect.GetComponent<MagicBall>().Throw(myTransform, 0, 2000f);
		} else if (newEffect.GetComponent<Propeller>()) {
			newEffect.transform.parent = transform.root.parent;
			newEffect.GetComponent<Propeller>().Init(myTransform);
		}
		
		if (onActionComplete != null) {
			onActionComplete(myIndex, this);
		}
	}

	/// <summary>
	/// An idle-type actor becomes a waiting fighter and its animType switches to kFight, so the
	/// next Fight call from Interact plays the attack. onActionComplete is raised on both passes.
	/// </summary>
	void Fight() {
		if (myState == CharacterState.kMove || myState == CharacterState.kWaitingForFight) {
			if (animType == AnimType.kIdle) {
				BecomeIdle();
				myState = CharacterState.kWaitingForFight;
				animType = AnimType.kFight;
			} else {
				myState = CharacterState.kFight;
				myAnimator.SetTrigger(GetTriggerString());
				if (onStartInteraction != null) {
					onStartInteraction(this);
				}
			}
			
			if (onActionComplete != null) {
				onActionComplete(myIndex, this);
			}
		}
	}

	/// <summary>
	/// Any type other than throw, fight and idle gives an empty trigger name.
	/// </summary>
	string GetTriggerString() {
		string triggerStr = string.Empty;
		switch(animType) {
			case AnimType.kThrow:
				triggerStr = actionAnim1Trigger;
				break;
			case AnimType.kFight:
				triggerStr = actionAnim1Trigger;
				break;
			case AnimType.kIdle:
				triggerStr = idleAnimTrigger;
				break;
		}

		return triggerStr;
	}

	/// <summary>
	/// Branches are tried in order: final explode or jump actors with effectTime wait on a timer,
	/// actors with walkTime walk, and the rest report completion at once, with a final jumper first
	/// entering the jump wait. myIndex is set last, so that immediate report passes the index
	/// argument directly.
	/// </summary>
	public void Init(int index) {
		myAnimator = GetComponentInChildren<Animator>();
		myTransform = transform;

		if (effectTime > 0 && sceneType == CutSceneType.kFinal && animType == AnimType.kExplode) {
			Invoke("Explode", effectTime);
		} else if (effectTime > 0 && sceneType == CutSceneType.kFinal && animType == AnimType.kJump) {
			Invoke("BreakShield", effectTime);
		} else if (walkTime > 0) {
			Move();
		} else if (onActionComplete != null) {
			if (sceneType == CutSceneType.kFinal && animType == AnimType.kJump) {
				myState = CharacterState.kWaitingForJump;
			}
			onActionComplete(index, this);
		}
		myIndex = index;
	}

	/// <summary>
	/// Dropping fliers start out carrying targetTransform1 and aim at a new empty object placed at
	/// its starting pose.
	/// </summary>
	public void InitialSetup() {
		if (sceneType == CutSceneType.kDropping && animType == AnimType.kFly) {
			Transform startPose = new GameObject().transform;
			startPose.position = targetTransform1.position;
			startPose.eulerAngles = targetTransform1.eulerAngles;

			targetTransform = startPose;
			if (targetTransform1.GetComponent<EnemyEatTransform>()) {
				targetTransform1.SetParent(effectOriginator);
				targetTransform1.localPosition = targetTransform1.GetComponent<EnemyEatTransform>().eatPosition;
				targetTransform1.localEulerAngles = targetTransform1.GetComponent<EnemyEatTransform>().eatRotation;
			}
		}
	}

	/// <summary>
	/// Called on every actor when one starts an interaction; only actors in a matching waiting
	/// state respond.
	/// </summary>
	public void Interact() {
		if (myState == CharacterState.kWaitingForFight) {
			Fight();
		} else if (sceneType == CutSceneType.kFinal && animType == AnimType.kJump && myState == CharacterState.kWaitingForJump) {
			Jump();
		}
	}

}
