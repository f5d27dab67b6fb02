/*
 * Plays the game end to end through the Game helper, feeding pad lines and then reading scenes,
 * actors, results and save records by reflection. Tests that finish or miss a stage sit inside
 * Documents_backup, because the game writes its leaderboard to the real /Documents files, which
 * Scores and Write_scores also read and write directly. Each test calls AppMain.Initialize first,
 * since the game's static state outlives a single test. Ranks are five per stage, so stage s owns
 * records s * 5 to s * 5 + 4.
 */
using System.IO;
using MelnoVia.Core;
using Xunit;

namespace MelnoVia.Tests
{
	/// <summary>
	/// Each test plays the game from AppMain.Initialize with pad lines, as a player does.
	/// </summary>
	public class PlayTests
	{
		/// <summary>
		/// The five rank scores of one stage in rank order; stage 4 reads records 20 to 24.
		/// </summary>
		static uint[] Scores(int stage)
		{
			Game_Utility.SAVE_DATA[] data = Game_Utility.New_Readdata();
			uint[] scores = new uint[5];
			for (int i = 0; i < 5; i++) scores[i] = data[stage * 5 + i].m_score;
			return scores;
		}

		/// <summary>
		/// Reads every record first and writes them all back, so the other stages keep their
		/// scores; scores must hold at least five values.
		/// </summary>
		static void Write_scores(int stage, params uint[] scores)
		{
			Game_Utility.SAVE_DATA[] data = Game_Utility.New_Readdata();
			for (int i = 0; i < 5; i++) data[stage * 5 + i].m_score = scores[i];
			Game_Utility.New_Writedata(data);
		}

		/// <summary>
		/// Run mode with a jump every 40 frames, until the ninja misses.
		/// </summary>
		static void Run_until_miss()
		{
			// Game_stats stays 0 while the run goes on; the loop gives up after 100 jumps, or 4000
			// frames, and the assert then fails instead of the test hanging.
			for (int i = 0; i < 100 && Game.Ninja.Game_stats == 0; i++)
			{
				Game.Frames(1, "Circle");
				// The 39 empty frames let the next Circle count as a fresh press, since
				// ButtonsDown only holds buttons the previous line lacked.
				Game.Frames(39);
			}
			Assert.Equal(1, Game.Ninja.Game_stats);
		}

		[Fact]
		public void Title_starts_with_its_bgm_and_Circle_slides_to_stage_select()
		{
			AppMain.Initialize();
			start_scene scene = Game.Scene_of<start_scene>(SceneManager.SCENE_LIST.START_SCENE);
			// The title's bgm player already loops right after Initialize, before any frame has
			// run.
			Assert.True(Game.Field<Sce.PlayStation.Core.Audio.BgmPlayer>(scene, "bgmplayer").Loop);

			Game.Frames(2);
			Assert.Equal(MelnoVia.Title.TITLE_STATS.TOP_, Game.Title.title_stats);
			// Start leaves the top just as Circle does; the camera then slides until it rests.
			Game.Frames(1, "Start");
			Game.Frames_until(() => Game.Title.cam_act.Status == Actor.ActorStatus.Rest, 200);

			Assert.Equal(MelnoVia.Title.TITLE_STATS.SELECT_, Game.Title.title_stats);
			// Stage select ends with the camera resting at X 960.
			Assert.Equal(960.0f, Game.Title.cam_act.GetCamPos().X);
		}

		[Fact]
		public void Stage_select_wraps_shows_the_boss_goes_back_and_picks_a_stage()
		{
			AppMain.Initialize();
			Game.Frames(1, "Circle");
			// Up from the first of the five stages wraps to the last, 4.
			Game.Frames(1, "Up");
			Assert.Equal(4, Game.Field<int>(Game.Title, "selected_num"));
			// Each Down is followed by an empty frame so the next Down is a new press; 4 wraps to
			// 0, then goes to 1.
			Game.Frames(1, "Down");
			Game.Frames(1);
			Game.Frames(1, "Down");
			Game.Frames(1);
			Actor menu = Game.Field<Actor>(Game.Title, "title_screen");
			Assert.Equal(1, Game.Field<int>(Game.Title, "selected_num"));
			// The picked stage's boss is drawn, while the other boss only updates and is skipped
			// by Render.
			Assert.Equal(Actor.ActorStatus.Action, menu.GetActor("boss2_1").Status);
			Assert.Equal(Actor.ActorStatus.UpdateOnly, menu.GetActor("boss1").Status);

			// Cross backs out to the top; Circle returns to select and the second Circle picks
			// stage 1.
			Game.Frames(1, "Cross");
			Assert.Equal(MelnoVia.Title.TITLE_STATS.TOP_, Game.Title.title_stats);
			Game.Frames(1, "Circle");
			Game.Frames(1);
			Game.Frames(1, "Circle");
			Game.Frames_until(() => Game.Scene != SceneManager.SCENE_LIST.START_SCENE, 200);

			Assert.Equal(1, AppMain.stage_number);
			Assert.Equal(SceneManager.SCENE_LIST.LOAD_SCENE, Game.Scene);
		}

