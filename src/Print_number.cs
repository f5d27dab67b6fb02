/*
 * Draws an unsigned number with one sprite per digit from a strip of 32-pixel digit cells. The
 * lowest digit sits at start_pos and each higher digit is 25*scale to the left. SetNum only stores
 * the value; Render takes it up, and on a change it starts a pop that shrinks the digits from 1.4
 * times the scale back down by 0.05 per Render. Without zero padding, drawing stops after the
 * highest nonzero digit. Digits beyond the slot count are not drawn in either mode.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using MelnoVia.Core;

namespace MelnoVia
{
    public class Print_number : Actor
    {
        // lib
        private Texture2D num_tex;

        // Number parameter
        private UInt32 printing_number;
        /// <summary>
        /// Value to show, taken up by the next Render; printing_number holds the value shown now.
        /// </summary>
        private UInt32 next_number;
        private int printing_digits;
        Sprite[] num_spri;
        Vector2 init_pos;
        float init_scale;
        float effect_scale;
        private bool is_print_zero;
        /// <summary>
        /// Starts at 0, so the first Render snaps it to init_scale without a pop.
        /// </summary>
        private float draw_scale;
        private float alpha;

        /// <summary>
        /// Only the digit sprites are terminated; the texture comes from AppMain.Number_tex.
        /// </summary>
        public override void Term() 
        {
            for(int i = 0; i < printing_digits; i++)
            {
                num_spri[i].term();
            }
            base.Term();
        }
        public Print_number(string name, int digits, Vector2 start_pos, float scale, bool is_printout_zero = false) : base(name) 
        {
            // lib
            num_tex = AppMain.Number_tex;

            printing_number = 0;
            printing_digits = digits;
            // One sprite per digit slot; index 0 is the ones place.
            num_spri = new Sprite[printing_digits];
            init_scale = scale;
            for (int i = 0; i < printing_digits; i++)
            {
                num_spri[i] = new Sprite(AppMain.graphics, num_tex);
                num_spri[i].SetScale(new Vector2(init_scale, init_scale));
            }
            // With scale 2.0 the pop starts at 2.8 and takes 16 Renders to get back down.
            effect_scale = init_scale * 1.4f;
            init_pos = start_pos;
            is_print_zero = is_printout_zero;
            alpha = 1.0f;
        }
        public void SetNum(UInt32 num) { next_number = num; }
        public void SetAlpha(float val) { alpha = val; }
        public override void Update()
        {
            base.Update();
        }

        public void SetPos(Vector2 pos) { init_pos = pos; }
        public Vector2 GetPos() { return init_pos; }
        public override void Render()
        {
            // The change is detected here, so the pop plays only while Render is called.
            if(next_number != printing_number)
            {
                printing_number = next_number;
                draw_scale = effect_scale;
            }
            if(draw_scale > init_scale)
            {
                draw_scale -= 0.05f;
            }
            else
            {
                draw_scale = init_scale;
            }
            UInt32 num = printing_number;
            if (is_print_zero == false)
            {
                // With 407 and 5 slots, the sprites for 7, 0 and 4 are drawn and the loop stops; a
                // value of 0 still draws one 0.
                for (int i = 0; i < printing_digits; i++)
                {
                    UInt32 ptn = num % 10;
                    // Each cell is read 31 pixels wide out of 32.
                    num_spri[i].SetTextureCoord(32 * ptn, 0, 31, 32);
                    num_spri[i].SetScale(new Vector2(draw_scale, draw_scale));
                    // Spacing uses init_scale, not draw_scale, so digits grow in place during the
                    // pop without moving apart.
                    num_spri[i].pos = new Vector2(init_pos.X - 25 * init_scale * i, init_pos.Y);
                    num_spri[i].SetColor(1.0f, 1.0f, 1.0f, alpha);
                    num_spri[i].update_vertexbuffer();
                    num_spri[i].Render(ref AppMain.screenMatrix);
                    num /= 10;
                    if (num == 0) { break; }
                }
            }
            else
            {
                // With zero padding every slot is drawn, so values with more digits than
                // printing_digits lose their high digits.
                for (int i = 0; i < printing_digits; i++)
                {
                    UInt32 ptn = num % 10;
                    num_spri[i].SetTextureCoord(32 * ptn, 0, 31, 32);
                    num_spri[i].SetScale(new Vector2(draw_scale, draw_scale));
                    num_spri[i].pos = new Vector2(init_pos.X - 25 * init_scale * i, init_pos.Y);
                    num_spri[i].SetColor(1.0f, 1.0f, 1.0f, alpha);
                    num_spri[i].update_vertexbuffer();
                    num_spri[i].Render(ref AppMain.screenMatrix);
                    num /= 10;
                }
            }
            base.Render();
        }
    }
}
