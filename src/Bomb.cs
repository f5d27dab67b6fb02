/*
 * Simulates a thrown bomb that falls under gravity, bounces on map tiles, counts down once at
 * rest, then explodes with a burst of fading sprites and a shrinking range ring. Born_Bomb arms an
 * instance and must run before Update. Update advances the BOMB_STATUS machine THROW → START_CNT →
 * BOMB → END → NONE, resolves collisions against the MAP tile list, moves the body and refreshes
 * the billboards. Render then draws whatever the current state shows. Other code reads the
 * collision point, blast radius and status through the getters and can push flags in with
 * Set_Shockflag.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;
using Sce.PlayStation.Core.Audio;

namespace MelnoVia
{
	
	public class Bomb : Missile
	{
		/// <summary>
		/// Number of explosion sprites; at detonation every idle slot is launched at once, and the
		/// end checks look only at slot 0.
		/// </summary>
		private const int BOMBEFFECT_CNT = 6; 
		/// <summary>
		/// BOMB lasts a single Update before becoming END; NONE is both the idle state and the
		/// finished state.
		/// </summary>
		public enum BOMB_STATUS
		{
			NONE,
			THROW,
			START_CNT,
			BOMB,
			END
		};

		/// <summary>
		/// Bit flags combined with |; Update clears DOWN after handling it.
		/// </summary>
		public enum SHOCK_FLAG
		{
			NONE	   = 0,
			DOWN 	   = 0x1,
			FRONT 	   = 0x2,
			DOWN_FRONT = DOWN | FRONT,
			BACK	   = 0x4,
			DOWN_BACK  = DOWN | BACK,
		};

		/// <summary>
		/// One explosion sprite whose alpha rises, then falls; vec is its drift per update.
		/// </summary>
		public struct Effect_set // 爆発エフェクト
		{
			public enum STATUS
			{
				NONE,
				ADD_ALPHA,
				DOWN_ALPHA
			};
			public Billboard board;
			public Vector3 vec;
			public float alpha;
			public float scale;
			public STATUS status;
		};

		// リング
		private Ringboard ring_bill;

		private Billboard   fuse_effect; //　火花

		// フィールドで保持する値 BornBombで設定
		private float blast_radius; 
		private Vector3 down_point;
		private Vector3 front_point; 
		private Vector3 back_point;

		private float Scale;
		private Vector3 Coll_point; // 衝突点

		// BOX側で保持する値
		private Effect_set[] effect_board = new Effect_set[BOMBEFFECT_CNT]; //　爆発エフェクトの構造体

		// 荷物の状態
		private BOMB_STATUS status;
		private SHOCK_FLAG shock_flag;

		// テクスチャ
		private Texture2D smoke_tex; 	// 煙のテクスチャ
		private Texture2D fuseeffect_tex; //　導火線エフェクト
		private MAP  map_act;

		// 乱数生成
		private System.Random random = new System.Random((int)AppMain.stopwatch.ElapsedMilliseconds);

		private float fuse_anmcnt;     // 導火線アニメーションカウンタ
		private float ring_alpha; 	// Ringのα値
		private float line_w;		// リング線の範囲
		private bool  ring_drawflag;// Rect描画時間計測

		// 燃焼的な感じ
		private int   init_timer;   // 時限パラメータ
		private float fuse_top; 	// 導火線が上限の時の定数
		private float fuse_bottom;	// 導火線が下限の時の定数
		private float fuse_scale;   // 導火線のスケール

		//爆発音。リリース時に解放
		SoundPlayer bomb_se_player;
		// 爆弾がリリースされた時に流れる音。リロード時に解放
		SoundPlayer sliced_se_player;
		
		/// <summary>
		/// Makes the release sound play only once per armed bomb; Born_Bomb clears it.
		/// </summary>
		bool sliced_se_trg;
		
		/// <summary>
		/// Frees the sound players, then the ring, explosion and spark billboards; Release frees
		/// only the sound players.
		/// </summary>
		public override void term()
		{
			
			if (bomb_se_player.Duration != 0)
			{
				bomb_se_player.Dispose();
			}
			if (sliced_se_player.Duration != 0)
			{
				sliced_se_player.Dispose();
			}
			
			// リング
			ring_bill.term();

			// 爆発エフェクト
			for(int i = 0; i < BOMBEFFECT_CNT; i++)
			{
				effect_board [i].board.term();
			}

			fuse_effect.term();

			base.term();
		}
		
		public override void Release()
		{
			if (bomb_se_player.Duration != 0)
			{
				bomb_se_player.Dispose();
			}
			if (sliced_se_player.Duration != 0)
			{
				sliced_se_player.Dispose();
			}
			base.Release();
		}

		public Bomb(Texture2D tex, 
			Texture2D smoke,
			Texture2D fuse_effect_tex, 
			Sound bounce_se, Sound bomb_se, Sound sliced_se):base(tex, Missile_Manager.TYPE.BOMB, bounce_se) 
		{
			ring_bill = new Ringboard (AppMain.graphics);
			status = BOMB_STATUS.NONE;
			smoke_tex = smoke;
			fuseeffect_tex = fuse_effect_tex;

			//　爆発エフェクトの管理
			for(int i = 0; i < BOMBEFFECT_CNT; i++)
			{
				// Explosion boards draw from m_tex; at detonation they select the 64×64 cell at
				// (128,0), while the bomb body uses (64,0).
				effect_board[i].board = new Billboard(AppMain.graphics, m_tex);
				effect_board[i].alpha  = 0.0f;
				effect_board[i].status = Effect_set.STATUS.NONE;
			}
			
			bomb_se_player = bomb_se.CreatePlayer(); // 生成時にプレイヤーを呼び出す感じでOK
			sliced_se_player = sliced_se.CreatePlayer();
			fuse_effect = new Billboard(AppMain.graphics, fuseeffect_tex);
		}

		public void Set_Bombstatus(BOMB_STATUS val)
		{
			status = val;
		}

		public Vector3 Get_DownCollpoint()
		{
			return down_point;
		}
		
		public float Get_BlastRadius()
		{
			return blast_radius;
		}
		
		public BOMB_STATUS Get_Bombstatus()
		{
			return status;
		}

		public Vector3 Get_CollPoint()
		{
			return Coll_point;
		}

		public float Get_Bombsize()
		{
			return Scale;
		}

		/// <summary>
		/// Arms the bomb for a new throw by resetting state, flags, timers, ring and fuse values,
		/// and sets m_stats so it is updated and drawn. Fuse offsets scale with size relative to
		/// 3.2; with size 3.2 the spark sits between 0.8 and 1.25 above the centre.
		/// </summary>
		public void Born_Bomb(ref Vector3 pos, ref Vector3 vec, float size, ref MAP act, float radius, int time)
		{
			// 球のサイズを取得
			Scale = size;
			miss_bill.SetTextureCoord(64, 0, 64, 64);
			miss_bill.SetScale(Scale, Scale);
			m_Pos = pos;
			m_Vec = vec;
			// The collision point sits 0.1 below the centre; Update recomputes it after each move.
			Coll_point = new Vector3(m_Pos.X, m_Pos.Y - 0.1f, 0.0f);		// 当たり点のカリングチェックよう
			m_stats = Stats.UPDATE_AND_RENDERING;
			m_Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			blast_radius = radius;
			status = BOMB_STATUS.THROW;
			shock_flag = SHOCK_FLAG.NONE;
			map_act = act;
			init_timer = time;
			// init_timer keeps the full countdown so Update can compute the fraction already
			// burned.
			timer = time;

			ring_drawflag = false;
			ring_alpha = 0.0f;
			line_w = 0.1f;

			// 火花初期化 
			fuse_effect.SetScale(0.8f, 0.8f);

			// アニメーションカウンタ
			fuse_anmcnt = 0.0f;

			fuse_top = 1.25f * (Scale / 3.2f);
			fuse_bottom = 0.8f * (Scale / 3.2f);
			fuse_scale = 0.9f * (Scale / 3.2f);
			fuse_effect.SetScale(fuse_scale, fuse_scale);

			sliced_se_trg = false;
		}

		// 【デバッグ用】ロフト移動
		public void Set_Pos(Vector3 pos)
		{
			m_Pos = pos;
		}

		public void Set_Shockflag(SHOCK_FLAG val)	// AABBで圧し戻したときに使用
		{				
			shock_flag = val;
		}

		/// <summary>
		/// Runs once per frame, and the order matters: collisions snap the position before velocity
		/// is adjusted and applied, and the explosion state advances before effects and ring are
		/// faded.
		/// </summary>
		public override void Update()
		{
			// 爆発光が消えるとENDに
			if(status == BOMB_STATUS.BOMB)
			{
				// A detonation from the previous update becomes END here, so other code sees BOMB
				// for exactly one update.
				status = BOMB_STATUS.END;
			}
			
			// スローの時、重力の加速度を加算
			if(status == BOMB_STATUS.THROW)
			{
				// Gravity subtracts 0.038 from the vertical speed each update, but only while the
				// bomb is thrown.
				m_Vec.Y -= 0.038f;
			}

			// 画面下に落ちたら消去
			if(m_Pos.Y < -10.0f)
			{
				// Falling below Y = -10 ends the bomb without an explosion.
				status = BOMB_STATUS.NONE;
				m_stats = Stats.NONE;
			}

			// 座標の取得
			down_point = m_Pos + new Vector3(0.0f, -1.0f * (Scale / 3.2f), 0.0f);
			back_point = m_Pos + new Vector3(0.4f, -0.2f, 0.0f);

			foreach (Vector3 apos in map_act.Get_Maplist()) 
			{
				if (down_point.X > apos.X - 0.5f&& down_point.X < apos.X + 0.5f &&
				    down_point.Y > apos.Y - 0.5f && down_point.Y < apos.Y + 0.5f) 
				{
					shock_flag |= SHOCK_FLAG.DOWN;
					// Snaps the bomb onto the tile top so the probe clears it; the bounce sound
					// starts only if it is not already playing.
					m_Pos.Y = apos.Y + 0.5f + (1.03f * (Scale / 3.2f));
					if (se_player.Status == SoundStatus.Stopped)
						se_player.Play();
				}
			}


			// The front probe lies on the -X side, so a hit pushes the bomb out past the tile's +X
			// edge.
			front_point = m_Pos + new Vector3(-0.4f * (Scale / 3.2f), -0.01f * (Scale / 3.2f), 0.0f);
			foreach (Vector3 apos in map_act.Get_Maplist()) 
			{
				if (front_point.X > apos.X - 0.5f   && front_point.X < apos.X + 0.5f&& 
				    front_point.Y > apos.Y - 0.5f && front_point.Y < apos.Y + 0.5f) 
				{
					shock_flag |= SHOCK_FLAG.FRONT;
					m_Pos.X = apos.X + 0.5f + (1.03f * (Scale / 3.2f));
					if (se_player.Status == SoundStatus.Stopped)
						se_player.Play();
				}
			}

			// 荷物が静止したときに
			if((shock_flag & SHOCK_FLAG.DOWN) != 0)
			{
				// The bomb bounces while its landing speed exceeds 0.18; for example, vy -0.5
				// becomes +0.14 and vx keeps 65%. A slower landing stops it, starts the countdown
				// if it was thrown, and shows the ring.
				if(Math.Abs (m_Vec.Y) > 0.18f)
				{

					m_Vec.X *= 0.65f;  		// x圧力を徐々に減らす
					m_Vec.Y *= -0.28f; 		// 圧力を徐々に減らす
				}
				else
				{
					if(status == BOMB_STATUS.THROW)
					{
						status = BOMB_STATUS.START_CNT;
					}

					m_Vec.X = 0.0f;
					m_Vec.Y = 0.0f;
					ring_drawflag = true;
				
				}
				
				// XOR clears DOWN because it is known to be set here. FRONT is not cleared in
				// Update, so it keeps scaling vx by -0.05 each update until Born_Bomb or
				// Set_Shockflag resets it.
				shock_flag ^= SHOCK_FLAG.DOWN;
			}
			// 衝突時
			if((shock_flag & SHOCK_FLAG.FRONT) != 0)
			{
				m_Vec.X *= -0.05f;
			}

			//　爆発
			if(status == BOMB_STATUS.START_CNT)
			{
				// timer counts down updates once the bomb is at rest; at zero the explosion sound
				// plays and every idle effect slot is launched.
				if(timer > 0)
				{
					timer--;
				}
				else
				{
					// 爆発音を再生
					bomb_se_player.Play();
					
					// 爆発エフェクトを飛ばす 
					for(int i = 0; i < BOMBEFFECT_CNT; i++)
					{
						if(effect_board[i].status == Effect_set.STATUS.NONE)
						{						
							effect_board[i].status = Effect_set.STATUS.ADD_ALPHA;

							// Next(100) yields 0–99, so each offset falls in [-1, 0.98]; scale
							// ranges from 1.4 to 2.4 and rotation from 0 to 359 degrees about Z.
							Vector2 offset = new Vector2(random.Next(100) * 0.02f - 1.0f,
							                          random.Next(100) * 0.02f - 1.0f);
							
							effect_board[i].board.pos = new Vector3(m_Pos.X + offset.X, m_Pos.Y + offset.Y - 0.2f, 0.0f);
							effect_board[i].board.SetTextureCoord(128, 0, 64, 64);
							effect_board[i].scale =  random.Next(14, 25) * 0.1f;
							effect_board[i].vec = new Vector3(0.0f, 0.0f, 0.0f); 
							Vector3 axis = new Vector3(0.0f, 0.0f, 1.0f);
							effect_board[i].board.Rotate(random.Next(360), ref axis);
						}
					}


					status = BOMB_STATUS.BOMB;
				}

			}

			// 爆発エフェクト
			for(int i = 0; i < BOMBEFFECT_CNT; i++)
			{
				if(effect_board[i].status == Effect_set.STATUS.ADD_ALPHA)
				{
					// Fades in by 45% of the remaining gap (0 → 0.45 → 0.70 → 0.83 …) until within
					// 0.02 of 1, then switches to fading out at 8% per update.
					if(1.0f - effect_board[i].alpha > 0.02f)
					{	
						effect_board[i].alpha +=  (1.0f - effect_board[i].alpha) * 0.45f;
					}
					else
					{
						effect_board[i].alpha = 1.0f;
						effect_board[i].status = Effect_set.STATUS.DOWN_ALPHA;
					}
				}
				else if(effect_board[i].status == Effect_set.STATUS.DOWN_ALPHA)
				{
					if(Math.Abs(0.0f - effect_board[i].alpha) > 0.02f)
					{	
						effect_board[i].alpha +=  (0.0f - effect_board[i].alpha) * 0.08f;
					}
					else
					{
						effect_board[i].alpha = 0.0f;
						effect_board[i].status = Effect_set.STATUS.NONE;
					}
				}
				
				if(effect_board[i].status != Effect_set.STATUS.NONE)
				{
					effect_board[i].board.pos += effect_board[i].vec;
					// A positive Y step each update makes the smoke drift slowly upward.
					effect_board[i].vec.Y += 0.0002f; //　下だと重力　上だと浮力
					// Red and green are scaled above alpha and blue below it, giving the smoke a
					// warm tint that dims as alpha falls.
					effect_board[i].board.SetColor(effect_board[i].alpha * 2.0f, 
					                               effect_board[i].alpha * 1.2f, 
					                               effect_board[i].alpha * 0.9f,
					                               effect_board[i].alpha);
					effect_board[i].board.SetScale(effect_board[i].scale, effect_board[i].scale);
					effect_board[i].board.update_vertexbuffer();
				}
			}
			// Slot 0 stands for all the effects, since they start together; once it goes idle
			// after detonation, the release sound plays once.
			if(status == BOMB_STATUS.END && effect_board[0].status == Effect_set.STATUS.NONE)
			{
				if(!sliced_se_trg)
				{
					sliced_se_trg = true;
					sliced_se_player.Play();
				}
			}

			// Rect表示
			if(ring_drawflag)
			{
				// The ring fades in while waiting and fades out after detonation; reaching zero
				// ends the bomb once the flash has ended too.
				if(!(status == BOMB_STATUS.BOMB || status == BOMB_STATUS.END))
				{
					ring_alpha += (1.0f - ring_alpha) * 0.08f;
					if((1.0f - ring_alpha) < 0.02f)
					{
						ring_alpha = 1.0f;
					}
				}

				if(status == BOMB_STATUS.BOMB || status == BOMB_STATUS.END)
				{
					ring_alpha += (0.0f - ring_alpha) * 0.08f;
					// The bomb only finishes once the ring is nearly transparent and slot 0 has
					// gone idle, which resets both status and m_stats.
					if((ring_alpha - 0.0f) < 0.02f && effect_board[0].status == Effect_set.STATUS.NONE)
					{
						ring_alpha = 0.0f;
						ring_drawflag = false;

						status = BOMB_STATUS.NONE;
						m_stats = Stats.NONE;
					}
				}
			}

			// 燃焼的な単振動、導火線が消えた感じが好ましい。
			float ratio = (float)timer / init_timer;
			float range = (fuse_top - fuse_bottom) * ratio + fuse_bottom;
			if(status == BOMB_STATUS.END)
			{
				fuse_effect.SetColor(1.0f, 1.0f, 1.0f, 0.0f);
			}
			else
			{
				// An alpha of ratio×5 stays above 1 until less than a fifth of the time remains,
				// so the spark only fades near the end.
				fuse_effect.SetColor(1.0f, 1.0f, 1.0f, ratio * 5.0f);
			}

			// Advancing 0.4 per update cycles through frames 0, 1 and 2 of 32-pixel cells, each
			// shown for two or three updates.
			fuse_anmcnt += 0.4f;
			int anmID = (int)fuse_anmcnt % 3;

			// Velocity is applied after the collision response, so this update's snap and bounce
			// take effect before the move.
			m_Pos += m_Vec;	


			// The ring is regenerated every update at blast_radius and is placed on the collision
			// point below.
			ring_bill.Create_Ring(6, line_w, blast_radius);
			ring_bill.SetColor(1.0f, 1.0f, 1.0f, ring_alpha);
			ring_bill.SetTextureCoord(0, 0, 32, 32);

			fuse_effect.pos.X = m_Pos.X;
			fuse_effect.pos.Y = m_Pos.Y + range;
			fuse_effect.pos.Z = m_Pos.Z;
			fuse_effect.SetTextureCoord((uint)anmID * 32, 0, 32, 32);
			fuse_effect.update_vertexbuffer();

			Coll_point = new Vector3(m_Pos.X, m_Pos.Y - 0.1f, 0.0f);
			ring_bill.pos = Coll_point;

			miss_bill.pos = m_Pos;
			miss_bill.update_vertexbuffer();
		}

		/// <summary>
		/// The body disappears once detonated, and the spark is always drawn (transparent in END).
		/// The ring needs both an active m_stats and ring_drawflag, and only active explosion slots
		/// are drawn.
		/// </summary>
		public override void Render(ref Matrix4 vpmat)
		{
			if(!(status == BOMB_STATUS.BOMB || status == BOMB_STATUS.END))
			{
				base.Render(ref vpmat);
			}
			fuse_effect.Render(ref vpmat);


			if (m_stats == Stats.UPDATE_AND_RENDERING || m_stats == Stats.RENDERING_ONLY)
			{
				if(ring_drawflag)
				{
					ring_bill.Render(ref vpmat);
				}
			}

			// 爆発エフェクト 描
			for(int i = 0; i < BOMBEFFECT_CNT; i++)
			{
				if(effect_board[i].status != Effect_set.STATUS.NONE)
				{
					effect_board[i].board.Render(ref vpmat);
				}
			}
		}
	}
}
