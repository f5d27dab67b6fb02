/*
 * Plays a one-shot burst on a camera-facing billboard: the image fades in while shrinking
 * slightly, then fades out and stays hidden. Update drives alpha and scale through two phases
 * switched by is_off. Render draws only while alpha is above zero, using the camera from
 * SetCamact, which must be set before the first Render that follows an Update.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;

using MelnoVia;
using MelnoVia.Core;

namespace MelnoVia
{
    public class Zan_Effect : Actor
    {
        Texture2D zan;
        Billboard zan_board;
        Camera_3D cam_act;

        float scale;
        float alpha;

        bool is_off;

        public override void Term()
        {
            zan_board.term();
            if (zan != null) zan.Dispose();

 	        base.Term();
        }

        // Constructor
        public Zan_Effect(string name, ref Vector3 init_pos)
            : base(name)
        {
            zan = new Texture2D("/Application/images/ingame/effect/In_Zan.png", false);
            zan_board = new Billboard(AppMain.graphics, zan);
            
            zan_board.SetTextureCoord(0, 0, 512, 512);

            scale = 8.2f;

            Vector2 size = new Vector2(scale, scale);

            zan_board.pos = init_pos;
            
            zan_board.SetScale(ref size);

            alpha = 0.0f;

            is_off = false;
        }
        public void SetCamact(ref Camera_3D act) { cam_act = act; }

        public override void Update()
        {
            // In the fade-in phase, alpha rises 0.04 per frame and takes about 25 frames to reach
            // 1. Scale drops 0.07 per frame from 8.2 and clamps at 7.5 after about 10 frames.
            if (!is_off)
            {
                if (alpha < 1.0f)
                {
                    alpha += 0.04f;
                }
                else
                {
                    is_off = true;
                    alpha = 1.0f;
                }

                if (scale > 7.5f)
                {
                    scale -= 0.07f;
                }
                else { scale = 7.5f; }
            }
            else
            {
                // In the fade-out phase, alpha drops 0.03 per frame for about 34 frames, then
                // holds at 0. Scale stays where the first phase left it, and is_off is never
                // reset, so the burst plays once.
                if (alpha > 0.0f)
                {
                    alpha -= 0.03f;
                }
                else
                {
                    alpha = 0.0f;
                }
            }

            zan_board.SetColor(1.0f, 1.0f, 1.0f, alpha);

            Vector2 size = new Vector2(scale, scale);
            zan_board.SetScale(ref size);

            zan_board.update_vertexbuffer();

            base.Update();
        }
        public override void Render()
        {
            if (alpha > 0.0f)
            {
                Matrix4 cam_mat = cam_act.GetCam_mat();
                zan_board.Render(ref cam_mat); 
            }

            base.Render();
        }
    }
}