		[Fact]
		public void Loading_loads_the_picked_stage_and_Circle_fades_into_it()
		{
			AppMain.Initialize();
			Game.Play_stage(1);

			Assert.Equal(SceneManager.SCENE_LIST.INGAME_SCENE, Game.Scene);
			Enemy_Manager enemies = (Enemy_Manager)Game.Ingame.GetActor("Enemy_Manager");
			// Stage 1's enemies include one of type 8, which shows its map was the one loaded.
			Assert.Contains(enemies.GetEnemyList(), enemy => enemy.type == 8);
		}

		[Fact]
		public void A_map_stage_run_to_its_clear_cuts_the_boss_and_saves_the_score_first()
		{
			using (new Documents_backup())
			{
				AppMain.Initialize();
				Game.Play_stage(0);
				// Up to 2500 frames with no input until the boss falls; one frame later the cut
				// effect is in the tree.
				Game.Frames_until(() => Game.Ninja.Killed_Boss, 2500);
				Game.Frames(1);
				Assert.NotNull(Game.Ingame.GetActor("Zan_Effect"));
				Game.Frames_until(() => Game.Ninja.Game_stats != 0, 200);
				Game.Frames(1);

				// Game_stats 2 marks the clear, and the score actor shows the counter's score.
				Assert.Equal(2, Game.Ninja.Game_stats);
				Assert.True(Game.Ninja.counter.Get_Score() > 0);
				Assert.Equal((uint)Game.Ninja.counter.Get_Score(), Game.Field<uint>(Game.Ingame.GetActor("Score"), "next_number"));
				uint score = Game.Field<uint>(Game.Ingame.GetActor("E_Score"), "next_number");
				// The backup leaves no save file, so the end score becomes the only nonzero rank
				// of stage 0.
				Assert.True(score > 850003);
				Assert.Equal(new uint[] { score, 0, 0, 0, 0 }, Scores(0));
			}
		}

		[Fact]
		public void The_third_stage_ends_in_a_miss_in_its_pit_unless_the_pit_is_jumped()
		{
			using (new Documents_backup())
			{
				AppMain.Initialize();
				Game.Play_stage(2);
				// With no input the ninja falls into the pit within 400 frames: a miss, the
				// result's sixth draw flag set and nothing saved for stage 2.
				Game.Frames_until(() => Game.Ninja.Game_stats != 0, 400);
				Game.Frames(1);

				Result result = (Result)Game.Ingame.GetActor("Result_menu");
				Assert.Equal(1, Game.Ninja.Game_stats);
				Assert.Equal(1, Game.Field<int>(result, "game_stats"));
				Assert.True(Game.Field<bool[]>(result, "is_draw")[5]);
				Assert.Equal(new uint[5], Scores(2));

				// R retries; once the ninja passes X 57, one Circle jump carries it past X 75 with
				// no miss.
				Game.Frames(1, "R");
				Game.Frames_until(() => Game.Ninja.Game_stats == 0, 100);
				Game.Frames_until(() => Game.Ninja.GetPos().X > 57.0f, 400);
				Game.Frames(1, "Circle");
				Game.Frames_until(() => Game.Ninja.GetPos().X > 75.0f, 200);
				Assert.True(Game.Ninja.GetPos().X > 75.0f);
				Assert.Equal(0, Game.Ninja.Game_stats);
			}
		}

