/*
 * Keeps a perspective camera that eases toward a destination set by SetDestPos and always looks
 * straight at the Z = 0 plane from its own X and Y. Update moves the position and field of view a
 * fraction of the way on each call, rebuilds the view and projection, and stores their product for
 * GetCam_mat.
 */
using Sce.PlayStation.Core;
using MelnoVia;
using MelnoVia.Core;

// カメラクラス
namespace MelnoVia
{
	public class Camera_3D : Actor 
	{ 
		public const float init_deg = 32.0f;


		Matrix4 view_mat;
		Matrix4 proj_mat;
		Matrix4 out_mat;

		Vector3 dest_pos; 	// カメラ目標位置
		Vector3 cam_pos; 	// カメラの位置
		Vector3 target_pos; // カメラの注視点
		Vector3 up_vec; 	// カメラの上方向

		float dest_deg;		// 目標FOV
		float now_deg; 		// 現在のFOV
		float aspect; 		// アスペクト比

		//　コンストラクタ
		public Camera_3D (string name, ref Vector3 init_pos) : base (name)
		{
			// カメラ
			now_deg = init_deg;	
			dest_deg = init_deg;
			cam_pos = init_pos;
			target_pos = new Vector3(cam_pos.X, cam_pos.Y, 0.0f);
			up_vec = new Vector3(0.0f, 1.0f, 0.0f);
			aspect = (float)AppMain.rectScreen.Width / AppMain.rectScreen.Height;

			// カメラ座標をビュー行列に変換
			view_mat = Mathematics.LookAtRH(ref cam_pos, ref target_pos, ref up_vec);

			// 透視変換
			proj_mat = Mathematics.ProjectionRH(now_deg, aspect, 0.1f, 10000.0f);
		}

		// 位置の取得
		public Vector3 GetCamPos ()
		{
			return cam_pos;
		}

		// 目標位置の設定
		public  void SetDestPos (ref Vector3 ldest_pos)
		{
			dest_pos = ldest_pos;
		}
		
		// 目標画角
		public  void SetDestDeg(float dest)
		{
			dest_deg = dest;
		}
		
		// 現在の画角
		public void SetNowDeg(float now)
		{
			now_deg = now;
		}
		
		// 更新
		public	override  void Update ()
		{
			// 位置の更新
			Vector3 dest_power = (dest_pos - cam_pos) * 0.085f;
			cam_pos += dest_power;
			target_pos = new Vector3(cam_pos.X, cam_pos.Y, 0.0f);
			
			// 画角の更新
			now_deg += (dest_deg - now_deg) * 0.01f;
			proj_mat = Mathematics.ProjectionRH(now_deg,
				aspect,
				0.1f,
				10000.0f);
			
			// カメラ座標をビュー行列に変換
			view_mat = Mathematics.LookAtRH(ref cam_pos, ref target_pos, ref up_vec);
			
			// out_mat is assigned only here, so GetCam_mat reflects the last Update.
			out_mat = proj_mat * view_mat;
			
			base.Update ();
		}
		
		// 行列の取得
		public	Matrix4 GetCam_mat ()
		{
			return out_mat;
		}
	}
}
