/*
 * Spawns up to six thin horizontal streaks across the background and moves them relative to a
 * Camera_3D, which must be set through SetCamact before the first Update or Render. Update counts
 * down a random delay, then places one free slot at the camera's X plus 23 with a random height,
 * depth, speed and length. Every live streak moves left each frame and is freed once it passes the
 * camera's X minus 23. Render draws only the live slots, using the camera matrix.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Framework;
using Sce.PlayStation.Core.Audio;

namespace MelnoVia
{
    public class BG_Effect:Actor
    {
        private Texture2D eff_tex;
        /// <summary>
        /// These three arrays share an index: slot i's billboard, whether that slot is active, and
        /// its velocity per frame.
        /// </summary>
        private MelnoVia.Core.Billboard[] eff_board = new MelnoVia.Core.Billboard[6];
        private bool[] is_live = new bool[6];
        /// <summary>
        /// Frames until the next spawn attempt; the first attempt comes after 0 to 9 frames.
        /// </summary>
        private int shoot_cnt;
        private Random rand = new Random((int)AppMain.stopwatch.ElapsedMilliseconds);
        private Vector3[] vec = new Vector3[6];
        private Camera_3D cam_act;
        private int stage_num;

        #region 解放関起動
        /// <summary>
        /// The billboards are terminated before the texture they share is disposed.
        /// </summary>
        public override void Term()
        {
            for (int i = 0; i < 6; i++)
            {
                eff_board[i].term();
            }
            eff_tex.Dispose();
            base.Term();
        }
        #endregion


        public BG_Effect(string name, int stagenum)
            : base(name)
        {
            eff_tex = new Texture2D("/Application/images/ingame/effect/Effec2.png", false);

            for (int i = 0; i < 6; i++)
            {
                 eff_board[i] = new MelnoVia.Core.Billboard(AppMain.graphics, eff_tex);
                 eff_board[i].SetTextureCoord(0, 0 * 64, 64, 8 + 0 * 64);
                 is_live[i] = false;
             }

            stage_num = stagenum;

            shoot_cnt = rand.Next(10);
        }

        public void SetCamact(ref Camera_3D act)
        {
            cam_act = act;
        }

        public override void Update()
        {
            if (shoot_cnt > 0)
            {
                shoot_cnt--;
            }
            else
            {
                // The next delay is 5 to 19 frames, since the upper bound is exclusive. The break
                // fills at most one slot per attempt, and nothing spawns when all six slots are
                // live.
                shoot_cnt = rand.Next(5, 20);
                for (int i = 0; i < 6; i++)
                {

                    if (!is_live[i])
                    {
                        is_live[i] = true;
                        // Stage 3 uses heights from -4.00 to 12.99 and the other stages 3.00 to
                        // 14.99; depth is -1.00 to -2.99 in both.
                        if (stage_num == 3)
                        {
                            eff_board[i].pos = new Vector3(cam_act.GetCamPos().X +23.0f, rand.Next(-400, 1300) * 0.01f, rand.Next(100, 300) * -0.01f);
                        }
                        else
                        {
                            eff_board[i].pos = new Vector3(cam_act.GetCamPos().X + 23.0f, rand.Next(300, 1500) * 0.01f, rand.Next(100, 300) * -0.01f);
                        }

                        // Speed ranges from -0.8 to about -2.4 per frame on X. At -0.8, with the
                        // camera still, a streak crosses the 46 units to removal in about 58
                        // frames. Length scale is 2.0 to 2.95 and height is 0.1.
                        vec[i] = new Vector3(rand.Next(1000, 3000) * -0.0008f, 0.0f, 0.0f);
                        Vector2 scale = new Vector2(rand.Next(40, 60) * 0.05f, 0.1f);
                        eff_board[i].SetScale(ref scale);
                        break;
                    }
                }
            }



            for (int i = 0; i < 6; i++)
            {
                if (is_live[i])
                {
                    eff_board[i].pos += vec[i];
                    eff_board[i].update_vertexbuffer();

                    if (eff_board[i].pos.X < cam_act.GetCamPos().X - 23.0f)
                    {
                        is_live[i] = false;
                    }

                }
            }

            base.Update();
        }

        public override void Render()
        {
            Matrix4 vpmat = cam_act.GetCam_mat();
            for (int i = 0; i < 6; i++)
            {
                if (is_live[i])
                {
                    eff_board[i].Render(ref vpmat);
                }
            }
            base.Render();
        }
    }
}
