using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;


namespace MelnoVia.Core
{
	/// <summary>
	/// Static matrix helpers. Translate, Frustum and Ortho put the offset terms in M41..M43.
	/// </summary>
	public class Mathematics
	{
		/// <summary>
		/// ベクトルの外積
		/// </summary>
		/// <param name="v1">Vector 1.</param>
		/// <param name="v2">Vector 2.</param>
		public static Vector3 Cross(ref Vector3 v1, ref Vector3 v2)
		{
			// Right-handed cross product. X (1,0,0) crossed with Y (0,1,0) gives Z (0,0,1), and
			// swapping the arguments negates the result.
			return new Vector3( 
				(v1.Y * v2.Z) - (v1.Z * v2.Y),
				(v1.Z * v2.X) - (v1.X * v2.Z),
				(v1.X * v2.Y) - (v1.Y * v2.X) );
		}
		

		/// <summary>
		/// ビュー変換行列を作る
		/// </summary>
		/// <param name="eye">視点の位置</param>
		/// <param name="target">注視点</param>
		/// <param name="up">視点に対して上のベクトル</param>
		/// <returns>視野変換行列</returns>
		public static Matrix4 LookAtRH(ref Vector3 eye, ref Vector3 target, ref Vector3 up)
		{
			// fc points from the target back to the eye, so the camera looks along its negative
			// axis. If eye equals target, this normalizes a zero vector.
			Vector3 fc = (eye - target).Normalize();
			// up must not be parallel to the view direction, or this cross product is zero and the
			// basis collapses.
			Vector3 rc = Cross(ref up, ref fc).Normalize();
			Vector3 uc = Cross(ref fc, ref rc).Normalize();
			
			Matrix4 aim = new Matrix4();
			aim.M11 = rc.X; aim.M12 = rc.Y; aim.M13 = rc.Z; aim.M14 = 0;
			aim.M21 = uc.X; aim.M22 = uc.Y; aim.M23 = uc.Z; aim.M24 = 0;
			aim.M31 = fc.X; aim.M32 = fc.Y; aim.M33 = fc.Z; aim.M34 = 0;
			aim.M41 = 0;    aim.M42 = 0;    aim.M43 = 0;    aim.M44 = 1;
			
			// The negated eye is expressed in the camera axes before the transpose; this becomes
			// the offset written into M41..M44 below.
			Vector4 neweye = aim * new Vector4(-eye, 1);
			
			// 行列を転置行列に置き換える
			aim = aim.Transpose();
			
			// 視点の位置（オフセット分）を行列に足すのです
			aim.M41 = neweye.X;
			aim.M42 = neweye.Y;
			aim.M43 = neweye.Z;
			aim.M44 = neweye.W;
			
			return aim;
		}
		
		/// <summary>
		/// 角度をラジアンに変換
		/// </summary>
		/// <param name="deg">angle</param>
		private static float radian(float deg)
		{
			// The factor is pi/180, so 90 degrees gives about 1.5708.
			return(deg * 0.017453292f);
		}

		/// <summary>
		/// 錘台(すいだい)投影法を作る
		/// </summary>
		/// <param name="left">視野の左端</param>
		/// <param name="right">視野の右端</param>
		/// <param name="bottom">視野の下端</param>
		/// <param name="top">視野の上端</param>
		/// <param name="_near">視野の近い位置(カメラの位置から)</param>
		/// <param name="_far">視野の遠い位置(カメラの位置から)</param>
		/// <returns>視野から画面にをマッピングするための行列</returns>
		public static Matrix4 Frustum(float left, float right,
		                              float bottom, float top,
		                              float _near, float _far)
		{
			// right equal to left, top equal to bottom, or far equal to near divides by zero. With
			// near 1, left -1 and right 1, A is 1 and C is 0.
			float A = 2.0f * _near / (right - left);
			float B = 2.0f * _near / (top - bottom);
			float C = (right + left) / (right - left);
			float D = (top + bottom) / (top - bottom);
			float BB = -(_far + _near) / (_far - _near);
			float AA = -2.0f * _far * _near / (_far - _near);

			Matrix4 mtx = new Matrix4();
			mtx.M11 = A;	mtx.M12 = 0;	mtx.M13 = 0;	mtx.M14 = 0;
			mtx.M21 = 0;	mtx.M22 = B;	mtx.M23 = 0;	mtx.M24 = 0;
			// The -1 and AA sit in M34 and M43.
			mtx.M31 = C;	mtx.M32 = D;	mtx.M33 = BB;	mtx.M34 = -1;
			mtx.M41 = 0;	mtx.M42 = 0;	mtx.M43 = AA;	mtx.M44 = 0;

			return mtx;
		}


