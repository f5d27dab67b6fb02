/*
 * Plays a looping sprite-sheet animation on a screen-space sprite that can also drift by a fixed
 * step each frame. The constructor copies an ANM_PRAM describing the frame grid. Update moves the
 * sprite, advances a fractional column counter, wraps it into the next row, and turns the current
 * cell into a texture rectangle. Render draws with the shared screen matrix.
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
    public class Animation_obj : Actor
    {
        private Sprite spri;


        /// <summary>
        /// anm_pos_x and anm_pos_y are the current cell in column and row units, and start_x and
        /// start_y are the home cell they wrap back to. anm_w and anm_h are the column and row
        /// spans, and image_w and image_h are one cell's size in texels.
        /// </summary>
        public struct ANM_PRAM
        {
            public float anm_speed;

            public int anm_w, anm_h;

            public float anm_pos_x, anm_pos_y;

            public int image_w, image_h;

            public Vector2 scale;

            public int start_x, start_y;


            public ANM_PRAM(float speed,int anmw,int anmh,int anm_posx,int anm_posy,int img_w,int img_h,Vector2 Scale)
            {
                this.anm_speed = speed;
                this.anm_w = anmw;
                this.anm_h = anmh;

                this.start_x = anm_posx;
                this.start_y = anm_posy;

                this.anm_pos_x = anm_posx;
                this.anm_pos_y = anm_posy;

                this.image_w = img_w;
                this.image_h = img_h;

                this.scale = Scale;
            }
        }

        private ANM_PRAM anm_param;

        public override void Term()
        {
            spri.term();

 	        base.Term();
        }

        Vector2 vec = new Vector2(0.0f, 0.0f);

        public Animation_obj(string name, Texture2D tex, Vector2 init_pos,ref ANM_PRAM anmParam)
            : base(name)
        {
            // This is a struct copy, so Update advances only this copy and the caller's ANM_PRAM
            // keeps its starting cell.
            this.anm_param = anmParam;

            spri = new Sprite(AppMain.graphics, tex);
            spri.pos = init_pos;
 
            spri.SetScale(this.anm_param.scale);
        }

        public void SetVector(Vector2 lvec)
        {
            vec = lvec;
        }

        public override void Update()
        {
            spri.pos += vec;

            this.anm_param.anm_pos_x += this.anm_param.anm_speed;

            // Columns wrap once the offset exceeds anm_w. For example, start_x 2, anm_w 4 and
            // speed 1 give 3, 4, 5, 6, then 7 resets to 2 and moves down one row. After anm_h rows
            // the row returns to start_y.
            if (this.anm_param.anm_pos_x - this.anm_param.start_x > this.anm_param.anm_w)
            {
                this.anm_param.anm_pos_x = this.anm_param.start_x;

                if (this.anm_param.anm_pos_y - this.anm_param.start_y < this.anm_param.anm_h - 1)
                {
                    this.anm_param.anm_pos_y += 1;
                }
                else { this.anm_param.anm_pos_y = this.anm_param.start_y; }
            }

            // The fractional column is truncated before scaling, so at speed 0.25 each cell lasts
            // about four updates. Column 3 with image_w 64 starts at texel 192.
            spri.SetTextureCoord((uint)this.anm_param.anm_pos_x * (uint)this.anm_param.image_w, (uint)this.anm_param.anm_pos_y * (uint)this.anm_param.image_h, (uint)this.anm_param.image_w, (uint)this.anm_param.image_h);

            spri.update_vertexbuffer();

            base.Update();
        }

        public override void Render()
        {
            spri.Render(ref AppMain.screenMatrix);

            base.Render();
        }
    }
}
