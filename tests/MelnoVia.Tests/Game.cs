using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using MelnoVia.Core;

namespace MelnoVia.Tests
{
	/// <summary>
	/// Drives the game as its main loop does: per frame one pad line, AppMain.Update, AppMain.Render.
	/// </summary>
	public static class Game
	{
		public static void Frames(int count, string pad = "")
		{
			for (int i = 0; i < count; i++)
			{
				Console.SetIn(new StringReader(pad + "\n"));
				AppMain.Update();
				AppMain.Render();
			}
		}

		/// <summary>
		/// Runs empty frames, at most limit, until done holds.
		/// </summary>
		public static void Frames_until(Func<bool> done, int limit)
		{
			for (int count = 0; !done() && count < limit; count++) Frames(1);
		}

		/// <summary>
		/// Loading runs on its own thread: waits for it in real time, then runs one frame.
		/// </summary>
		public static void Wait_loaded()
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (AppMain.load_param < 4 && waited.Elapsed.TotalSeconds < 10) Thread.Sleep(10);
			Frames(1);
		}

		public static SceneManager.SCENE_LIST Scene
		{
			get { return Field<SceneManager.SCENE_LIST>(null, typeof(SceneManager), "now_scenename"); }
		}

		public static T Scene_of<T>(SceneManager.SCENE_LIST name) where T : GameScene
		{
			return (T)SceneManager.Scene_List[(int)name];
		}

		public static T Field<T>(object owner, string name)
		{
			return Field<T>(owner, owner.GetType(), name);
		}

		static T Field<T>(object owner, Type type, string name)
		{
			FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			return (T)field.GetValue(owner);
		}

		/// <summary>
		/// The in-game scene's actor tree.
		/// </summary>
		public static Actor Ingame
		{
			get { return Field<Actor>(Scene_of<INGAME_SCENE>(SceneManager.SCENE_LIST.INGAME_SCENE), "Ingame_act"); }
		}

		public static Title Title
		{
			get { return (Title)Scene_of<start_scene>(SceneManager.SCENE_LIST.START_SCENE).Title_Root.GetActor("select_title"); }
		}

		public static Ninja Ninja
		{
			get { return (Ninja)Ingame.GetActor("Ninja"); }
		}

		/// <summary>
		/// From the title: Circle to stage select, Down to the stage, Circle, then the fade to
		/// loading, the load itself and Circle into the stage.
		/// </summary>
		public static void Play_stage(int stage)
		{
			Frames(2);
			Frames(1, "Circle");
			Frames(1);
			for (int i = 0; i < stage; i++)
			{
				Frames(1, "Down");
				Frames(1);
			}
			Frames_until(() => Title.cam_act.Status == Actor.ActorStatus.Rest, 200);
			Frames(1, "Circle");
			Frames_until(() => Scene == SceneManager.SCENE_LIST.LOAD_SCENE, 200);
			Wait_loaded();
			Frames(30);
			Frames(1, "Circle");
			Frames_until(() => Scene == SceneManager.SCENE_LIST.INGAME_SCENE, 200);
		}
	}
}
