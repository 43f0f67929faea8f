using System;
using UnityEngine;

[Serializable]
public class RocketCollision : MonoBehaviour
{
    public RocketCollision() { }
    
    public virtual void OnCollisionEnter(Collision collision)
    {
        // Touching the player destroys the first "Rocket(Clone)" the scene search finds, which
        // need not be the rocket that hit, and flags a fire through the shared static.
        if (collision.collider.tag == "tagMyFPS" )
        {
            UnityEngine.Object.Destroy(GameObject.Find("Rocket(Clone)"));
            RocketSoldierAI.isRocketFire = true;
        }
    }
    public virtual void Main() {}
}
