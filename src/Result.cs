/*
 * Builds and animates the end-of-stage result overlay: a grey backdrop, two black bands, a Failed
 * or Clear heading, time, score and rank labels with a rank letter, Retry and Exit buttons, and a
 * pulsing slide hint. SetGamestats picks the layout: 1 for failed, 2 for clear, 0 for nothing.
 * Update turns that into draw flags, then eases scales and alphas toward show or hide targets
 * chosen by Show_flag. Render draws the flagged sprites in a fixed layer order. Arrays indexed by
 * tex_list hold per-item state.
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
    public class Result : Actor
    {
        /// <summary>
        /// path[0], path[1] and path[2] are the folders for text images, shared in-game images and
        /// result images; the constructor picks one per texture index.
        /// </summary>
        private string[] path = new string[3] { "/Application/images/ingame/text/", "/Application/images/ingame/", "/Application/images/result/" };
        /// <summary>
        /// Entries 0 to 9 line up with tex_list. Black_s2 (index 10) has no image of its own and
        /// reuses the black texture.
        /// </summary>
        private string[] tex_name = new string[10]{ "BG_COLOR2","black","Time_string","Score_string", "Clear_string"
                                                    , "Failed_string","rankalpha_string","Rank_string", "Exit_but"
                                                    ,"Retry_but"};

        private enum tex_list        {Gray_s, Black_s, Time_s, Score_s, Clear_s, Failed_s, Rankalpha_s,Rank_s, Exit_b, Retry_b,Black_s2};

        /// <summary>
        /// The per-item arrays have 11 slots, one for every tex_list entry, while result_tex has 10
        /// because Black_s2 shares Black_s's texture.
        /// </summary>
        private bool[] is_draw = new bool[11];

        private Texture2D[] result_tex = new Texture2D[10];
        private Sprite[] result_spri = new Sprite[11];

        /// <summary>
        /// now_scale is the current animated scale and show_scale the size when shown. dest_scale
        /// is the target, taken each Update from show_scale or hide_scale.
        /// </summary>
        Vector2[] now_scale = new Vector2[11];
        Vector2[] show_scale = new Vector2[11];
        Vector2[] dest_scale = new Vector2[11];

        Vector2 hide_scale;

        float[] Alpha = new float[11];

        bool Show_flag;

        Sprite Slide_spri;
        float Slide_alpha;

        int game_stats;

        public Result(string name)
            : base(name)
        {
            // Index 0 and indices 4 to 9 come from the result folder, index 1 from the in-game
            // folder, and indices 2 and 3 (Time, Score) from the text folder.
            for (int i = 0; i < 10; i++)
            {
                //Textureオブジェクトを一つ作成し、PNGファイルの読み込みを行う
                if (i == 0 || i >= 4)
                    this.result_tex[i] = new Texture2D(this.path[2] + this.tex_name[i] + ".png", false);
                else if (i == 1)
                    this.result_tex[i] = new Texture2D(this.path[1] + this.tex_name[i] + ".png", false);
                else
                    this.result_tex[i] = new Texture2D(this.path[0] + this.tex_name[i] + ".png", false);
            }

            for (int i = 0; i < 10; i++)
            {
                this.result_spri[i] = new Sprite(AppMain.graphics, this.result_tex[i]);
                this.is_draw[i] = false;
            }

            // A separate Sprite over the same texture gives the bottom band its own position,
            // anchor and colour.
            this.result_spri[(int)tex_list.Black_s2] = new Sprite(AppMain.graphics, this.result_tex[(int)tex_list.Black_s]);
            this.is_draw[(int)tex_list.Black_s2] = false;

            //背景色
            result_spri[(int)tex_list.Gray_s].pos = new Vector2(0.0f, 0.0f);
            result_spri[(int)tex_list.Gray_s].SetCenter(0, 0);
            result_spri[(int)tex_list.Gray_s].SetScale(new Vector2(30.0f, 20.0f));
            result_spri[(int)tex_list.Gray_s].SetTextureCoord(0, 0, 32, 32);

            show_scale[(int)tex_list.Gray_s] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Gray_s] = new Vector2(1.0f, 1.0f);

            //黒帯
            result_spri[(int)tex_list.Black_s].pos = new Vector2(0.0f, 0.0f);
            result_spri[(int)tex_list.Black_s].SetCenter(0, 0);
            result_spri[(int)tex_list.Black_s].SetScale(new Vector2(30.0f, 3.0f));
            result_spri[(int)tex_list.Black_s].SetTextureCoord(0, 0, 32, 32);

            show_scale[(int)tex_list.Black_s] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Black_s] = new Vector2(1.0f, 1.0f);

            //黒帯2
            result_spri[(int)tex_list.Black_s2].pos = new Vector2(0.0f, AppMain.rectScreen.Height);
            // Anchor (0,1) with pos at screen height puts this band's bottom edge on the screen's
            // bottom, matching the top band.
            result_spri[(int)tex_list.Black_s2].SetCenter(new Vector2(0.0f,1.0f));
            result_spri[(int)tex_list.Black_s2].SetScale(new Vector2(30.0f, 3.0f));
            result_spri[(int)tex_list.Black_s2].SetTextureCoord(0, 0, 32, 32);

            show_scale[(int)tex_list.Black_s2] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Black_s2] = new Vector2(1.0f, 1.0f);

            //失敗表示
            result_spri[(int)tex_list.Failed_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height * 0.5f - 90.0f);
            result_spri[(int)tex_list.Failed_s].SetScale(new Vector2(1.3f, 1.3f));
            result_spri[(int)tex_list.Failed_s].SetTextureCoord(0, 0, 357, 71);

            show_scale[(int)tex_list.Failed_s] = new Vector2(1.3f, 1.3f);
            // now_scale starts above show_scale (1.5 against 1.3), so the heading shrinks into
            // place once it is drawn; the labels below follow the same pattern.
            now_scale[(int)tex_list.Failed_s] = new Vector2(1.5f, 1.5f);

            //ボタン
            result_spri[(int)tex_list.Retry_b].SetTextureCoord(0, 0, 154, 90);
            result_spri[(int)tex_list.Exit_b].SetTextureCoord(0, 0, 154, 91);

            //クリア表示
            result_spri[(int)tex_list.Clear_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height * 0.5f - 90.0f);
            result_spri[(int)tex_list.Clear_s].SetScale(new Vector2(1.3f, 1.3f));
            result_spri[(int)tex_list.Clear_s].SetTextureCoord(0, 0, 330, 69);

            show_scale[(int)tex_list.Clear_s] = new Vector2(1.3f, 1.3f);
            now_scale[(int)tex_list.Clear_s] = new Vector2(1.5f, 1.5f);

            //時間表示
            result_spri[(int)tex_list.Time_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f - 360.0f, AppMain.rectScreen.Height * 0.5f + 40.0f);
            result_spri[(int)tex_list.Time_s].SetCenter(new Vector2(0.0f, 0.5f));
            result_spri[(int)tex_list.Time_s].SetTextureCoord(0, 0, 100, 42);

            show_scale[(int)tex_list.Time_s] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Time_s] = new Vector2(1.2f, 1.2f);

            //スコア表示
            result_spri[(int)tex_list.Score_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f - 360.0f, AppMain.rectScreen.Height * 0.5f + 110.0f);
            result_spri[(int)tex_list.Score_s].SetCenter(new Vector2(0.0f, 0.5f));
            result_spri[(int)tex_list.Score_s].SetTextureCoord(0, 0, 140, 41);

            show_scale[(int)tex_list.Score_s] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Score_s] = new Vector2(1.2f, 1.2f);

            //ランク表示
            result_spri[(int)tex_list.Rank_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f + 300.0f, AppMain.rectScreen.Height * 0.5f - 20.0f);
            result_spri[(int)tex_list.Rank_s].SetTextureCoord(0, 0, 214, 69);
            result_spri[(int)tex_list.Rank_s].SetScale(new Vector2(0.5f,0.5f));

            show_scale[(int)tex_list.Rank_s] = new Vector2(0.5f, 0.5f);
            now_scale[(int)tex_list.Rank_s] = new Vector2(0.7f, 0.7f);

            result_spri[(int)tex_list.Rankalpha_s].pos = new Vector2(AppMain.rectScreen.Width * 0.5f + 300.0f, AppMain.rectScreen.Height * 0.5f + 70.0f);
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(0, 0, 128,128);
            result_spri[(int)tex_list.Rankalpha_s].SetScale(new Vector2(1.0f, 1.0f));

            show_scale[(int)tex_list.Rankalpha_s] = new Vector2(1.0f, 1.0f);
            now_scale[(int)tex_list.Rankalpha_s] = new Vector2(1.2f, 1.2f);

            // The hint's texture belongs to AppMain, so Term ends only the sprite. The hint starts
            // fully transparent.
            Slide_spri = new Sprite(AppMain.graphics, AppMain.Slide_tex);
            Slide_spri.pos = new Vector2(AppMain.rectScreen.Width*0.97f, AppMain.rectScreen.Height * 0.5f);
            Slide_spri.SetTextureCoord(0, 0, 34, 140);
            Slide_spri.SetColor(1.0f, 1.0f, 1.0f, 0.0f);
            Slide_spri.update_vertexbuffer();

            // This is the target scale for every drawn item while Show_flag is false.
            hide_scale = new Vector2(0.6f, 0.6f);

            // Show_flag starts true, so items fade in as soon as SetGamestats gives a non-zero
            // state.
            Show_flag = true;
            Slide_alpha = 0.0f;

            for (int i = 0; i < Alpha.Length; i++)
            {
                Alpha[i] = 0.0f;
            }

            game_stats = 0;
        }
        public override void  Term()
        {
            // Ten textures are disposed but eleven sprites are ended, because Black_s2 shares the
            // Black_s texture.
            for (var i = 0; i < 10; i++)
            {
                if (result_tex[i] != null) result_tex[i].Dispose();
            }

            for (var i = 0; i < 11; i++)
            {
                if (result_spri[i] != null) result_spri[i].term();
            }

            if (Slide_spri != null) Slide_spri.term();
            
 	        base.Term();
        }
        public void SetGamestats(int stats)
        {
            game_stats = stats;
        }
        public void Set_Showflag(bool val)
        {
            Show_flag = val;
        }
        public bool Get_Showflag()
        {
            return Show_flag;
        }
        /// <summary>
        /// The rank-letter image is a strip of 128-texel cells in the order S, A, B, C, D, E; for
        /// example, "C" selects x = 3 × 128 = 384. Any other string leaves the current cell, which
        /// is S from the constructor.
        /// </summary>
        public void SetRank(string rank)
        {
            if (rank == "S")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(0, 0, 128, 128);
            else if (rank == "A")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(128, 0, 128, 128);
            else if (rank == "B")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(256, 0, 128, 128);
            else if (rank == "C")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(384, 0, 128, 128);
            else if (rank == "D")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(512, 0, 128, 128);
            else if (rank == "E")
            result_spri[(int)tex_list.Rankalpha_s].SetTextureCoord(640, 0, 128, 128);
        }
        /// <summary>
        /// Returns the time label's current alpha, from 0 to 1. It rises whenever Show_flag is
        /// true, even before the label is flagged for drawing.
        /// </summary>
        public float Get_Timealpha()
        {
            return Alpha[(int)tex_list.Time_s];
        }
        public float Get_Scorealpha()
        {
            return Alpha[(int)tex_list.Score_s];
        }
        public override void Update()
        {
            // State 0 leaves every draw flag as it is. Any non-zero state shows the backdrop and
            // both bands, and values other than 1 and 2 flag the buttons without setting their
            // scales, which stay at zero.
            if (game_stats != 0)
            {
                is_draw[(int)tex_list.Black_s2] = true;

                is_draw[(int)tex_list.Gray_s] = true;
                is_draw[(int)tex_list.Black_s] = true;
              
                // Button scales are set only on the first frame the buttons are flagged. A later
                // change of game_stats keeps the first sizes, while positions follow the new
                // state.
                if (!is_draw[(int)tex_list.Retry_b] && !is_draw[(int)tex_list.Exit_b])
                {
                    is_draw[(int)tex_list.Retry_b] = true;
                    is_draw[(int)tex_list.Exit_b] = true;
                    if (game_stats == 1)
                    {
                        show_scale[(int)tex_list.Retry_b] = new Vector2(1.1f, 1.1f);
                        show_scale[(int)tex_list.Exit_b] = new Vector2(1.1f, 1.1f);
                        now_scale[(int)tex_list.Retry_b] = new Vector2(1.3f, 1.3f);
                        now_scale[(int)tex_list.Exit_b] = new Vector2(1.3f, 1.3f);
                    }
                    else if (game_stats == 2)
                    {
                        show_scale[(int)tex_list.Retry_b] = new Vector2(0.7f, 0.7f);
                        show_scale[(int)tex_list.Exit_b] = new Vector2(0.7f, 0.7f);
                        now_scale[(int)tex_list.Retry_b] = new Vector2(0.9f, 0.9f);
                        now_scale[(int)tex_list.Exit_b] = new Vector2(0.9f, 0.9f);
                    }
                }

                if (game_stats == 1)
                {
                    is_draw[(int)tex_list.Failed_s] = true;

                    // In the failed layout, Retry sits 140 right and Exit 140 left of centre, both
                    // 100 below it.
                    result_spri[(int)tex_list.Retry_b].pos = new Vector2(AppMain.rectScreen.Width * 0.5f+140.0f, AppMain.rectScreen.Height * 0.5f + 100.0f);
                    result_spri[(int)tex_list.Exit_b].pos = new Vector2(AppMain.rectScreen.Width * 0.5f-140.0f, AppMain.rectScreen.Height * 0.5f + 100.0f);

                }
                else if (game_stats == 2)
                {
                    is_draw[(int)tex_list.Clear_s] = true;
                    is_draw[(int)tex_list.Time_s] = true;
                    is_draw[(int)tex_list.Score_s] = true;
                    is_draw[(int)tex_list.Rank_s] = true;
                    is_draw[(int)tex_list.Rankalpha_s] = true;

                    // In the clear layout both buttons move to the lower right, with Exit at
                    // centre +120 and Retry at +300, both 220 below centre.
                    result_spri[(int)tex_list.Retry_b].pos = new Vector2(AppMain.rectScreen.Width * 0.5f+300.0f, AppMain.rectScreen.Height * 0.5f + 220.0f);
                    result_spri[(int)tex_list.Exit_b].pos = new Vector2(AppMain.rectScreen.Width * 0.5f+120.0f, AppMain.rectScreen.Height * 0.5f + 220.0f);
                }
            }

            if (Show_flag)
            {
                for (var i = 0; i < 11; i++)
                {
                    if (is_draw[i]) dest_scale[i] = show_scale[i];

                    // Alpha eases up by 9% of the remaining gap per frame and snaps to 1 within
                    // 0.02; from 0 it goes 0.09, 0.172, 0.246 and so on. This runs for all 11
                    // entries, drawn or not.
                    if (FMath.Abs(1.0f - Alpha[i]) < 0.02f)
                        Alpha[i] = 1.0f;
                    else
                        Alpha[i] += (1.0f - Alpha[i]) * 0.09f;

                }
            }
            else
            {
                for (var i = 0; i < 11; i++)
                {
                    if (is_draw[i]) dest_scale[i] = hide_scale;

                    // While hiding, the grey and black layers keep their alpha. The rest fades by
                    // 30% per frame and snaps to 0 below 0.01.
                    if( i != (int)tex_list.Gray_s && i!=(int)tex_list.Black_s && i != (int)tex_list.Black_s2){
                        if (FMath.Abs(0.0f - Alpha[i]) < 0.01f)
                            Alpha[i] = 0.0f;
                        else
                            Alpha[i] += (0.0f - Alpha[i]) * 0.3f;
                    }
                }
            }

            for (var i = 0; i < 11; i++)
            {
                if (is_draw[i])
                {
                    // The backgrounds keep their constructor scale. Other items move 30% of the
                    // way to dest_scale each frame; for example, Clear goes from 1.5 to 1.44, then
                    // 1.398.
                    if (i != (int)tex_list.Gray_s && i != (int)tex_list.Black_s&&i!=(int)tex_list.Black_s2){
                        Vector2 dif = new Vector2(dest_scale[i].X - now_scale[i].X, dest_scale[i].Y - now_scale[i].Y);

                        dif *= 0.3f;
                        now_scale[i] += dif;

                        result_spri[i].SetScale(now_scale[i]);
                    }

                    result_spri[i].SetColor(1.0f, 1.0f, 1.0f, Alpha[i]);

                    if (i == (int)tex_list.Exit_b)
                    {
                        // The hint is tied to Exit_b, and its size is the button's alpha times
                        // 0.9. While shown, its alpha climbs 0.045 per frame and FMath.Mirror
                        // folds it back and forth within 0 to 1, so it pulses. While hiding, it
                        // fades with the button.
                        Slide_spri.SetScale(new Vector2(Alpha[i]*0.9f, Alpha[i]*0.9f));

                        if (Show_flag)
                        {
                            Slide_alpha += 0.045f;
                            Slide_spri.SetColor(1.0f, 1.0f, 1.0f, FMath.Mirror(Slide_alpha, 0.0f, 1.0f));
                        }
                        else { Slide_spri.SetColor(1.0f, 1.0f, 1.0f, Alpha[i]); }

                        Slide_spri.update_vertexbuffer();
                    }

                    result_spri[i].update_vertexbuffer();
                }

            }

            base.Update();
        }
        public override void Render()
        {
           // Layer order: backdrop, top band and Time_s first, then the bottom band, then indices
           // 3 to 9, then the slide hint on top. The hint is drawn every frame but stays invisible
           // until Exit_b gives it alpha.
           for(int i=0;i<3;i++)
            {
                if(is_draw[i])
                result_spri[i].Render(ref AppMain.screenMatrix);
            }
            if(is_draw[(int)tex_list.Black_s2])
            result_spri[(int)tex_list.Black_s2].Render(ref AppMain.screenMatrix);
           
            for (int i = 3; i < 10; i++)
            {
                if (is_draw[i])
                    result_spri[i].Render(ref AppMain.screenMatrix);
            }
            Slide_spri.Render(ref AppMain.screenMatrix);
            

            base.Render();
        }
    }
}
