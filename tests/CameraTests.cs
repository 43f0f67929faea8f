/*
 * Drives level 2 through Engine frames to check the orbit camera. It first holds still, then
 * circles the helicopter at 12.5 units, and stays put while the game is paused. It also checks
 * CameraRotation's angle clamp and accelerometer reading.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    [Fact]
    public void OrbitCameraCirclesTheHelicopterFromOneAndAHalfSeconds()
    {
        Start(2);
        var camera = GameObject.Find("Orbit Camera").transform;
        var helicopter = GameObject.FindGameObjectWithTag("tagMyFPS").transform;
        // 1.4 seconds is 84 frames, and the camera is still where the scene placed it.
        Engine.Run(1.4f);
        Assert.Equal(Vector3.zero, camera.position);

        Engine.Run(0.2f);
        var yaw = camera.eulerAngles.y;
        Engine.Frame();
        Assert.Equal(12.5f, Vector3.Distance(camera.position, helicopter.position), 3);
        // Yaw drops 0.1 degree per frame, which is 6 degrees a second at 60 frames.
        Assert.Equal(0.1f, yaw - camera.eulerAngles.y, 3);
        Assert.Equal(helicopter.position.x, (camera.rotation * new Vector3(0, 0, 12.5f) + camera.position).x, 3);

        GameManager.isPause = true;
        var paused = camera.position;
        Engine.Run(1);
        Assert.Equal(paused, camera.position);
    }

    [Fact]
    public void PitchIsClampedAndTheAccelerometerReadsAgainstThePoseCalibratedAtStart()
    {
        Input.acceleration = new Vector3(0, -1, 0);
        Start(2);
        var orbit = GameObject.Find("Orbit Camera").GetComponent<CameraRotation>();
        var reading = orbit.getAccelerometer(new Vector3(0, -1, 0));
        // With (0, −1, 0) as the pose at Start, that same reading maps to (0, 0, −1).
        Assert.Equal((0, 0, -1), (MathF.Round(reading.x, 3), MathF.Round(reading.y, 3), MathF.Round(reading.z, 3)));
        // 400 wraps to 40, inside −40 to 80, and −100 clamps to −40.
        Assert.Equal(40, CameraRotation.ClampAngle(400, -40, 80));
        Assert.Equal(-40, CameraRotation.ClampAngle(-100, -40, 80));

        Time.timeScale = 0.5f;
        Assert.Equal(0, CameraRotation.ClampAngle(400, -40, 80));
        Assert.Equal(Vector3.zero, orbit.getAccelerometer(new Vector3(0, -1, 0)));
    }
}
