/*
 * Screen-space menu items. Selecte_menu draws one rectangle of a texture anchored at its top-left
 * and moves it by a set step each Update. Alpha_anmmenu adds a blink by fading its alpha down and
 * back up in a loop.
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
    public class Selecte_menu : Actor
    {
        protected Sprite spri;

        protected Vector2 vec = new Vector2(0.0f, 0.0f);

        public override void Term()
        {
            spri.term();

 	        base.Term();
        }

        /// <summary>
        /// c_x, c_y, w and h select the source rectangle in texels, and the (0,0) centre makes pos
        /// the item's top-left corner.
        /// </summary>
        public Selecte_menu(string name, Texture2D tex, Vector2 init_pos,uint c_x,uint c_y,uint  w,uint h)
            : base(name)
        {
            spri = new Sprite(AppMain.graphics, tex);
            spri.pos = init_pos;

            spri.SetTextureCoord(c_x, c_y, w, h);
            spri.SetCenter(new Vector2(0.0f, 0.0f));
        }
        ~Selecte_menu()
        {

        }

        public void SetScale(Vector2 scale)
        {
            spri.SetScale(scale);
        }
        public void SetVector(Vector2 lvec)
        {
            vec = lvec;
        }

        public Vector2 GetPosition()
        {
            return spri.pos;
        }

        public override void Update()
        {
            // Movement happens once per Update call, so the SetVector step is in units per frame.
            // The vertex buffer is rebuilt after every move.
            spri.pos += vec;

            spri.update_vertexbuffer();

            base.Update();
        }

        public override void Render()
        {
            spri.Render(ref AppMain.screenMatrix);

            base.Render();
        }
    }

    public class Alpha_anmmenu : Selecte_menu
    {
        bool alpha_on;
        float alpha;

        public Alpha_anmmenu(string name, Texture2D tex, Vector2 init_pos, uint c_x, uint c_y, uint w, uint h)
            : base(name,tex,init_pos,c_x,c_y,w,h)
        {
            alpha_on = false;
            alpha = 1.0f;
        }

        /// <summary>
        /// Alpha steps 0.08 per frame. From 1.0 it reaches about 0.04 after 12 steps and about
        /// -0.04 after 13. The next frame flips direction without changing alpha, and the climb
        /// mirrors the fall, so one blink lasts roughly 28 frames.
        /// </summary>
        public override void Update()
        {
            if (!alpha_on)
            {
                if (alpha > 0.0f)
                {
                    alpha -= 0.08f;
                }
                else
                {
                    alpha_on = true;
                }
            }
            else
            {
                if (alpha < 1.0f)
                {
                    alpha += 0.08f;
                }
                else
                {
                    alpha_on = false;

                }
            }

            spri.SetColor(1.0f, 1.0f, 1.0f, alpha);

            base.Update();
        }
    }

}
