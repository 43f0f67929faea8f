// Stands in for the Unity engine's vector and rotation types: degrees, y up, z forward, Euler z then x then y.
using Num = System.Numerics;

namespace UnityEngine;

/// <summary>
/// No == operator is defined, and the default equality compares fields exactly, whereas Unity's
/// Vector3 == counts vectors within a tiny distance as equal.
/// </summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).n.Length();
    public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) => inDirection - inNormal * (2 * Num.Vector3.Dot(inDirection.n, inNormal.n));
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

    internal Num.Vector3 n => new(x, y, z);
    internal static Vector3 U(Num.Vector3 v) => new(v.X, v.Y, v.Z);
}

public struct Quaternion
{
    public float x, y, z, w;
    internal static readonly Quaternion identity = new(0, 0, 0, 1);
    const float D = MathF.PI / 180;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion Euler(float x, float y, float z) => U(Num.Quaternion.CreateFromYawPitchRoll(y * D, x * D, z * D));

    public static Quaternion LookRotation(Vector3 forward)
    {
        var length = forward.n.Length();
        return Euler(length == 0 ? 0 : -MathF.Asin(forward.y / length) / D, MathF.Atan2(forward.x, forward.z) / D, 0);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => U(Num.Quaternion.Slerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        Num.Vector3 from = Num.Vector3.Normalize(fromDirection.n), to = Num.Vector3.Normalize(toDirection.n), axis = Num.Vector3.Cross(from, to);
        if (axis.LengthSquared() < 1e-12f)
            axis = Num.Vector3.Cross(from, MathF.Abs(from.X) < .9f ? Num.Vector3.UnitX : Num.Vector3.UnitY);
        return U(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis), MathF.Acos(Math.Clamp(Num.Vector3.Dot(from, to), -1, 1))));
    }

    public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.U(Num.Vector3.Transform(point.n, rotation.n));

    public Vector3 eulerAngles
    {
        get
        {
            static float Degrees(float r) => (r / D % 360 + 360) % 360;
            return new(Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        }
    }

    internal Num.Quaternion n => new(x, y, z, w);
    internal static Quaternion U(Num.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
    internal Quaternion Inverse() => U(Num.Quaternion.Inverse(n));
    internal Quaternion Times(Quaternion q) => U(n * q.n);
    internal Quaternion Normalized() => U(Num.Quaternion.Normalize(n));
}

public struct Matrix4x4
{
    Num.Matrix4x4 m;

    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) =>
        new() { m = Num.Matrix4x4.CreateScale(s.n) * Num.Matrix4x4.CreateFromQuaternion(q.n) * Num.Matrix4x4.CreateTranslation(pos.n) };

    public Matrix4x4 inverse
    {
        get
        {
            Num.Matrix4x4.Invert(m, out var i);
            return new() { m = i };
        }
    }

    public Vector3 MultiplyVector(Vector3 vector) => Vector3.U(Num.Vector3.TransformNormal(vector.n, m));
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
}
