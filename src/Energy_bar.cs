/*
 * Draws a health gauge as two billboards cut from one texture: a frame and a fill whose width
 * follows current HP over maximum HP. Set_Pos places both in world space, Update must run each
 * frame to rescale the fill and fade both, and Render draws the frame first and then the fill.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace MelnoVia
{
	public class Energy_bar
	{
		protected Sce.PlayStation.Core.Graphics.Texture2D	m_tex;
		protected Core.Billboard	waku_bill,bar_bill;
		private float Max_hp,Now_hp,alpha;
		private int alpha_cnt;

		private const float scale = 2.3f;

		public void term()
		{
			this.m_tex.Dispose();
			waku_bill.term();
			bar_bill.term();
		}

		public Energy_bar( float max_hp )
		{
			m_tex = new Texture2D("/Application/images/ingame/energy_bar.png", false );

			waku_bill = new MelnoVia.Core.Billboard( AppMain.graphics , m_tex );
			waku_bill.SetScale( 128.0f * 0.023f , 13f*0.023f);
			waku_bill.SetTextureCoord( 0,0,128,13);

			bar_bill = new MelnoVia.Core.Billboard( AppMain.graphics , m_tex );
			bar_bill.SetScale( 128.0f * 0.023f , 13f*0.023f);
			bar_bill.SetTextureCoord( 0,0,1,1);
			// The fill is anchored at its left edge, so changing its width shrinks or grows it
			// from that side and not from the middle.
			bar_bill.center = new Vector2( 0.0f , 0.5f);
			Max_hp = max_hp;
			Now_hp = 0.0f;
			alpha = 1.0f;
			alpha_cnt = 60;
		}

		public void Set_Pos( ref Vector3 pos)
		{
			waku_bill.pos = pos;
			bar_bill.pos = pos;
			// Shifts the fill left by half the frame width (128 * 0.023 / 2 = 1.472) so its left
			// anchor meets the frame's left edge.
			bar_bill.pos.X -= 128.0f * 0.023f / 2.0f;
		}


		public void Update( float now_hp )
		{
			// Any change in HP restores full opacity and restarts the 60-frame hold before fading.
			if( Now_hp != now_hp)
			{
				Now_hp = now_hp;
				alpha = 1.0f;
				alpha_cnt = 60;
			}
			if( alpha_cnt > 0 )
			{
				alpha_cnt--;
			}else
			{
				alpha_cnt = 0;
				// After the hold, opacity drops 0.1 per frame and stops at 0.2, so from 1.0 it
				// reaches the floor in about eight frames and the gauge stays faintly visible.
				if( alpha > 0.2f )
				{
					alpha -= 0.1f;
				}else
				{
					alpha = 0.2f;
				}
			}
			// Fill width is 2.944 scaled by the HP ratio, so half of the maximum gives 1.472.
			bar_bill.SetScale( 128.0f * 0.023f * (Now_hp / Max_hp),13f*0.022f);
			bar_bill.SetColor( 1f,1f,1f,alpha);
			waku_bill.SetColor( 1f,1f,1f,alpha);
			waku_bill.update_vertexbuffer();
			bar_bill.update_vertexbuffer();
		}

		public void Render( ref Matrix4 vpjmat )
		{
			waku_bill.Render( ref vpjmat );
			bar_bill.Render( ref vpjmat );
		}
	}
}
