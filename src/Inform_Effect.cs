/*
 * Shows five text billboards fixed along the world X axis that fade with the camera's horizontal
 * distance. Each frame, a board's opacity is 1 minus the distance over 24, clamped at zero, so a
 * board appears as the camera comes within 24 units and is fully opaque when directly level.
 * SetCamact must run before Update or Render because both read the camera. Boards at zero opacity
 * are neither updated nor drawn.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;


namespace MelnoVia
{
	public class Inform_Effect : Actor
	{
		private MelnoVia.Core.Billboard[] board = new MelnoVia.Core.Billboard[5];
		private float[] alpha = new float[ 5 ];
		
		private Sce.PlayStation.Core.Graphics.Texture2D	inform_tex;
		
		private Camera_3D cam_act;
		
		public override void Term()
		{
			for(int i = 0 ; i < 5 ; i ++)
			{
				board[i].term();
			}
			this.inform_tex.Dispose();
			base.Term();
		}
		
		public Inform_Effect( string name ) : base(name)
		{
			inform_tex = new Texture2D("/Application/images/ingame/text/inform_txt.png",false);
			// 2.56 x 1.28 scaled by 3.5 gives 8.96 x 4.48, the same 2:1 shape as the 256x128
			// texture cut.
			Vector2 scale = new Vector2( 2.56f , 1.28f ) * 3.5f;
			
			for(int i = 0 ; i < 5 ; i ++)
			{
				board[i] = new MelnoVia.Core.Billboard( AppMain.graphics , inform_tex );
				alpha[i] = 0.0f;
			}
			
			board[0].pos = new Vector3( 80.0f , 6.0f , -2.0f );
			board[0].SetScale( ref scale );			
			// The first board uses the right half of the texture, and the other four share the
			// left half.
			board[0].SetTextureCoord( 256 , 0 , 256 , 128 );

			board[1].pos = new Vector3( 115.0f , 6.0f , -2.0f );
			board[1].SetScale( ref scale );
			board[1].SetTextureCoord( 0 , 0 , 256 , 128 );

			board[2].pos = new Vector3( 150.0f , 6.0f , -2.0f );
			board[2].SetScale( ref scale );
			board[2].SetTextureCoord( 0 , 0 , 256 , 128 );

			board[3].pos = new Vector3( 235.0f , 6.0f , -2.0f );
			board[3].SetScale( ref scale );
			board[3].SetTextureCoord( 0 , 0 , 256 , 128 );

			board[4].pos = new Vector3( 239.0f , 10.0f , -2.0f );
			board[4].SetScale( ref scale );
			board[4].SetTextureCoord( 0 , 0 , 256 , 128 );
		}
		
		public void SetCamact( ref Camera_3D act)
		{
			cam_act = act;
		}
		
		public override void Update()
		{
			for(int i = 0 ; i < 5 ; i++)
			{
				// With the camera at X 100 and the board at 115, the distance is 15 / 24 = 0.625,
				// which gives an opacity of 0.375.
				float sabun = FMath.Abs( cam_act.GetCamPos().X - board[i].pos.X ) / 24.0f;
				if( sabun > 1.0f)
				{
					sabun = 1.0f;
				}
				alpha[i] = 1 - sabun;
			}
			
			for(int i = 0 ; i < 5 ; i++)
			{
				if( alpha[i] > 0.0f)
				{
					board[i].SetColor( 1.0f , 1.0f , 1.0f , alpha[i]);
					board[i].update_vertexbuffer();
				}
			}
			base.Update();
		}
		
		//描画
		public override void Render()
		{
			Matrix4 cam_mat = cam_act.GetCam_mat();
			for(int i = 0 ; i < 5 ; i++)
			{
				if( alpha[i] > 0.0f)
				{
					board[i].Render( ref cam_mat);
				}
			}
			base.Render();
		}
	}
}