		[Fact]
		public void Run_mode_ends_in_a_miss_with_its_time_distance_and_score()
		{
			using (new Documents_backup())
			{
				AppMain.Initialize();
				Game.Play_stage(4);
				// Stage 4 is run mode: its finish result gives the ninja's X as the distance and
				// saves the score as first rank.
				Run_until_miss();
				Game.Frames(1);

				Finish_result finish = (Finish_result)Game.Ingame.GetActor("Finish_result");
				Finish_result.Result_data data = Game.Field<Finish_result.Result_data>(finish, "result_data");
				Assert.Equal(1, Game.Field<int>(finish, "Game_status"));
				Assert.Equal(Game.Ninja.GetPos().X, data.distance);
				Assert.True(data.frame_time > 0 && data.score > 0);
				Assert.Equal(data.score, Scores(4)[0]);
			}
		}

		[Fact]
		public void R_on_the_result_retries_the_stage_and_L_returns_to_the_title()
		{
			using (new Documents_backup())
			{
				AppMain.Initialize();
				Game.Play_stage(4);
				Run_until_miss();
				// R restarts the same stage with the ninja back near X 0; after a second miss, L
				// goes back to the title's top.
				Game.Frames(1, "R");
				Game.Frames_until(() => Game.Ninja.Game_stats == 0, 100);

				Assert.Equal(SceneManager.SCENE_LIST.INGAME_SCENE, Game.Scene);
				Assert.True(Game.Ninja.GetPos().X < 1.0f);

				Run_until_miss();
				Game.Frames(1, "L");
				Game.Frames_until(() => Game.Scene == SceneManager.SCENE_LIST.START_SCENE, 100);
				Assert.Equal(MelnoVia.Title.TITLE_STATS.TOP_, Game.Title.title_stats);
			}
		}

		[Fact]
		public void Leaderboard_takes_a_new_first_place_shows_the_banner_and_resets_on_L_and_R()
		{
			using (new Documents_backup())
			{
				// Stage 4's new score outranks 30, so the rest shift down and the last 0 drops
				// out; stage 3's scores show that the reset touches only stage 4.
				Write_scores(4, 30, 20, 10, 0, 0);
				Write_scores(3, 7, 6, 5, 4, 3);
				AppMain.Initialize();
				Game.Play_stage(4);
				Run_until_miss();
				Game.Frames(40);
				uint score = Scores(4)[0];
				Assert.Equal(new uint[] { score, 30, 20, 10, 0 }, Scores(4));
				Assert.Equal(Actor.ActorStatus.Action, Game.Ingame.GetActor("New_Record").Status);

				// Left hides the finish result and Right shows it again.
				Game.Frames(1, "Left");
				Finish_result finish = (Finish_result)Game.Ingame.GetActor("Finish_result");
				Assert.False(finish.Get_Showflag());
				Game.Frames(1, "R");
				// R alone, then L and R held for 20 frames, leave the scores alone; the next frame
				// with both held clears stage 4 while the scene stays in game.
				Game.Frames(20, "L R");
				Assert.Equal(score, Scores(4)[0]);
				Game.Frames(1, "L R");
				Assert.Equal(new uint[5], Scores(4));
				Assert.Equal(new uint[] { 7, 6, 5, 4, 3 }, Scores(3));
				Assert.Equal(SceneManager.SCENE_LIST.INGAME_SCENE, Game.Scene);

				Game.Frames(1, "Right");
				Assert.True(finish.Get_Showflag());
			}
		}

		[Fact]
		public void An_old_save_moves_into_the_new_file_when_a_stage_loads()
		{
			using (new Documents_backup())
			{
				// The old save holds one uint per stage, four in all.
				using (BinaryWriter old_save = new BinaryWriter(File.Create(Documents_backup.Old_save)))
				{
					foreach (uint score in new uint[] { 100, 200, 300, 400 }) old_save.Write(score);
				}
				AppMain.Initialize();
				Game.Play_stage(0);

				Assert.False(File.Exists(Documents_backup.Old_save));
				for (int stage = 0; stage < 4; stage++)
				{
					// Stage s gets 100 * (s + 1) as its first rank and 0 for the rest, and the old
					// file is gone.
					Assert.Equal(new uint[] { 100u * (uint)(stage + 1), 0, 0, 0, 0 }, Scores(stage));
				}
			}
		}
	}
}
