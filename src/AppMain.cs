/*
 * Runs the application: creates a 960 by 544 graphics context, then loops forever pumping system
 * events, capping the frame rate, measuring frame time and FPS, and calling Update then Render.
 * Shared state lives in public static fields, such as the graphics context, screen matrix,
 * textures, gamepad snapshot and scene manager, which other code reads directly. Initialize must
 * run before the loop because it builds the scene manager that Update and Render forward to.
 */
using System.Diagnostics;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using MelnoVia;
using MelnoVia.Core;
using MelnoVia.Collusion;

namespace MelnoVia
{
	public class AppMain
	{
		public static float nowFps = 0.0f;
		private static long prevFpsTime = 0;
		private static long waitFpsTime = 0;
		private static float nowMs = 0.0f;
		public static Stopwatch stopwatch = new Stopwatch();

		public static uint load_param = 0;
		public static GraphicsContext graphics = new GraphicsContext(960,544, PixelFormat.Rgba, PixelFormat.Depth16, MultiSampleMode.None);
		
		/// <summary>
		/// Declared after graphics because static initializers run in textual order. It maps pixel
		/// coordinates to clip space with y flipped: on a 960 by 544 screen, pixel (0,0) becomes
		/// (-1,1) and (480,272) becomes (0,0).
		/// </summary>
		public static Matrix4 screenMatrix  = new Matrix4(2.0f / graphics.Screen.Rectangle.Width, 0, 0, 0,
                                                  0, -2.0f / graphics.Screen.Rectangle.Height, 0, 0,
                                                  0, 0, 1, 0,
                                                  -1.0f, 1.0f, 0, 1);
		
		public static Texture2D Number_tex;
		public static Texture2D Slide_tex;

		public static GamePadData gamePadData;

		public static ImageRect rectScreen;

		//シーン
		public static SceneManager Scenemanager;
		public static int stage_number = 0;
		public static void SetUpperLimitFps(int LimitFps)
		{
			if (LimitFps > 0)
			{
				// Integer division: 60 gives 16 ms, about 62.5 fps; zero or a negative cap turns
				// waiting off.
				waitFpsTime = 1000 / LimitFps;
			}else
			{
				waitFpsTime = 0;
			}
		}

        public static void Main( string[] args )
        {
            Initialize();
            stopwatch.Reset();
            stopwatch.Start();
            while( true )
            {
                SystemEvents.CheckEvents();

                long nowTimeMs = stopwatch.ElapsedMilliseconds;
                long waitDispTimeMs = nowTimeMs - prevFpsTime;

                // Sleeps only when between 1 and waitFpsTime-1 ms have passed since the last
                // frame; with 16 ms and 5 elapsed it sleeps 11.
                if( waitFpsTime > waitDispTimeMs && (waitFpsTime - waitDispTimeMs) < waitFpsTime )
                {
                    System.Threading.Thread.Sleep((int)(waitFpsTime - waitDispTimeMs));
                }

                // Re-read after sleeping so the interval includes the sleep; a zero interval sets
                // nowFps to 0 rather than dividing by zero.
                nowTimeMs = stopwatch.ElapsedMilliseconds;
                if( 0 < (nowTimeMs - prevFpsTime) )
                {
                    nowMs = (nowTimeMs - prevFpsTime);
                    nowFps = 1000.0f / nowMs;
                }else
                {
                    nowMs = (nowTimeMs - prevFpsTime);
                    nowFps = 0.0f;
                }

                prevFpsTime = nowTimeMs;

                Update();
                Render();
            }

        }
 		
        public static void Initialize()
        {
			SetUpperLimitFps(60); // 60fps表示

			rectScreen = graphics.Screen.Rectangle;
			
			// αブレンドの関数を出力元アルファ値、転送先アルファ値に
			graphics.SetBlendFunc(BlendFuncMode.Add,BlendFuncFactor.SrcAlpha,BlendFuncFactor.OneMinusSrcAlpha);

            // シーン初期
			Scenemanager = new SceneManager();
			Scenemanager.Scene_Init();

			Number_tex = new Texture2D("/Application/images/ingame/text/Number_string.png",false);
			Slide_tex = new Texture2D("/Application/images/result/Slide_but.png",false);

			prevFpsTime = 0;
        }
 
        public static void Update()
        {
			// Read once per frame so the active scene sees one pad snapshot.
			gamePadData = GamePad.GetData(0);

			Scenemanager.Scene_update();

        }
 
        public static void Render()
        {
            graphics.SetClearColor(255, 255, 255, 255);
            graphics.Clear();
            graphics.Enable(EnableMode.Blend);

			Scenemanager.Scene_render();

            graphics.SwapBuffers();
        }
 
        public static void Term()
        {
            //画像解放
			Number_tex.Dispose();
			Slide_tex.Dispose();
        }
	}
}
