/*
 * Orbits the camera around a target at a set distance, turning it a little each frame. Start takes
 * the starting yaw and pitch from the current rotation, sets the starting distance and runs a
 * coroutine that allows orbiting after 1.5 seconds. LateUpdate then changes the yaw by 0.1 degrees
 * per frame and places the camera behind the target. A separate calibration stores the inverse of
 * the device tilt read at start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Key Mouse Orbit")]
public class CameraRotation : MonoBehaviour
{
    public Transform target;
    public float distanceMin = 10f;
    public float distanceMax = 15f;
    private float distanceInitial = 12.5f;
    public int yMinLimit = -40;
    public int yMaxLimit = 80;

    private float x;
    private float y;
    private float distanceCurrent;

    bool left;
    bool right;
    bool isInitialized;

    Matrix4x4 calibrationMatrix;

    public virtual void Start()
    {
        // calibration var isInitialized to false
        isInitialized = false;

        // call the calibrate function
        calibrateAccelerometer();

        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        distanceCurrent = distanceInitial;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;

        // call the coroutine
        StartCoroutine(InitializeCamera());
    }

    public virtual void LateUpdate()
    {
        // Orbiting waits until the coroutine sets isInitialized. It also stops while paused, while
        // timeScale is below 1, or when there is no target.
        if (Time.timeScale >= 1 && isInitialized && !GameManager.isPause && target)
        {
            if (right)
                x += 0.1f;
            else if (left)
                x -= 0.1f;
            else
                x -= 0.1f;

            distanceCurrent = Mathf.Clamp(distanceCurrent, distanceMin, distanceMax);
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Rotating (0,0,-distance) puts the camera distanceCurrent units behind the target
            // along its view direction, so it faces the target.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distanceCurrent) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Shifts the angle by one full turn only when it is past ±360, then clamps it. For example,
    /// 370 with limits -40 and 80 becomes 10. Returns 0 whenever timeScale is below 1.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        float clampedAngle;
        if (Time.timeScale >= 1)
        {
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;

            clampedAngle = Mathf.Clamp(angle, min, max);
        }
        else
            clampedAngle = 0;
        return clampedAngle;
    }

    public virtual void calibrateAccelerometer()
    {
        if (Time.timeScale >= 1)
        {
            Vector3 accelerator = Input.acceleration;
            Quaternion rotateQuaternien = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), accelerator);
            Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternien, new Vector3(1, 1, 1));
            // The inverse turns the tilt read now back onto the (0,0,-1) direction, so
            // getAccelerometer gives later readings relative to this pose.
            calibrationMatrix = matrix.inverse;
        }
    }

    public virtual Vector3 getAccelerometer(Vector3 accelerator)
    {
        if (Time.timeScale >= 1)
        {
            Vector3 accelerometer = calibrationMatrix.MultiplyVector(accelerator);
            return accelerometer;
        }
        else
            return Vector3.zero;
    }

    public virtual IEnumerator InitializeCamera()
    {
        yield return new WaitForSeconds(1.5f);

        isInitialized = true;
    }
}
