/*
 * One half of a split sprite: a Triboard that is launched with a speed set by its motion number,
 * falls under gravity, spins and fades out. Particle_Manager creates them in up/down pairs, calls
 * Update while is_live is true, and removes them once it turns false. Alpha drops 0.035 per Update
 * from 1, so a piece dies after about 30 updates.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using MelnoVia.Core;

namespace MelnoVia
{
	public class Particle
	{
		private Triboard board;
		private int Motion_num;
		private Vector3 pos;
		private Vector3 vec;
		float alpha;//あるふぁ
		public bool is_live;
		bool up;
		private float deg;  // 回転する量
        /// <summary>
        /// Only the constructor and SetFallflag write this flag.
        /// </summary>
        private bool is_fall;   // 地面で真っ暗になった時に落下させないためのフラグ

        public void term()
        {
            board.term();
        }

        //パーティクル初期化
        public Particle(Texture2D tex, ref Vector3 init_pos, bool is_up,int motion_num)
		{
            is_fall = true;
            Motion_num = motion_num;
			board = new Triboard(AppMain.graphics,tex,is_up);//ボード初期化
			pos = init_pos;
			alpha = 1.0f;
			is_live = true;
			up = is_up;
			// The seed is the elapsed time in milliseconds, so two pieces created in the same
			// millisecond share the same spin. The spin is 10.00 to 89.99, since Next excludes
			// 9000.
			Random rnd = new Random((int)AppMain.stopwatch.ElapsedMilliseconds);
			deg = rnd.Next(1000, 9000) * 0.01f;

			if (Motion_num == 0)					//スラッシュ
			{
				if (up) vec = new Vector3(-0.05f, 0.7f, 0);
				else vec = new Vector3(-0.05f, -0.3f, 0);
			}
			else if (Motion_num == 1)			//ゴリラ
			{
				if (up) vec = new Vector3(-0.05f, 0.13f, 0);
				else vec = new Vector3(-0.05f, 0.3f, 0);
			}
			else if (Motion_num == 2)			//頭
			{
				if (up) vec = new Vector3(-0.05f, 0.5f, 0);
				else vec = new Vector3(-0.05f, -0.2f, 0);
			}
			else if (Motion_num == 3)			//タコ
			{
				if (up) vec = new Vector3(-0.05f, 0.8f, 0);
				else vec = new Vector3(-0.05f, -0.1f, 0);
			}
			else if (Motion_num == 4)			//触手
			{
				if (up) vec = new Vector3(-0.05f, 0.9f, 0);
				else vec = new Vector3(-0.05f, 0.5f, 0);
			}
		}
        public void SetFallflag(bool fallflag) { is_fall = fallflag; }

		public Vector3 GetPos() { return pos; }
		public Vector3 GetVec() { return vec; }

		public void SetVec(ref Vector3 lvec) { vec = lvec; }

		public void Set_Texcoord(int sx, int sy, int cw, int ch)
		{
			board.SetTextureCoord((uint)sx, (uint)sy, (uint)cw, (uint)ch);
		}

		public void Set_Scale(ref Vector2 scale)
		{
			board.SetScale(ref scale);
		}

		public void Update()
		{
			// Gravity of 0.04 per update is applied before moving.
			vec.Y -= 0.04f;
            Vector3 axis;
            // The two halves spin in opposite directions about the Z axis.
            if (up == true)
            {
                axis = new Vector3(0, 0, -1);
            }
            else
            {
                axis = new Vector3(0, 0, 1);
            }
            board.Rotate(deg, ref axis);
			pos = pos + vec;
			board.pos = pos;
			
            // A piece is marked dead on the first update that finds alpha no longer positive.
            if (alpha > 0.0f) { alpha -= 0.035f; }
			else { alpha = 0.0f; is_live = false; }
			
            board.SetColor(1, 1, 1, alpha);
			board.update_vertexbuffer();
		}

        public void Render(ref Matrix4 projview)
        {
            board.Render(ref projview);
        }
	}
}
