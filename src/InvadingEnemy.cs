/*
 * Reports its own death: Died passes this component to any OnDeath subscriber.
 */
using System;
using UnityEngine;

public class InvadingEnemy : MonoBehaviour
{
    public Action<InvadingEnemy> OnDeath;

    private void Start()
    {
        
    }

    public void Died()
    {
        if(OnDeath != null)
        {
            OnDeath(this);
        }
    }
}
