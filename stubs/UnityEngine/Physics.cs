// Stands in for the Unity engine's physics: rigidbodies moved by their velocity, box colliders, contacts and raycasts.
namespace UnityEngine;

public enum RigidbodyConstraints { None, FreezeAll = 126 }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public bool useGravity = true, freezeRotation;
    public RigidbodyConstraints constraints;

    public Vector3 position => transform.position;
    public void MovePosition(Vector3 position) => transform.position = position;
    public void AddForce(Vector3 force) => velocity += force * (1 / 60f / mass);

    /// <summary>
    /// Gravity, freezeRotation and every constraint but FreezeAll are ignored; Unity pulls a body
    /// down when useGravity is set and freezes single axes by flag.
    /// </summary>
    internal override void Step()
    {
        if (constraints != RigidbodyConstraints.FreezeAll)
            transform.position += velocity * Time.deltaTime;
    }
}

public class Collider : Component { }

public class BoxCollider : Collider
{
    public Vector3 center, size = new(1, 1, 1);

    internal Vector3 Min => Corner(-.5f);
    internal Vector3 Max => Corner(.5f);

    /// <summary>
    /// The box stays axis-aligned and uses only its own localScale, while Unity's box turns and
    /// scales with the whole transform.
    /// </summary>
    Vector3 Corner(float f)
    {
        var s = transform.localScale;
        return transform.position + center + new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * f;
    }

    internal bool Overlaps(BoxCollider b)
    {
        Vector3 min = Min, max = Max, bMin = b.Min, bMax = b.Max;
        return min.x < bMax.x && bMin.x < max.x && min.y < bMax.y && bMin.y < max.y && min.z < bMax.z && bMin.z < max.z;
    }
}

public class Collision
{
    public Collider collider;
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point, normal;
}

public static class Physics
{
    // The nearest box the ray enters; a box that holds the origin is passed over.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        hitInfo = default;
        var best = float.MaxValue;
        float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
        foreach (var box in Engine.All<BoxCollider>())
        {
            Vector3 min = box.Min, max = box.Max;
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float near = 0, far = best;
            var axis = -1;
            for (var i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        far = -1;
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (Math.Min(a, b) > near)
                    (near, axis) = (Math.Min(a, b), i);
                far = Math.Min(far, Math.Max(a, b));
            }
            if (axis < 0 || near > far)
                continue;
            best = near;
            var normal = new float[3];
            normal[axis] = -Math.Sign(d[axis]);
            hitInfo = new RaycastHit { collider = box, point = origin + direction * near, normal = new(normal[0], normal[1], normal[2]) };
        }
        return hitInfo.collider;
    }
}
