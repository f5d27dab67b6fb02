/*
 * Checks single rules of the game's parts without playing a stage: the save and map file formats,
 * the averaging and matrix helpers, Actor's status rules, fade and camera motion, the order in
 * which enemies and map blocks are built, and a bomb's life. The assembly attribute turns off
 * parallel runs for every test class, since these tests and PlayTests share the /Documents save
 * files and PlayTests restarts the game's static state in each test.
 */
using System.Collections.Generic;
using System.IO;
using MelnoVia.Core;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelnoVia.Tests
{
	public class SaveDataTests
	{
		[Fact]
		public void New_Readdata_without_a_file_gives_every_stage_and_rank_with_score_zero()
		{
			using (new Documents_backup())
			{
				Game_Utility.SAVE_DATA[] data = Game_Utility.New_Readdata();

				// Five stages by five ranks; record 12 is stage 12 / 5 = 2, rank 12 % 5 + 1 = 3.
				Assert.Equal(25, data.Length);
				Assert.Equal(new Game_Utility.SAVE_DATA(2, 3, 0), data[12]);
				Assert.All(data, record => Assert.Equal(0u, record.m_score));
			}
		}

		[Fact]
		public void New_Writedata_then_New_Readdata_keeps_all_25_records()
		{
			using (new Documents_backup())
			{
				Game_Utility.SAVE_DATA[] written = new Game_Utility.SAVE_DATA[25];
				for (int i = 0; i < 25; i++)
				{
					// Record i gets stage i / 5, rank i % 5 + 1 and a score that for i = 24 is
					// 24000072, more than two bytes can hold.
					written[i] = new Game_Utility.SAVE_DATA((byte)(i / 5), (byte)(i % 5 + 1), (uint)(1000003 * i));
				}

				Game_Utility.New_Writedata(written);

				// 150 bytes for 25 records is six per record: the two byte fields and the
				// four-byte score.
				Assert.Equal(150, new FileInfo(Documents_backup.New_save).Length);
				Assert.Equal(written, Game_Utility.New_Readdata());
			}
		}

		[Fact]
		public void New_Readdata_moves_a_short_old_save_with_the_scores_it_holds()
		{
			using (new Documents_backup())
			{
				// Three little-endian uints; the third is 44 + 1 * 256 = 300.
				File.WriteAllBytes(Documents_backup.Old_save, new byte[] { 100, 0, 0, 0, 200, 0, 0, 0, 44, 1, 0, 0 });

				Game_Utility.SAVE_DATA[] data = Game_Utility.New_Readdata();

				Assert.False(File.Exists(Documents_backup.Old_save));
				// The old scores land in rank 1 of stages 0 to 2, which are records 0, 5 and 10;
				// stage 3 has no old score and stays 0.
				Assert.Equal(new uint[] { 100, 200, 300, 0 }, new[] { data[0].m_score, data[5].m_score, data[10].m_score, data[15].m_score });
			}
		}
	}

	public class MapFileTests
	{
		[Fact]
		public void ReadblastninjaMapfile_reads_width_height_and_cells_in_row_order()
		{
			string path = Path.GetTempFileName();
			// The header gives width 3 and height 2, followed by one comma-separated line per row.
			File.WriteAllText(path, "[3][2]\n0,1,12\n3,4,0\n");
			try
			{
				Game_Utility.MAP_DATA map = Game_Utility.ReadblastninjaMapfile(path);

				Assert.Equal(3, map.w);
				Assert.Equal(2, map.h);
				Assert.Equal(new ushort[] { 0, 1, 12, 3, 4, 0 }, map.mapdata);

				// Lines beyond the header's w * h cells, here after a blank line, are not read.
				File.WriteAllText(path, "[3][2]\n0,1,12\n3,4,0\n\n5,6,7\n");
				Assert.Equal(new ushort[] { 0, 1, 12, 3, 4, 0 }, Game_Utility.ReadblastninjaMapfile(path).mapdata);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}

	public class MathematicsTests
	{
		[Fact]
		public void Arithmetical_averages_the_last_values_once_its_window_is_full()
		{
			Mathematics.Arithmetical average = new Mathematics.Arithmetical(3);
			// A window of 3 keeps only 3, 4 and 5, whose mean is 4.
			foreach (float value in new float[] { 1, 2, 3, 4, 5 }) average.SetNewvalue(value);

			Assert.Equal(4.0f, average.GetAverage());

			// The seed value 1 counts as the first entry; 2, 3 and 4 push it out, leaving a mean
			// of 3.
			average = new Mathematics.Arithmetical(3, new float[] { 1 });
			foreach (float value in new float[] { 2, 3, 4 }) average.SetNewvalue(value);
			Assert.Equal(3.0f, average.GetAverage());
		}

		[Fact]
		public void Ortho_maps_its_range_onto_minus_one_to_one()
		{
			// Left 0, right 960, bottom 0, top 544, near 1 and far 11.
			Matrix4 ortho = Mathematics.Ortho(0.0f, 960.0f, 0.0f, 544.0f, 1.0f, 11.0f);

			Vector4 low = ortho * new Vector4(0.0f, 0.0f, -1.0f, 1.0f);
			Vector4 high = ortho * new Vector4(960.0f, 544.0f, -11.0f, 1.0f);
			// The near corner, at z = -1, must map to -1 on every axis and the far corner, at z =
			// -11, to +1, so the far values are negated and all six are compared with -1.
			float[] ends = { low.X, low.Y, low.Z, -high.X, -high.Y, -high.Z };
			Assert.All(ends, end => Assert.Equal(-1.0f, end, 5));
		}

		static Vector4 To_clip(Vector3 point)
		{
			Vector3 eye = new Vector3(5.0f, 10.0f, 60.0f);
			Vector3 target = new Vector3(5.0f, 10.0f, 0.0f);
			Vector3 up = new Vector3(0.0f, 1.0f, 0.0f);
			// A * B applies B first, so the view transform runs before the projection; the eye
			// sits 60 units from the target along Z.
			Matrix4 view_proj = Mathematics.ProjectionRH(32.0f, 960.0f / 544.0f, 0.1f, 10000.0f)
				* Mathematics.LookAtRH(ref eye, ref target, ref up);
			return view_proj * new Vector4(point, 1.0f);
		}

		[Fact]
		public void LookAtRH_and_ProjectionRH_put_the_point_looked_at_in_the_middle_of_the_screen()
		{
			Vector4 centre = To_clip(new Vector3(5.0f, 10.0f, 0.0f));
			Vector4 right_up = To_clip(new Vector3(6.0f, 11.0f, 0.0f));

			Assert.True(centre.W > 0);
			// Dividing by W gives the screen position: the target lands at 0, 0 with clip depth
			// inside -1 to 1.
			Assert.Equal(0.0f, centre.X / centre.W, 5);
			Assert.Equal(0.0f, centre.Y / centre.W, 5);
			Assert.InRange(centre.Z / centre.W, -1.0f, 1.0f);
			// A point up and to the right of the target must stay up and to the right on screen.
			Assert.True(right_up.X / right_up.W > 0 && right_up.Y / right_up.W > 0);
		}
	}

	public class ActorTests
	{
		/// <summary>
		/// Records each Update, Render and Term call by name in a shared list before passing the
		/// call on to its children.
		/// </summary>
		class Counting_actor : Actor
		{
			List<string> calls;
			string name;

			public Counting_actor(string name, List<string> calls) : base(name) { this.name = name; this.calls = calls; }
			public override void Update() { calls.Add("update " + name); base.Update(); }
			public override void Render() { calls.Add("render " + name); base.Render(); }
			public override void Term() { calls.Add("term " + name); base.Term(); }
		}

		[Fact]
		public void Update_reaches_Action_and_UpdateOnly_and_Render_only_Action()
		{
			List<string> calls = new List<string>();
			Actor root = new Actor("root");
			root.AddChild(new Counting_actor("action", calls));
			root.AddChild(new Counting_actor("only", calls) { Status = Actor.ActorStatus.UpdateOnly });
			root.AddChild(new Counting_actor("rest", calls) { Status = Actor.ActorStatus.Rest });

			root.Update();
			root.Render();

			// The root is a plain Actor and is not recorded, and the Rest child gets neither call.
			Assert.Equal(new[] { "update action", "update only", "render action" }, calls);
		}

		[Fact]
		public void CheckStatus_terms_the_dead_and_drops_them_from_the_tree()
		{
			List<string> calls = new List<string>();
			Actor root = new Actor("root");
			root.AddChild(new Counting_actor("action", calls));
			root.AddChild(new Counting_actor("only", calls) { Status = Actor.ActorStatus.Dead });

			root.CheckStatus();

			// Only the dead child is termed, and afterwards it is gone from the tree.
			Assert.Equal(new[] { "term only" }, calls);
			Assert.Null(root.GetActor("only"));
			Assert.NotNull(root.GetActor("action"));

			root.Status = Actor.ActorStatus.Dead;
			// A dead root terms its whole tree; the child already dropped is not termed a second
			// time.
			root.CheckStatus();
			Assert.Equal(new[] { "term only", "term action" }, calls);
		}
	}

	public class MotionTests
	{
		static int Updates_until_done(Fade_func fade)
		{
			int count = 0;
			// The cap of 100 updates keeps a fade that never finishes from hanging the test.
			while (!fade.doneflag() && count < 100)
			{
				fade.Update();
				count++;
			}
			return count;
		}

		[Fact]
		public void Fade_func_reaches_done_fading_out_and_back_in()
		{
			Fade_func fade = new Fade_func("fade", true);

			// Fading takes 20 to 22 updates; Setflag(true) marks it done at once, and
			// Setflag(false) starts it again for another 20 to 22.
			Assert.InRange(Updates_until_done(fade), 20, 22);
			fade.Setflag(true);
			Assert.True(fade.doneflag());
			fade.Setflag(false);
			Assert.False(fade.doneflag());
			Assert.InRange(Updates_until_done(fade), 20, 22);
		}

		[Fact]
		public void Camera_2D_comes_to_rest_on_its_destination()
		{
			Camera_2D camera = new Camera_2D("camera", new Vector2(0.0f, 0.0f));
			camera.SetDestPos(new Vector2(960.0f, 0.0f));
			// Up to 200 updates until the camera rests; it must stop exactly on 960 with no speed
			// left.
			for (int i = 0; i < 200 && camera.Status != Actor.ActorStatus.Rest; i++) camera.Update();

			Assert.Equal(Actor.ActorStatus.Rest, camera.Status);
			Assert.Equal(960.0f, camera.GetCamPos().X);
			Assert.Equal(0.0f, camera.GetVec().Length());
		}
	}

	public class OrderTests
	{
		/// <summary>
		/// A w by 30 grid of zeros with the given codes placed row-major at y * w + x; cell (5, 15)
		/// in a 20-wide map is index 305.
		/// </summary>
		internal static Game_Utility.MAP_DATA Map(int w, params (int x, int y, ushort code)[] cells)
		{
			Game_Utility.MAP_DATA map = new Game_Utility.MAP_DATA { w = (ushort)w, h = 30, mapdata = new ushort[w * 30] };
			foreach ((int x, int y, ushort code) in cells) map.mapdata[y * w + x] = code;
			return map;
		}

		[Fact]
		public void Enemies_are_numbered_in_X_order_across_rows()
		{
			List<(int, int, ushort)> cells = new List<(int, int, ushort)>();
			// Cell x goes to column 2x + x % 2: even x lands on row 12 with code 2 and odd x on
			// row 8 with code 3, so columns 0, 3, 4 and 7 alternate between the rows.
			for (int x = 0; x < 47; x++) cells.Add((x * 2 + x % 2, x % 2 == 0 ? 12 : 8, (ushort)(2 + x % 2)));
			Game_Utility.MAP_DATA map = Map(100, cells.ToArray());

			List<Enemy> enemies = new Enemy_Manager("enemies", ref map, 0).GetEnemyList();

			Assert.Equal(47, enemies.Count);
			for (int i = 0; i < enemies.Count; i++)
			{
				// Numbers follow X across both rows, not one row after the other.
				Assert.Equal(i, enemies[i].num);
				if (i > 0) Assert.True(enemies[i - 1].GetPos().X < enemies[i].GetPos().X);
			}
		}

		[Fact]
		public void Map_blocks_run_in_X_order_and_down_each_column()
		{
			List<(int, int, ushort)> cells = new List<(int, int, ushort)>();
			// Three full rows of code 1, rows 15 to 17, across all 40 columns.
			for (int y = 15; y < 18; y++)
				for (int x = 0; x < 40; x++) cells.Add((x, y, (ushort)1));
			Game_Utility.MAP_DATA map = Map(40, cells.ToArray());
			Vector3 camera_pos = new Vector3(-2.0f, 10.0f, 60.0f);
			Camera_3D camera = new Camera_3D("camera", ref camera_pos);

			List<Vector3> blocks = new MAP("map", ref map, 0, ref camera).Get_Maplist();

			Assert.Equal(120, blocks.Count);
			for (int i = 0; i < blocks.Count; i++)
			{
				// Column by column, top row first: block 4 is column 1, row 16, at (1, -1, 0), and
				// row 15 sits at Y 0.
				Assert.Equal(new Vector3(i / 3, -(i % 3), 0), blocks[i]);
			}
		}
	}

	public class MissileTests
	{
		[Fact]
		public void A_bomb_that_goes_off_ends_only_after_its_flash_and_release_sound()
		{
			// One code 1 block at column 5, row 15, which is the column the bomb is born in.
			Game_Utility.MAP_DATA map = OrderTests.Map(20, (5, 15, (ushort)1));
			Vector3 camera_pos = new Vector3(-2.0f, 10.0f, 60.0f);
			Camera_3D camera = new Camera_3D("camera", ref camera_pos);
			MAP map_act = new MAP("map", ref map, 0, ref camera);
			Texture2D tex = new Texture2D("/Application/images/ingame/missile_object.png", false);
			Sound sound = new Sound("/Application/sounds/SE/hit-004.wav");
			// One texture and one sound fill every slot.
			Bomb bomb = new Bomb(tex, tex, tex, sound, sound, sound);
			Vector3 pos = new Vector3(5.0f, 3.0f, 0.0f);
			Vector3 vec = new Vector3(0.0f, 0.0f, 0.0f);
			// Born at (5, 3, 0), above the block, with no velocity.
			bomb.Born_Bomb(ref pos, ref vec, 3.4f, ref map_act, 3.4f, 50);

			bool went_off = false;
			// Up to 400 updates until the bomb is gone; went_off notes whether it ever reached
			// BOMB.
			for (int i = 0; i < 400 && bomb.Get_Stats() != Missile.Stats.NONE; i++)
			{
				bomb.Update();
				went_off |= bomb.Get_Bombstatus() == Bomb.BOMB_STATUS.BOMB;
			}

			Assert.True(went_off);
			Assert.Equal(Missile.Stats.NONE, bomb.Get_Stats());
			// The sound trigger field sliced_se_trg is set by the time the bomb ends.
			Assert.True(Game.Field<bool>(bomb, "sliced_se_trg"));
		}
	}
}
