// Unity engine stand-in, not Unity's code: vectors, rotations, maths, random numbers and time.
using System;

namespace UnityEngine;

public record struct Vector3 (float x, float y, float z)
{
	public static Vector3 up => new Vector3 (0, 1, 0);
	public static Vector3 right => new Vector3 (1, 0, 0);
	public static Vector3 left => -right;
	public static Vector3 forward => new Vector3 (0, 0, 1);
	public static Vector3 back => -forward;

	public float sqrMagnitude => x * x + y * y + z * z;
	public Vector3 normalized => sqrMagnitude > 0 ? this * (1 / MathF.Sqrt (sqrMagnitude)) : this;

	public static float SqrMagnitude (Vector3 vector) => vector.sqrMagnitude;
	public override string ToString () => $"({x}, {y}, {z})";

	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
	public static Vector3 operator - (Vector3 v) => v * -1;
	public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
}

public record struct Quaternion (float x, float y, float z, float w)
{
	public static Quaternion identity => new Quaternion (0, 0, 0, 1);
	internal Quaternion inverse => new Quaternion (-x, -y, -z, w);

	/// Turns z degrees about the z axis, then x about x, then y about y.
	public static Quaternion Euler (float x, float y, float z) => Turn (Vector3.up, y) * Turn (Vector3.right, x) * Turn (Vector3.forward, z);
	public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);

	static Quaternion Turn (Vector3 axis, float degrees)
	{
		Vector3 v = axis * MathF.Sin (degrees * MathF.PI / 360);
		return new Quaternion (v.x, v.y, v.z, MathF.Cos (degrees * MathF.PI / 360));
	}

	public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator * (Quaternion q, Vector3 v)
	{
		Quaternion p = q * new Quaternion (v.x, v.y, v.z, 0) * q.inverse;
		return new Vector3 (p.x, p.y, p.z);
	}
}

public static class Mathf
{
	public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
	public static float Abs (float f) => Math.Abs (f);
	public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	public static int RoundToInt (float f) => (int) Math.Round (f);
}

public static class Random
{
	public static int Range (int min, int max) => System.Random.Shared.Next (min, max);
	/// <summary>
	/// NextSingle stays below 1, so this never returns max, unlike Unity's float Range, which can.
	/// </summary>
	public static float Range (float min, float max) => min + (max - min) * System.Random.Shared.NextSingle ();
}

public static class Time
{
	/// <summary>
	/// Here deltaTime is a settable fixed 0.02, unlike Unity, where it is read-only and measured
	/// each frame.
	/// </summary>
	public static float deltaTime = 0.02f;
	public static float time;
}