		/// <summary>
		/// 直交投影法を作る
		/// </summary>
		/// <param name="left">視野の左端</param>
		/// <param name="right">視野の右端</param>
		/// <param name="bottom">視野の下端</param>
		/// <param name="top">視野の上端</param>
		/// <param name="_near">視野の近い位置(カメラの位置から)</param>
		/// <param name="_far">視野の遠い位置(カメラの位置から)</param>
		/// <returns>視野から画面にをマッピングするための行列</returns>
		public static Matrix4 Ortho(float left, float right,
		                            float bottom, float top,
		                            float _near, float _far)
		{
			// Ortho places -D, -E and -F in M41..M43, as Frustum and Translate place theirs.
			float A = 2.0f / (right-left);
			float B = 2.0f / (top-bottom);
			float C = -2.0f / (_far - _near);
			float D = (right + left) / (right-left);
			float E = (top + bottom) / (top - bottom);
			float F = (_far + _near) / (_far - _near);
			Matrix4 mtx = new Matrix4();
			mtx.M11 = A;	mtx.M12 = 0;	mtx.M13 = 0;	mtx.M14 = 0;
			mtx.M21 = 0;	mtx.M22 = B;	mtx.M23 = 0;	mtx.M24 = 0;
			mtx.M31 = 0;	mtx.M32 = 0;	mtx.M33 = C;	mtx.M34 = 0;
			mtx.M41 = -D;	mtx.M42 = -E;	mtx.M43 = -F;	mtx.M44 = 1;
			return mtx;
		}


		/// <summary>
		/// 回転行列を作る
		/// </summary>
		/// <param name="deg">回転させる量(角度)</param>
		/// <param name="axis">回転軸</param>
		/// <returns>回転を行う行列</returns>
		public static Matrix4 Rotate(float deg, Vector3 axis)
		{
			float s,c;
			float rad = radian(deg);
			
			s = FMath.Sin(rad);
			c = FMath.Cos(rad);
			
			Matrix4 res = Matrix4.Identity;
			
			// Axis-angle rotation, which needs a unit-length axis or the result also scales. At 90
			// degrees about Z, M11 is 0, M12 is -1 and M21 is 1.
			res.M11 = c + (1-c) * axis.X * axis.X;
			res.M12 = (1-c) * axis.X * axis.Y - axis.Z * s;
			res.M13 = (1-c) * axis.X * axis.Z + axis.Y * s;
			
			res.M21 = (1-c) * axis.X * axis.Y + axis.Z * s;
			res.M22 = c + (1-c) * axis.Y * axis.Y;
			res.M23 = (1-c) * axis.Y * axis.Z - axis.X * s;
			
			res.M31 = (1-c) * axis.X * axis.Z - axis.Y * s;
			res.M32 = (1-c) * axis.Y * axis.Z + axis.X * s;
			res.M33 = c + (1-c) * axis.Z * axis.Z;
 
			return res;
		}

		
		/// <summary>
		/// 平行移動行列を作る
		/// </summary>
		/// <param name="pos">Position</param>
		/// <returns>平行移動行列</returns>
		public static Matrix4 Translate(ref Vector3 pos)
		{
			// Every element is assigned before return, as C# requires for an unassigned struct
			// local.
			Matrix4 trans;

			trans.M11 = 1;	trans.M12 = 0;	trans.M13 = 0;	trans.M14 = 0;
			trans.M21 = 0;	trans.M22 = 1;	trans.M23 = 0;	trans.M24 = 0;
			trans.M31 = 0;	trans.M32 = 0;	trans.M33 = 1;	trans.M34 = 0;
			trans.M41 = pos.X;	trans.M42 = pos.Y;	trans.M43 = pos.Z;	trans.M44 = 1;		

			return trans;
		}

		/// <summary>
		/// 透視投影法を作る
		/// </summary>
		/// <param name="fovy">視野の広さ(角度)</param>
		/// <param name="aspect">視野のアスペクト比</param>
		/// <param name="_near">視野の近い位置(カメラの位置から)</param>
		/// <param name="_far">視野の遠い位置(カメラの位置から)</param>
		/// <returns>視野から画面にをマッピングするための行列</returns>
		public static Matrix4 ProjectionRH(float fovy, float aspect, float _near, float _far)
		{
			float angle = radian(fovy);
			// radius is the horizontal half-width and radius / aspect the vertical one. fovy 90,
			// near 1 and aspect 2 give x from -1 to 1 and y from -0.5 to 0.5.
			float radius = _near * FMath.Tan(angle / 2);

			return Frustum(-radius, radius,
			                -radius / aspect, radius / aspect,
			                _near, _far);
		}

		/// <summary>
		/// Running mean over the latest Value_cnt values. The list fills first, then the oldest
		/// slot is overwritten in turn.
		/// </summary>
		public class Arithmetical
		{
			List<float> Value_list;
			/// <summary>
			/// Must be positive, since zero makes the modulo in SetNewvalue throw.
			/// </summary>
			int Value_cnt;
			/// <summary>
			/// Next slot to overwrite. With initial values it starts after them, so it comes back
			/// to element 0, the oldest, once the list is full.
			/// </summary>
			int iterator;

			public Arithmetical(int value_cnt, float[] value_list=null)
			{
				iterator = 0;
				Value_cnt = value_cnt;
				if(value_list==null)
				{
					Value_list = new List<float>();
				}
				else
				{
					int list_cnt = value_list.Length;
					Value_list = new List<float>(list_cnt);
					for(int a=0;a<list_cnt;a++)
					{
						Value_list.Add(value_list[a]);
					}
					iterator = list_cnt % value_cnt;
				}
			}

			public void SetNewvalue(float val)
			{
				if(Value_list.Count < Value_cnt)
				{
					Value_list.Add(val);
				}
				else
				{
					Value_list[iterator] = val;
				}
				iterator++;
				iterator %= Value_cnt;
			}

			public float GetAverage()
			{
				float ans = 0;

				foreach(float value in Value_list)
				{
					ans += value;
				}
				// With no values this is 0/0, which gives NaN in float rather than an exception.
				return ans / Value_list.Count;
			}
		}
	}
}
