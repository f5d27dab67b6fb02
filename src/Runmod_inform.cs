/*
 * Shows three world-space information panels that fade in as the camera's X position nears each
 * one. The constructor cuts each panel from its own 256-texel column of one shared texture and
 * sizes it. Update sets each panel's alpha from the camera distance, and Render draws every panel
 * with the camera matrix. SetCamact must be called before Update or Render, since both read
 * cam_act.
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
    public class Runmod_inform : Actor
    {
        Texture2D inform_tex;
        Billboard[] inform_board;

        float[] board_alpha;

        Camera_3D cam_act;
        
        public override void Term()
        {
            if (inform_tex != null) inform_tex.Dispose();

            for (int i = 0; i < inform_board.Length; i++)
            {
                if (inform_board[i] != null) inform_board[i].term();
            }
        }
        public void SetCamact(ref Camera_3D act)
        {
            cam_act = act;
        }
        public Runmod_inform(string name)
            : base(name)
        {
            // X and Y are each panel's size in texels, and Z converts texels to world units. For
            // example, 222 × 0.045 is about 10 wide and 203 × 0.045 is about 9.1 high.
            Vector3[] board_size
            = new Vector3[] { new Vector3(222.0f, 203.0f, 0.045f), new Vector3(222.0f, 203.0f, 0.045f), new Vector3(196.0f, 84.0f, 0.035f) },
            board_pos = new Vector3[] { new Vector3(160.0f, 9, -1.0f), new Vector3(220.0f, 9, -1.0f), new Vector3(100.0f, 4.7f, -1.0f)};

            inform_tex = new Texture2D("/Application/images/ingame/text/Runmod_inform.png", false);
            inform_board = new Billboard[3];

            board_alpha = new float[inform_board.Length];

            for (int i = 0; i < inform_board.Length; i++)
            {
                inform_board[i] = new Billboard(AppMain.graphics, inform_tex);
                inform_board[i].pos = board_pos[i];
                inform_board[i].SetScale(board_size[i].X*board_size[i].Z,board_size[i].Y*board_size[i].Z);
                // Panel i reads from texel column i × 256, cropped to its own width and height.
                inform_board[i].SetTextureCoord((uint)(i * 256), 0, (uint)(board_size[i].X), (uint)(board_size[i].Y));
                inform_board[i].SetColor(1.0f, 1.0f, 1.0f, 0.0f);

                inform_board[i].update_vertexbuffer();
            }

            for (int i = 0; i < board_alpha.Length; i++)
            {
                board_alpha[i] = 0.0f;
            }
        }
        public override void Update()
        {
            for (int i = 0; i < board_alpha.Length; i++)
            {
                // Only the X distance counts, and visibility falls linearly to zero at 24 units.
                // For example, a camera at 172 and a panel at 160 give 12/24 = 0.5, so alpha is
                // 0.5.
                float distance_rate = FMath.Abs(cam_act.GetCamPos().X - (inform_board[i].pos.X)) / 24.0f;

                if (distance_rate > 1.0f) { distance_rate = 1.0f; }

                board_alpha[i] = 1.0f - distance_rate;
            }
            for (int i = 0; i < board_alpha.Length; i++)
            {
                // Colour and vertex buffer are refreshed only while a panel's alpha is above zero.
                if (board_alpha[i] > 0.0f)
                {
                    inform_board[i].SetColor(1.0f, 1.0f, 1.0f, board_alpha[i]);
                    inform_board[i].update_vertexbuffer();
                }
            }
        }

        public override void Render()
        {
            Matrix4 cam_mat = cam_act.GetCam_mat();
            for (int i = 0; i < inform_board.Length; i++)
                inform_board[i].Render(ref cam_mat);
        }
    }
}
