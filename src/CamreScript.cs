using System;
using UnityEngine;

[Serializable]
public class CamreScript : MonoBehaviour
{
    private float cameraShakeFactor = 0.3f;

    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        // shake the camara when the missiles are fire

        if (Time.timeScale >= 1 && RocketSoldierAI.isRocketFire)
        {
            // Taking the flag gives one shake for each hit.
            RocketSoldierAI.isRocketFire = false;
            Invoke(nameof(Shake), .1f);
        }
    }
    public virtual void Shake()
    {
        print("Shake Camera");

        iTween.ShakePosition(gameObject, new Vector3(0.3f, 0, 0), cameraShakeFactor);
        Invoke(nameof(CameraRepositioning), 0.5f);
    }
    /// <summary>
    /// Both named objects must exist, or Find returns null and this call throws.
    /// </summary>
    public virtual void CameraRepositioning()
    {

        print("Back to orignal position");
        // return camera to original position at the helicopter
        GameObject.Find("Main Camera").transform.localPosition = new Vector3(0, 0.9070835f, 0);
        GameObject.Find("heliInterier").transform.localPosition = new Vector3(-0.0170173f, 1.294332f, -0.1130926f);
    }
}
