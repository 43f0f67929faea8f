using System;
using UnityEngine;

[Serializable]
public class RocketCollision : MonoBehaviour
{
    public RocketCollision() { }
    
    public virtual void OnCollisionEnter(Collision collision)
    {
        // Touching the player destroys this rocket and flags a fire through the shared static.
        if (collision.collider.tag == "tagMyFPS" )
        {
            UnityEngine.Object.Destroy(gameObject);
            RocketSoldierAI.isRocketFire = true;
        }
    }
    public virtual void Main() {}
}
