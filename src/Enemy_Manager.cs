/*
 * Builds every enemy for a stage from the map grid, keeps them in a list sorted by X, and on each
 * update advances live enemies and drops dead ones. The constructor picks textures by stage
 * number, creates common enemies for map codes 2 and 3 and stage-specific boss parts for codes 4,
 * 6, 7 and 8, then sorts and numbers the list. SetCamact must be called before Render, which uses
 * the camera's matrix and position to draw only enemies near the camera. Term disposes the
 * textures and the enemies' billboards.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;

namespace MelnoVia
{
	public class Enemy_Manager : Actor
	{
		/// <summary>
		/// Subtracted from each row's Y so most enemies sit 0.55 below the row position; stage
		/// index 1 bosses use 0.32 instead.
		/// </summary>
		private const float minus_y = 0.55f; 
		
		private Camera_3D cam_act;
		Texture2D zako_tex;
		Texture2D boss_tex;
		Texture2D boss_eyetex;
		
		private List <Enemy> Enemy_List = new List <Enemy>();
		/// <summary>
		/// Set once after construction; removals in Update do not change it.
		/// </summary>
		private int enemy_cnt = 0;
		private int Stage_num;
		
		// 終了
		public override void Term ()
		{
			zako_tex.Dispose();
			boss_tex.Dispose();

			foreach (Enemy enemy in Enemy_List)
			{
				enemy.term ();
			}
			
			// The eye texture is only loaded for stage index 3, so it is only disposed then.
			if(Stage_num == 3)
			{
				boss_eyetex.Dispose();
			}
			
			Enemy_List.Clear ();
			
			base.Term ();
		}
		
		public int GetEnemycounter()
		{
			return enemy_cnt;
		}
	
		public  Enemy_Manager (string name, ref Game_Utility.MAP_DATA map_data, int stage_num) : base (name)
		{
			Stage_num = stage_num;
			// Defaults for stage indices 0–2; index 3 uses slower animation and larger common
			// enemies.
			float anmspeed = 0.18f;
			float zako_size = 1.9f;
			
			// それぞれのステージに対サイズが異なる敵テクスチャを渡す
			switch (stage_num)
			{
			
				case 0:
					// ステージ1
					zako_tex = new Texture2D ("/Application/images/ingame/Zako.png", false);
					boss_tex = new Texture2D ("/Application/images/ingame/boss1.png", false);
					break;
				
				case 1:
					// ステージ2
					zako_tex = new Texture2D ("/Application/images/ingame/Zako.png", false);
					boss_tex = new Texture2D ("/Application/images/ingame/boss2.png", false);
					break;
				
				case 2:
					// ステージ3
					zako_tex = new Texture2D ("/Application/images/ingame/Zako.png", false);
					boss_tex = new Texture2D ("/Application/images/ingame/boss3.png", false);
					break;
				
				case 3:
					// ステージ4
					anmspeed = 0.08f;
					zako_size = 2.1f;
					zako_tex = new Texture2D ("/Application/images/ingame/Cyber_teki_0.png", false);
					boss_tex = new Texture2D ("/Application/images/ingame/Cyber_Boss.png", false);
					boss_eyetex = new Texture2D ("/Application/images/ingame/Boss_Eye.png", false);
					break;
					
				default:
					// デバッグ用
					zako_tex = new Texture2D ("/Application/images/ingame/Zako.png", false);
					boss_tex = new Texture2D ("/Application/images/ingame/boss1.png", false);
					break;
			
			}

			for (int y = 0; y < map_data.h; y++) 
			{
				for (int x = 0; x < map_data.w; x++) 
				{
					// Map cells are row-major at index y*w+x. Y becomes 15 - y - minus_y, so row 0
					// sits at 14.45 and row 10 at 4.45; starting cells x%4 and y%2 put
					// neighbouring enemies out of step.
					if (map_data.mapdata [y * map_data.w + x] == 2) 
					{
						Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (anmspeed, 4, 2, 0, 0, x % 4, y % 2, 64, 64);
						Enemy enemy = new Enemy (zako_tex, new Vector2 (zako_size, zako_size), ref param, 2);
						Vector3 pos = new Vector3 (x , 30 - y - 15 - minus_y, 0.0f);
						enemy.SetPos (ref pos);
						Enemy_List.Add (enemy);
					}
					else if (map_data.mapdata [y * map_data.w + x] == 3) 
					{
						// Code 3 uses the same sheet but its lower two rows, starting at row 2.
						Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (anmspeed, 4, 2, 0, 2, x % 4, 2 + y % 2, 64, 64);
						Enemy enemy = new Enemy (zako_tex, new Vector2 (zako_size, zako_size), ref param, 3);
						Vector3 pos = new Vector3 (x, 30 - y - 15 - minus_y, 0.0f);
						enemy.SetPos (ref pos);
						Enemy_List.Add (enemy);
					}
					
					// ステージ1
					if (stage_num == 0)
					{
						if (map_data.mapdata [y * map_data.w + x] == 4) 
						{
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 8, 2, 0, 0, 0, 0, 150, 300);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (4.05f, 8.1f), ref param, 4);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - minus_y, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
	
					}
					// ステージ2
					else if (stage_num == 1)
					{
						// 前
						if(map_data.mapdata [y * map_data.w + x] == 4) 
						{
							// Stage index 1 assembles a boss from several parts sharing one sheet;
							// anm_h = 1 holds each part on its own row, and each carries its own
							// type code.
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 4, 1, 0, 3, 0, 3, 150, 165);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (4.6499996f, 5.115f), ref param, 4);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - 0.32f, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
						// 後
						else if(map_data.mapdata [y * map_data.w + x] == 6) 
						{
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 4, 1, 0, 1 - 1, 0, 0, 150, 165);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (4.6499996f, 5.115f), ref param, 6);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - 0.32f, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
						// 内
						else if(map_data.mapdata [y * map_data.w + x] == 7) 
						{
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 4, 1, 0, 1, x % 4, 1, 150, 165);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (4.6499996f, 5.115f), ref param, 7);

							Vector3 pos = new Vector3 (x, 30 - y - 15 - 0.32f, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
						// 外
						else if(map_data.mapdata [y * map_data.w + x] == 8) 
						{
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 4, 1, 0, 2, x%4, 2, 150, 165);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (4.6499996f, 5.115f), ref param, 8);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - 0.32f, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
					}
					// ステージ3
					else if (stage_num == 2)
					{
						if (map_data.mapdata [y * map_data.w + x] == 4) 
						{
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.19f, 4, 1, 0, 0, 0, 0, 300, 300);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (8.1f, 8.1f), ref param, 4);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - minus_y, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						}
					}
					
					// ステージ4
					else if (stage_num == 3)
					{
						if (map_data.mapdata [y * map_data.w + x] == 4) 
						{
							// The boss body animates over two 512-pixel cells, while the eye is
							// added at the same position with speed 0 and stays on its first cell;
							// both carry type 4.
							Enemy.ANM_PRAM param = new Enemy.ANM_PRAM (0.08f, 2, 1, 0, 0, 0, 0, 512, 512);
							Enemy enemy = new Enemy (boss_tex, new Vector2 (8.1f, 8.1f), ref param, 4);
							Vector3 pos = new Vector3 (x, 30 - y - 15 - minus_y, 0.0f);
							enemy.SetPos (ref pos);
							Enemy_List.Add (enemy);
						
							Enemy.ANM_PRAM param2 = new Enemy.ANM_PRAM (0.00f, 1, 1, 0, 0, 0, 0, 512, 512);
							Enemy enemy2 = new Enemy (boss_eyetex, new Vector2 (8.4f, 8.4f), ref param2, 4);
							enemy2.SetPos (ref pos);
							Enemy_List.Add (enemy2);
						}					
					}

				}
			}
			
			// Sorts by X, leaving ties in no guaranteed order; num then records each enemy's
			// sorted index.
			Enemy_List.Sort (enemycompare);
			
			enemy_cnt = Enemy_List.Count; 
			for (int i = 0; i < Enemy_List.Count; i++)
			{
				Enemy_List[i].num = i;
			}
			
		}

		// delegateにて使うかも
		int enemycompare (Enemy x, Enemy y)
		{
			// Compares X positions only, giving ascending order.
			if (x.GetPos().X < y.GetPos().X)
			{
				return -1;
			}
			if (x.GetPos().X > y.GetPos().X)
			{
				return 1;
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the list itself, so callers see Update's removals.
		/// </summary>
		public List <Enemy> GetEnemyList ()
		{
			return Enemy_List;
		}
		
		// カメラをActに渡すように
		public void SetCamact (ref Camera_3D act)
		{
			cam_act = act;
		}
		
		// カメラをアクトに既に変更しているのでそのＡＣＴへのコピーを使用することに
		public override void Update ()
		{
			// Dead enemies are skipped here and removed after the loop, because the list cannot be
			// modified while foreach is enumerating it.
			foreach (Enemy enemy in Enemy_List)
			{
				if (enemy.is_live)
				{
				enemy.Update ();
				}
			}
			
			// is_liveフラグにより、デリートを行いコリジョン判定を行っている
			Enemy_List.RemoveAll (CheckDeadEnemy);
		}
		
		// is_liveが消えた即座にコリジョンからもスポーンからも削除する手法
		// こうすることにより、コリジョンでの当たり判定が起こらないが・・・
		// いきなり、変更するのは致命的かもしれない・・・
		static bool CheckDeadEnemy (Enemy enemy)
		{
			return !enemy.is_live;
		}

		
		public override void Render ()
		{
			Matrix4 cam_mat = cam_act.GetCam_mat ();

			foreach (Enemy enemy in Enemy_List)
			{
				if (enemy.is_live == true)
				{
					// Draws only enemies from 23 units left to 25 units right of the camera's X.
					if ((enemy.GetPos().X <= cam_act.GetCamPos().X + 25.0f) 
					 && (enemy.GetPos().X >= cam_act.GetCamPos().X - 23.0f))
					{
						enemy.Render (ref cam_mat);
					}
				}
			}
		}
	}
}
