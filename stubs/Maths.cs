// Plain stand-in for Unity written for this project, not Unity's code: the vectors, rotations,
// maths helpers, colours and layer masks that the scripts use. Rotations turn about the z axis only,
// as in this 2D game; Random has a fixed seed.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0f, 0f);

    public static Vector2 down => new Vector2(0f, -1f);

    public float magnitude => (float)Math.Sqrt(x * x + y * y);

    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public void Normalize() => this = normalized;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        float distance = (target - current).magnitude;
        // When current equals target and maxDistanceDelta is negative, this divides zero by zero
        // and gives NaN, where Unity returns target.
        return distance <= maxDistanceDelta ? target : current + (target - current) / distance * maxDistanceDelta;
    }

    public static Vector2 Reflect(Vector2 inDirection, Vector2 inNormal)
    {
        return inDirection - inNormal * (2f * (inDirection.x * inNormal.x + inDirection.y * inNormal.y));
    }

    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    /// <summary>
    /// Below a length of 1e-5 this scales up by 1e5 instead of giving zero as Unity does, e.g.
    /// (1e-6, 0, 0) becomes (0.1, 0, 0).
    /// </summary>
    public Vector3 normalized => this * (1f / Math.Max((float)Math.Sqrt(x * x + y * y + z * z), 1e-5f));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
}

public struct Quaternion
{
    private float angle;

    public static Quaternion identity => new Quaternion();

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };

    public static Quaternion Inverse(Quaternion q) => new Quaternion { angle = -q.angle };

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { angle = a.angle + b.angle };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float cos = (float)Math.Cos(q.angle * Mathf.Deg2Rad);
        float sin = (float)Math.Sin(q.angle * Mathf.Deg2Rad);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 57.29578f;
    public const float Deg2Rad = 0.01745329f;

    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

    public static float Floor(float f) => (float)Math.Floor(f);

    public static float Max(float a, float b) => Math.Max(a, b);
}

public static class Random
{
    private static System.Random generator = new System.Random(1);

    public static Vector2 insideUnitCircle
    {
        get
        {
            double angle = generator.NextDouble() * 2 * Math.PI;
            float radius = (float)Math.Sqrt(generator.NextDouble());
            return new Vector2(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle));
        }
    }

    public static void InitState(int seed) => generator = new System.Random(seed);

    /// <summary>
    /// NextDouble stays below 1, so maxInclusive itself is never returned, unlike Unity's Range.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public static Color white => new Color { r = 1f, g = 1f, b = 1f, a = 1f };
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}
