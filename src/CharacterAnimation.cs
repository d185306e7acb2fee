using UnityEngine;

[RequireComponent( typeof( CharacterController ) )]
public class CharacterAnimation : MonoBehaviour
{
    [SerializeField]
    [Tooltip( "Animator reference, leave blank for auto-detect" )]
    protected Animator animatorRef;
    private CharacterController characterRef;
    [SerializeField]
    [Tooltip( "Movement animation threshold, define speed at which character will be running" )]
    protected float maxMovementSpeed = 5.0f;

    /// <summary>
    /// Push velocity is set, not added, so a pushed body moves at direction times this value
    /// regardless of its mass.
    /// </summary>
    public float pushPower = 10.0f;

    /// <summary>
    /// Unity event, called on awaking of the scene
    /// </summary>
    private void Awake()
    {
        if ( animatorRef == null ) {
            animatorRef = GetComponentInChildren<Animator>();
        }

        characterRef = GetComponent<CharacterController>();

    }

    private void Update()
    {
        // get speed
        Vector3 speedVector = characterRef.velocity;
        // Vertical velocity is dropped so falling or jumping alone never counts as movement speed.
        speedVector.y = 0.0f;
        float speed = speedVector.magnitude;
        // convert world speed to animation speed

        // set states
        animatorRef.SetFloat( "Speed", Mathf.Clamp01( speed / maxMovementSpeed ) );
        // Any horizontal velocity above zero sets Moving, even when Speed rounds close to zero.
        animatorRef.SetBool( "Moving", ( speed > 0.0f ) );
    }


    /// <summary>
    /// Unity calls this only for hits made by CharacterController.Move, not for objects hitting a
    /// standing character.
    /// </summary>
    private void OnControllerColliderHit( ControllerColliderHit hit )
    {
        // make sure we don't mess with static objects
        if ( hit.gameObject.isStatic ) {
            return;
        }

        // break the objects on collision
        Component breakableComponent = hit.gameObject.GetComponent("BreakableObject");
        // The breakable type is looked up by name, so a renamed class silently stops breaking.
        if (breakableComponent != null) {
            breakableComponent.SendMessage("triggerBreak");
        }

        // access the object rigid body
        Rigidbody gameobjectRigidbody = hit.collider.attachedRigidbody;

        // no rigidbody attached, do nothing
        if ( gameobjectRigidbody == null || gameobjectRigidbody.isKinematic ) {
            return;
        }

        // don't bother if the object is below the character
        if ( hit.moveDirection.y < -0.3f ) {
            return;
        }

        // calculate push direction
        Vector3 pushDirection = new Vector3( hit.moveDirection.x,
                                             0.0f,
                                             hit.moveDirection.z );

        // push object
        gameobjectRigidbody.velocity = pushDirection * pushPower;
    }

}
