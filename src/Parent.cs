/*
 * Runs a family character. It sits shortly after start and, the first time the player enters its
 * trigger, plays a four-second scene. The scene hides the game UI, hands the main camera from
 * KTCamera to a spline move with look-at, and animates both this character and the player.
 * Afterwards it restores the camera and UI and moves the character to the Family layer. state goes
 * from kNone to kBecomingFamily to kBecameFamily, and each step checks it, so the scene runs once.
 */
using UnityEngine;
using DG.Tweening;

public class Parent : MonoBehaviour {

    public GameObject model;
    public Renderer[] myRenderer;
    public int parentIndex;

    private Animator myAnimator;
    private FamilyInteractionState state;

    const float walkSpeed = 100f;
    const float runSpeed = 250f;

    void Start () {
        myAnimator = model.GetComponent<Animator>();

        if (myRenderer.Length > 0)
        {
            // Unity sends OnBecameInvisible only to objects that have a Renderer, so the helper is
            // added to the first renderer's object rather than to this one.
            ParentRenderer parentRenderer = myRenderer[0].gameObject.AddComponent<ParentRenderer>();
            parentRenderer.OnGotInvisible = () =>
            {
                //Once the parent has become family, remove it when it goes out of view
                if (state == FamilyInteractionState.kBecameFamily)
                {
                    Destroy(gameObject);
                }
            };
        }

        Invoke("Sit", 0.25f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Removing the sphere collider keeps the trigger from firing again; the state check in
            // Play guards the same case a second time.
            Destroy(GetComponent<SphereCollider>());
            Play();
        }
    }

    void Sit()
    {
        myAnimator.SetTrigger("Sit");
    }

    void Play()
    {
        if (state == FamilyInteractionState.kNone)
        {
            state = FamilyInteractionState.kBecomingFamily;

            //Disable UI
            GameController.SharedController().uiController.DisableGameUI();

            //Change camera to player position
            Camera.main.GetComponent<KTCamera>().enabled = false;

            myAnimator.SetTrigger("JumpAndPlay");
            GameController.SharedController().player.JumpAndPlay();
            GameController.SharedController().StopJoystickMovement();

            Camera.main.GetComponent<SWS.splineMove>().StartMove();
            Camera.main.GetComponent<SWS.splineMove>().pathContainer.enabled = true;
            Camera.main.GetComponent<CameraLookAt>().enabled = true;

            transform.LookAt(GameController.SharedController().player.transform);
            GameController.SharedController().soundManager.PlayCubPlaySound();

            GameController.SharedController().ShowAchNotification("Playtime", 12);
            // After 4 seconds, ReturnToNormalRoutine ends the scene, but only if state is still
            // kBecomingFamily.
            Invoke("ReturnToNormalRoutine", 4.0f);
        }
    }

    void ReturnToNormalRoutine()
    {
        if (state == FamilyInteractionState.kBecomingFamily)
        {
            state = FamilyInteractionState.kBecameFamily;
            GameController.SharedController().uiController.EnableGameUI();

            // KTCamera is set up and re-enabled here to take the camera back after the spline
            // move.
            Camera.main.GetComponent<KTCamera>().startingRotation = true;
            Camera.main.GetComponent<KTCamera>().enabled = true;
            Camera.main.GetComponent<KTCamera>().SetNormalValues(true);

            myAnimator.SetTrigger("Idle");
            GameController.SharedController().player.StopJumpAndPlay ();

            // Once in the Family layer, the character counts as family, and the invisibility
            // callback set in Start will destroy it the next time it leaves view.
            gameObject.layer = LayerMask.NameToLayer("Family");

            CheckForQuestCompletion();
        }
    }

    void CheckForQuestCompletion()
    {
        
    }
}

/// <summary>
/// Passes on Unity's OnBecameInvisible, which an object with a renderer receives once no camera
/// sees it, to the OnGotInvisible callback if one is set.
/// </summary>
public class ParentRenderer : MonoBehaviour
{
    public System.Action OnGotInvisible;

    void OnBecameInvisible()
    {
        if (OnGotInvisible != null)
        {
            OnGotInvisible();
        }
    }
}
