using UnityEngine;

public class Rotate : MonoBehaviour
{
    public int speed = 35;
	
    // Update is called once per frame
    void Update ()
    {
        // Turns about the local Y axis at speed degrees per second; deltaTime keeps the spin
        // frame-rate independent.
        transform.Rotate (Vector3.up * Time.deltaTime * speed);
    }
}
