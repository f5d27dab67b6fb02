/*
 * Holds one enemy sprite: a position, a billboard and its own copy of the sprite-sheet animation
 * state. Update advances the animation through a grid of cells and writes the chosen cell into the
 * billboard before Render draws it. is_live and num are plain fields that the manager reads and
 * sets.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;

namespace MelnoVia
{
	public class Enemy
	{ 
		private Vector3 pos;
		public Vector2 Scale;
		public ANM_PRAM anm_param;
		public int type;
		public Billboard enemy_bill;
		public bool is_live;
		public int num = 0;
		public Texture2D enemy_tex;
		
		public void term ()
		{
			enemy_bill.term ();
		}
		
		//　コンストラクタ
		public Enemy (Texture2D tex, Vector2 scale, ref ANM_PRAM param, int ltype)
		{			
			enemy_tex = tex;
			enemy_bill = new Billboard (AppMain.graphics, enemy_tex);
			Scale = scale;
			enemy_bill.SetScale (ref Scale);
			anm_param = param;
			is_live = true;
			type = ltype;
		}
		
		public void SetPos (ref Vector3 lpos)
		{
			pos = lpos;
		}
		
		public Vector3 GetPos ()
		{
			return pos;
		}
		
		// 更新
		public void Update ()
		{
			enemy_bill.pos = pos;
					
			// アニメーション
			anm_param.anm_pos_x += anm_param.anm_speed;
			// Columns advance by anm_speed. Once the offset from anm_start_x passes anm_w, x
			// returns to the start and the row steps down, wrapping after anm_h rows (with two
			// rows: 0, 1, 0, 1 …).
			if (anm_param.anm_pos_x - anm_param.anm_start_x > anm_param.anm_w)
			{
				anm_param.anm_pos_x = anm_param.anm_start_x;
				if (anm_param.anm_pos_y - anm_param.anm_start_y < anm_param.anm_h - 1)
				{
					anm_param.anm_pos_y += 1;
				}
				else
				{
					anm_param.anm_pos_y = anm_param.anm_start_y;
				}
			}

			// Float positions are truncated to whole cells; for example, anm_pos_x 2.7 with
			// image_w 64 gives U = 128.
			enemy_bill.SetTextureCoord((uint)anm_param.anm_pos_x * (uint)anm_param.image_w, 
			                           (uint)anm_param.anm_pos_y * (uint)anm_param.image_h, 
			                           (uint)anm_param.image_w, 
			                           (uint)anm_param.image_h);

			enemy_bill.update_vertexbuffer ();
		}
	
			
		
		// 描画
		public void Render (ref Matrix4 vpmat)
		{
			enemy_bill.Render (ref vpmat);
		}
		
		/// <summary>
		/// Animation state measured in cells; Enemy copies it by value, so each enemy animates
		/// independently.
		/// </summary>
		public struct ANM_PRAM
		{
			public float anm_speed;   // アニメーションスピード
			public int anm_w;	      // アニメーションの横枚数
			public int anm_h;	      // アニメーションの縦枚数
			public float anm_pos_x;	  // アニメーションの位置
			public float anm_pos_y;	  // 同上
			public float anm_start_x; // アニメーションのスタートの横位置
			
			public float anm_start_y; // アニメーションのスタートの縦位置
			public int image_w;	      // 読み取るU座標の長さ
			public int image_h;	      // 読み取るV座標の長さ
			
			public ANM_PRAM (float speed, int anmw, int anmh, int startx, int starty, int anm_posx, int anm_posy, int img_w, int img_h)
			{
				anm_speed = speed;
				anm_w = anmw;
				anm_h = anmh;
				anm_pos_x = anm_posx;
				anm_pos_y = anm_posy;
				image_w = img_w;
				image_h = img_h;
				anm_start_x = startx;	
				anm_start_y = starty;
			}
		}
	}
}
