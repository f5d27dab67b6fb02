/*
 * Shows a loading screen while the in-game scene is built on a worker thread. Load creates the
 * text and backdrop sprites and the worker, and Init zeroes AppMain.load_param and starts the
 * worker on loading. Update polls load_param and, once loading has finished and the fade reports
 * done, waits for Start or Circle. Render then switches to the in-game scene. Load must run before
 * Init, because Init starts the worker that Load creates.
 */
using System.Threading;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Dialog;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;

using MelnoVia;
using MelnoVia.Core;

namespace MelnoVia
{
    public class Load_scene : GameScene
    {

        Texture2D string_tex;
        Sprite string_spri;

        Texture2D black_tex;
        Sprite background_spri;

        ThreadWorker worker;

        Fade_func fade_func;

        bool is_end;

        public override void Term()
        {
            // The null checks let Term run even when Load or Init never created these members.
            if (string_tex != null) string_tex.Dispose();
            if (string_spri != null) string_spri.term();

            if (black_tex != null) black_tex.Dispose();
            if (background_spri != null) background_spri.term();

            if (fade_func != null) fade_func.Term();
 	        base.Term();
        }
        public override void Load()
        {
            string_tex = new Texture2D("/Application/images/load/Load_string.png", false);
            string_spri = new Sprite(AppMain.graphics, string_tex);
            string_spri.pos = new Vector2(80.0f,AppMain.rectScreen.Height*0.5f);
            string_spri.SetScale(new Vector2(1.6f, 1.6f));
            string_spri.SetCenter(new Vector2(0.0f,0.5f));

            black_tex = new Texture2D("/Application/images/ingame/black.png", false);
            background_spri = new Sprite(AppMain.graphics, black_tex);
            background_spri.pos = new Vector2(0.0f, 0.0f);
            background_spri.SetTextureCoord(0, 0, 32, 32);
            // A 32×32 patch of the black image, stretched 30 times across and 20 times down from
            // the top-left corner, forms the backdrop.
            background_spri.SetScale(new Vector2(30.0f, 20.0f));
            background_spri.SetCenter(0,0);
            background_spri.update_vertexbuffer();

            worker = new ThreadWorker(ThreadPriority.Normal);
            base.Load();
        }
        public void loading()
        {
            AppMain.Scenemanager.Load_Scene(SceneManager.SCENE_LIST.INGAME_SCENE);
        }

        public override void Init()
        {
            is_end = false;
            AppMain.load_param = 0;

            fade_func = new Fade_func("fade_func", false);

            // The worker runs loading on another thread while this scene keeps updating and
            // drawing. Progress comes back through AppMain.load_param.
            worker.Start(loading, true);

            base.Init();
        }

        public override void Update()
        {
            string_spri.SetTextureCoord(0, 0, 264, 153);

            string_spri.update_vertexbuffer();

            fade_func.Update();
      
            // INGAME_SCENE.Load raises load_param four times, the last at its end, so 4 is loading
            // finished; only after it is reached is input accepted.
            if (AppMain.load_param >= 4)
            {
                // End is called on every frame after loading finishes, not just once.
                worker.End();

                if (fade_func.doneflag())
                {
                    // This is a bitwise test of the pad's newly pressed buttons, so either Start
                    // or Circle alone is enough.
                    if ((AppMain.gamePadData.ButtonsDown & (GamePadButtons.Start|GamePadButtons.Circle))!=0)
                    {
                        fade_func.Setflag(true);

                        is_end = true;
                    }
                }
            }

            base.Update();
        }
        public override void Render()
        {
            background_spri.Render(ref AppMain.screenMatrix);

            string_spri.Render(ref AppMain.screenMatrix);

            fade_func.Render();

            base.Render();

            // The scene changes only when loading has finished, a press was recorded and doneflag
            // reports true. The check follows this frame's drawing calls.
            if (AppMain.load_param >= 4 && fade_func.doneflag()&&is_end)
            {
                AppMain.Scenemanager.Change_scene(SceneManager.SCENE_LIST.INGAME_SCENE, true); 
            }
        }


    }
}
