using UnityEngine;

/// <summary>
/// Item the player can carry: picking switches off its physics, dropping restores it and sets it on
/// the ground below.
/// </summary>
public class Food : MonoBehaviour
{
    private BoxCollider myBoxCollider;
    private SphereCollider mySphereCollider;
    private Rigidbody myRigidbody;

    /// <summary>
    /// Each component is optional; the methods below skip any that is missing.
    /// </summary>
    void Awake ()
	{
        if(GetComponent<Rigidbody>())
        {
            myRigidbody = GetComponent<Rigidbody>();
        }
        if(GetComponent<BoxCollider>())
        {
            myBoxCollider = GetComponent<BoxCollider>();
        }
        if(GetComponent<SphereCollider>())
        {
            mySphereCollider = GetComponent<SphereCollider>();
        }
	}

    public void Pick()
    {
        if(mySphereCollider)
        {
            mySphereCollider.enabled = false;
        }
        if(myBoxCollider)
        {
            myBoxCollider.enabled = false;
        }
        if(myRigidbody)
        {
            // Kinematic while carried so gravity and collisions don't pull it away from the
            // carrier.
            myRigidbody.isKinematic = true;
        }
    }

    public void Drop()
    {
        //	Make the food dropped back to the terrain
        RaycastHit hit;
        // Casting from 10 units above finds the ground even when the food ends up slightly below
        // the surface.
        Vector3 upPosition = transform.position + new Vector3(0f, 10f, 0f);

        // Cast before its colliders are back on, so the ray can't stop on the food itself. If
        // nothing is hit, the food keeps its current position.
        if (Physics.Raycast(upPosition, Vector3.down, out hit))
        {
            transform.position = hit.point;
        }

        if(mySphereCollider)
        {
            mySphereCollider.enabled = true;
        }
        if(myBoxCollider)
        {
            myBoxCollider.enabled = true;
        }
        if(myRigidbody)
        {
            myRigidbody.isKinematic = false;
        }
    }

    public void RemoveMapItem()
    {
        bl_MiniMapItem miniMapItem = GetComponent<bl_MiniMapItem>();

        if(miniMapItem)
        {
            // The minimap icon is removed along with the component so no stale marker stays on the
            // map.
            miniMapItem.DestroyItem(true);
            Destroy(miniMapItem);
        }
    }
}
