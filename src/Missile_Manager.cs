/*
 * Spawns and runs waves of arrows and bombs launched ahead of the camera. Update counts fire_cnt
 * down; at zero, if fewer than 20 missiles are live, it fires a wave whose arrow and bomb counts
 * grow with Wave, then resets the interval. Every frame it updates missiles in an updating state
 * and removes those whose state is NONE. SetCamact and SetMapact must be called before the first
 * Update, since firing reads the camera and passes the map to each missile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

using MelnoVia.Core;
using static MelnoVia.Core.Mathematics;

namespace MelnoVia
{
	public class Missile_Manager : Actor
	{
		public enum TYPE
		{
			BOMB = 0,
			ARROW,
		}

		private List<Missile> missiles = new List<Missile> (Missiles_cnt);
		private Texture2D Missile_tex;
		private Texture2D Smoke_tex;
		private Texture2D Fuse_tex;
		private ulong Attack_cnt = 0;
		public const int Missiles_cnt = 32;
		/// <summary>
		/// Sets the bomb count per wave, capped at 3; it grows by one every tenth wave.
		/// </summary>
		private int added_Missile_cnt = 0;
		private Sound arrow_se;
		private Sound arrow_stuck_se;
		private Sound bomb_se;
		private Sound bounce_se;
		private Sound bomb_sliced_se;
		private System.Random rand;

		private Camera_3D cam_act;
		private MAP map_act;
		private int fire_cnt;
		private const int INIT_FIRECNT = 60;
		private const int USUAL_FIRECNT = 120;
		/// <summary>
		/// Camera position at the end of the previous Update, so Fire_Missile measures the distance
		/// moved in one frame.
		/// </summary>
		private Vector3 previous_player_pos;
		private int Wave = 0;
		private Arithmetical player_speed_avg;

		public Missile_Manager (string name) : base(name)
		{
			rand = new System.Random ((int)AppMain.stopwatch.ElapsedMilliseconds);
			Missile_tex = new Texture2D ("/Application/images/ingame/missile_object.png", false); 
			Smoke_tex = new Texture2D ("/Application/images/ingame/smoke.png", false); 
			Fuse_tex = new Texture2D ("/Application/images/ingame/Fuse_effect.png", false); 
			added_Missile_cnt = 0;

			fire_cnt = INIT_FIRECNT;
			Attack_cnt = 0;
			Wave = 0;
			player_speed_avg = new Arithmetical (10);

			arrow_se = new Sound ("/Application/sounds/SE/impact_padlock_drop-004.wav");
			bomb_se = new Sound ("/Application/sounds/SE/explosion_small_close-002.wav");
			bounce_se = new Sound ("/Application/sounds/SE/hit-004.wav");
			bomb_sliced_se = new Sound ("/Application/sounds/SE/blade_sword_impact_slash-001.wav");
			arrow_stuck_se = new Sound ("/Application/sounds/SE/hit_wet-005.wav");
		}

		public List<Missile> Get_Missilelist ()
		{
			return missiles;
		}

		public void SetCamact (ref Camera_3D act)
		{ 
			cam_act = act;
		}

		public void SetMapact (ref MAP act)
		{
			map_act = act;
		}
	
		public override void Term ()
		{
			foreach (Missile missile in missiles) {
				missile.term ();
			}
			missiles.Clear ();
		
			Missile_tex.Dispose ();
			Smoke_tex.Dispose ();
			Fuse_tex.Dispose ();
			arrow_se.Dispose ();
			bomb_se.Dispose ();
			bounce_se.Dispose ();
			arrow_stuck_se.Dispose ();
			bomb_sliced_se.Dispose ();
		
			base.Term ();
		}

		public void Fire_Missile (int cnt, TYPE type, int boom_time)
		{
			Vector3 cam_pos = cam_act.GetCamPos ();
			// Every call adds a sample, so a wave of three arrows adds three equal samples in one
			// frame, plus one from the bomb call even with zero bombs.
			float player_speed = (cam_pos - previous_player_pos).Length ();
		
			player_speed_avg.SetNewvalue (player_speed);
		
			switch (type) {
			case TYPE.ARROW:
				{		
					for (int i = 0; i < cnt; i++) {
						float randPosy = rand.Next (0, 800);
						float speedx = 0;
						float speedy = 0;
					
						// An average speed of 0.26 gives a factor of 0.85; at about 0.70 it
						// reaches 0, and beyond that the arrow's X speed changes sign.
						speedx = rand.Next (83, 99) * (1.35f - player_speed_avg.GetAverage () / 0.52f);
						speedy = rand.Next (33, 36);
			
						Vector3 pos = new Vector3 (cam_pos.X + 28, cam_pos.Y + (randPosy * 0.01f), 0);
						Vector3 speed = new Vector3 (speedx * -0.01f, speedy * 0.014f, 0);
						Arrow missile = new Arrow (Missile_tex, arrow_se, arrow_stuck_se);
						missile.Born_Arrow (ref pos, ref speed, ref map_act);
						Attack_cnt++;
						missiles.Add (missile);
					
					}
				}
				break;
			case TYPE.BOMB:
				{
					for (int i = 0; i < cnt; i++) {
						// Bomb i aims at about 175 - 10i degrees (rand adds -2 to 1) with power
						// 0.0105 + 0.1i; bomb 1 leaves at about (-0.107, 0.029).
						float power = (175 - (i * 10)) + rand.Next (-2, 2);
						float bomb_r = FMath.Radians (power);
						float bomb_cos = FMath.Cos (bomb_r);
						float bomb_sin = FMath.Sin (bomb_r);
						float power_d = 0.0005f + (i * 0.1f + 0.01f);
						Vector3 pos = new Vector3 (cam_pos.X + 32, rand.Next (0, 7) + cam_pos.Y, 0);
						Vector3 speed = new Vector3 (bomb_cos * power_d, bomb_sin * power_d, 0);
						Bomb missile = new Bomb (Missile_tex, Smoke_tex, Fuse_tex, bounce_se, bomb_se, bomb_sliced_se);
						float bodysize = 3.4f;

						missile.Born_Bomb (ref pos, ref speed, bodysize, ref map_act, bodysize, boom_time);

						Attack_cnt++;
						missiles.Add (missile);


					}
				}
				break;
			}
		
		}

		private static bool CheckDeadMissile (Missile missile)
		{
			bool deadflag = missile.Get_Stats () == Missile.Stats.NONE;
			if (deadflag) {
				missile.Release ();
			}
			return deadflag;
		}

		public override void Update ()
		{
			float camPosx = cam_act.GetCamPos ().X;
		
			if (fire_cnt > 0) {
				fire_cnt--;
			} else {

				// fire_cnt is reset even when the cap blocks a wave, so the check repeats after
				// each interval.
				if (missiles.Count < 20) {
					Wave++;
					int Arrowfactor = 0;
					int Bombfactor = 0;

					// Bombs start at wave 11: wave 10 still fires none and only then raises
					// added_Missile_cnt.
					Bombfactor = added_Missile_cnt;

					// Waves 1 to 3 fire one arrow, waves 4 to 7 fire two, and from wave 20 on six.
					Arrowfactor = Wave / 4 + 1;
					if (Bombfactor > 3)
						Bombfactor = 3;

					if (Arrowfactor > 6)
						Arrowfactor = 6;

					for (int i = 0; i < Arrowfactor; i++)
						Fire_Missile (1, TYPE.ARROW, 0);

					// Fuse time is 55 to 79 minus Wave, never below 50.
					int bomb_boomtime = rand.Next (55, 80) - Wave;

					if (bomb_boomtime < 50)
						bomb_boomtime = 50;

					Fire_Missile (Bombfactor, TYPE.BOMB, bomb_boomtime);
	
					if (Wave % 10 == 0)
						added_Missile_cnt ++;
				}
			
				// From wave 120 this is zero or less, so a wave check runs every frame.
				fire_cnt = USUAL_FIRECNT - Wave;
			}

			foreach (Missile missile in missiles) {
				if (missile.Get_Stats () == Missile.Stats.UPDATE_AND_RENDERING || missile.Get_Stats () == Missile.Stats.UPDATE_ONLY) {
					missile.Update ();
				}
			}
		
			missiles.RemoveAll (CheckDeadMissile);

			previous_player_pos = cam_act.GetCamPos ();
			base.Update ();
		}

		public override void Render ()
		{
			Matrix4 camMatrix = cam_act.GetCam_mat ();
			foreach (Missile missile in missiles) {
				missile.Render (ref camMatrix);
				
			}
			base.Render ();
		}
	}
}
