// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core): vectors, the matrix and
// FMath, with real math and only the members the game calls.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y) { X = x; Y = y; }

		public static Vector2 One { get { return new Vector2(1f, 1f); } }

		public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
		public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
		public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
		public Vector3(Vector2 xy, float z) { X = xy.X; Y = xy.Y; Z = z; }

		public float LengthSquared() { return X * X + Y * Y + Z * Z; }
		public float Length() { return (float)Math.Sqrt(LengthSquared()); }
		public Vector3 Normalize() { return this / Length(); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
		public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
		public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
	}

	/// <summary>
	/// R, G, B and A name X, Y, Z and W.
	/// </summary>
	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
		public Vector4(Vector3 xyz, float w) { X = xyz.X; Y = xyz.Y; Z = xyz.Z; W = w; }

		public static Vector4 One { get { return new Vector4(1f, 1f, 1f, 1f); } }

		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }
	}

	/// <summary>
	/// Mij is column i, row j: a point maps to x' = M11·x + M21·y + M31·z + M41·w. A * B applies B
	/// first. Exactly these 16 fields, so a local can be filled field by field.
	/// </summary>
	public struct Matrix4
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public Matrix4(float m11, float m12, float m13, float m14,
		               float m21, float m22, float m23, float m24,
		               float m31, float m32, float m33, float m34,
		               float m41, float m42, float m43, float m44)
		{
			M11 = m11; M12 = m12; M13 = m13; M14 = m14;
			M21 = m21; M22 = m22; M23 = m23; M24 = m24;
			M31 = m31; M32 = m32; M33 = m33; M34 = m34;
			M41 = m41; M42 = m42; M43 = m43; M44 = m44;
		}

		public static Matrix4 Identity
		{
			get { return new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); }
		}

		public Matrix4 Transpose()
		{
			return new Matrix4(M11, M21, M31, M41, M12, M22, M32, M42,
			                   M13, M23, M33, M43, M14, M24, M34, M44);
		}

		/// <summary>
		/// Column i of the product is a applied to column i of b.
		/// </summary>
		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Vector4 c1 = a * new Vector4(b.M11, b.M12, b.M13, b.M14);
			Vector4 c2 = a * new Vector4(b.M21, b.M22, b.M23, b.M24);
			Vector4 c3 = a * new Vector4(b.M31, b.M32, b.M33, b.M34);
			Vector4 c4 = a * new Vector4(b.M41, b.M42, b.M43, b.M44);
			return new Matrix4(c1.X, c1.Y, c1.Z, c1.W, c2.X, c2.Y, c2.Z, c2.W,
			                   c3.X, c3.Y, c3.Z, c3.W, c4.X, c4.Y, c4.Z, c4.W);
		}

		public static Vector4 operator *(Matrix4 m, Vector4 v)
		{
			return new Vector4(
				m.M11 * v.X + m.M21 * v.Y + m.M31 * v.Z + m.M41 * v.W,
				m.M12 * v.X + m.M22 * v.Y + m.M32 * v.Z + m.M42 * v.W,
				m.M13 * v.X + m.M23 * v.Y + m.M33 * v.Z + m.M43 * v.W,
				m.M14 * v.X + m.M24 * v.Y + m.M34 * v.Z + m.M44 * v.W);
		}
	}

	public static class FMath
	{
		public static float Sin(float x) { return (float)Math.Sin(x); }
		public static float Cos(float x) { return (float)Math.Cos(x); }
		public static float Tan(float x) { return (float)Math.Tan(x); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float x) { return Math.Abs(x); }
		public static float Floor(float x) { return (float)Math.Floor(x); }
		public static float Radians(float degrees) { return degrees * (float)Math.PI / 180f; }

		/// <summary>
		/// Folds v back and forth between min and max: a triangle wave with period 2 * (max - min).
		/// </summary>
		public static float Mirror(float v, float min, float max)
		{
			float range = max - min;
			float t = (v - min) % (2f * range);
			if (t < 0) t += 2f * range;
			return min + (t > range ? 2f * range - t : t);
		}
	}
}
