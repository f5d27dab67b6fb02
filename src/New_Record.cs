/*
 * Shows a tilted "new record" billboard at the camera's X and Y with Z 0. It shrinks from its
 * start size to 17 by 2.75, fades in by 0.03 a frame, holds for 120 frames once nearly opaque,
 * then fades out. SetCamact must be called before Update or Render.
 */
using MelnoVia.Core;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace MelnoVia
{
	public class New_Record : Actor
	{
		Texture2D tex;
		Billboard board;

		Vector2 Scale;
		float alpha;

		Camera_3D cam_act;
		/// <summary>
		/// Counts down only while alpha is at least 0.95, which alpha first reaches on the 32nd
		/// frame.
		/// </summary>
		int Show_timer = 0;


		public override void Term ()
		{

			tex.Dispose ();
			board.term ();

			base.Term ();
		}

		public New_Record (string name):base(name)
		{
			tex = new Texture2D ("/Application/images/result/NewRecord_string.png", false);
			board = new Billboard(AppMain.graphics,tex);
			board.SetTextureCoord (0, 0, 340, 55);
			// Shrinking by 0.1 a frame, X reaches 17 in about ten frames and Y reaches 2.75 in
			// about two.
			Scale = new Vector2 (18.02f, 2.9150002f);
			board.SetScale (ref Scale);
			Vector3 rot = new Vector3 (0, 0, 1);
			board.Rotate (-12.0f, ref rot);
			alpha = 0;
			Show_timer = 120;
		}

		public void SetCamact (ref Camera_3D act)
		{
			cam_act = act;
		}

		public override void Update ()
		{
			if (Scale.X > 17.0f) {
				Scale.X-=0.1f;
			}else{
				Scale.X = 17.0f;
			}
			
			if (Scale.Y > 2.75f) {
				Scale.Y-=0.1f;
			}else{
				Scale.Y = 2.75f;
			}

			if (Show_timer > 0) {
			
				if (alpha < 1.0f) {
					alpha += 0.03f;
				} else {
					alpha = 1;
				}
				
				if (alpha >= 0.95f) {
					if (Show_timer > 0)
						Show_timer--;
				}

			} else {
				if (alpha > 0.0f) {
					alpha -= 0.03f;
				} else {
					alpha = 0;
				}
			}
			board.pos = cam_act.GetCamPos ();

			board.pos.Z = 0;

			board.SetScale (ref Scale);
			board.SetColor (1.0f, 1.0f, 1.0f, alpha);
			board.update_vertexbuffer ();
			base.Update ();
		}

		public override void Render ()
		{
			Matrix4 camMatrix = cam_act.GetCam_mat ();
			board.Render (ref camMatrix);
		

			base.Render ();
		}
	}
}
