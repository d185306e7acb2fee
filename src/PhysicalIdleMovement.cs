/*
 * Walks a rigidbody back and forth between two points set moveDistance ahead of and behind where
 * InitMovement found it. Update flips its facing and target whenever it comes within
 * minCheckDistance of the current target, and FixedUpdate drives velocity along its forward
 * direction. StopMovement freezes it, and ResumeMovement restarts it only when the last stop
 * allowed resuming.
 */
using UnityEngine;

public class PhysicalIdleMovement : MonoBehaviour
{
    Rigidbody myRigidbody;
    Transform myTransform;

    Vector3 targetPos1;
    Vector3 targetPos2;
    Vector3 targetPos;

    public float moveDistance = 15f;

    bool canMove;
    int speed;

    bool canResume = true;

    /// <summary>
    /// With moveDistance 15 the body turns about 5 units either side of its start, since it turns
    /// once it is within 10 of a target 15 away.
    /// </summary>
    private const int minCheckDistance = 10;

    void Start()
    {
    }

    void Update()
    {
        if (canMove)
        {
            float distance = Vector3.Distance(myTransform.position, targetPos);
            if (distance < minCheckDistance)
            {
                ChangeDirection();
            }
        }
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            // Inside FixedUpdate Time.deltaTime returns the fixed step, so speed 100 at 0.02 s
            // gives 2 units per second.
            Vector3 v = myTransform.forward * speed * Time.deltaTime;
            v.y = myRigidbody.velocity.y;
            // Forces a downward velocity of at least 2 so the body stays pressed to the ground;
            // any upward velocity is removed.
            if (v.y > -2f)
            {
                v.y = -2f;
            }
            myRigidbody.velocity = v;
        }
    }

    void ChangeDirection()
    {
        myTransform.forward = -myTransform.forward;

        if (targetPos == targetPos1)
        {
            targetPos = targetPos2;
        }
        else
        {
            targetPos = targetPos1;
        }
    }

    public void InitMovement(int speed)
    {
        this.enabled = true;
        if (myRigidbody == null)
        {
            myRigidbody = GetComponent<Rigidbody>();
        }
        if (myTransform == null)
        {
            myTransform = transform;
        }
        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        targetPos1 = myTransform.TransformPoint(Vector3.forward * moveDistance);
        targetPos2 = myTransform.TransformPoint(Vector3.back * moveDistance);
        targetPos = targetPos1;
        this.speed = speed;
        canMove = true;
    }

    public void ResumeMovement()
    {
        this.enabled = true;
        if (canResume)
        {
            canMove = true;
            if (myRigidbody == null)
            {
                myRigidbody = GetComponent<Rigidbody>();
            }
            if (myTransform == null)
            {
                myTransform = transform;
            }
            myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        }
    }

    public void StopMovement(bool canResume)
    {
        this.enabled = false;
        this.canResume = canResume;
        canMove = false;
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }
}
