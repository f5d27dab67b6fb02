/*
 * Runs the title scene. start_scene loads the music and an actor tree holding a background, the
 * Title menu and a fade. Title drives the stage select as a three-state machine (top, select,
 * in-game) and steers a Camera_2D toward fixed destinations. Each frame it feeds the negated
 * camera step to the boss animations and menu items, so they slide across the screen. Once Title
 * reaches its in-game state and the camera has settled at Rest, start_scene starts the fade and
 * switches to the load scene when the fade reports done.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using MelnoVia;
using MelnoVia.Core;

namespace MelnoVia
{
    //BG  テスト用に作ったのだが――普通に使えるかも
    public class BG : Actor
    {
        /// <summary>
        /// MAX counts textures, not sprites. The three sprites share two textures, with sprites 1
        /// and 2 both drawing the black image, so Term ends all three sprites but disposes only two
        /// textures.
        /// </summary>
        const int MAX = 2;
        Texture2D[] bg_textures;
        MelnoVia.Core.Sprite[] bg_sprites;

        public override void Term()
        {
            for (int i = 0; i < 3; ++i)
            {
                bg_sprites[i].term();
            }

            for (int i = 0; i < MAX; ++i)
            {
                this.bg_textures[i].Dispose();
            }

            base.Term();
        }


        /// <summary>
        /// Sprite 0 is centred on the screen, and sprites 1 and 2 sit 32 px from the top and bottom
        /// edges. All three use the same 32x32 texture region, and each calls update_vertexbuffer
        /// only after its position, scale and coordinates are set.
        /// </summary>
        public BG(string name) : base(name)
        {
            //テクスチャ情報の作成
            this.bg_textures = new Texture2D[MAX];
            this.bg_textures[0] = new Texture2D("/Application/images/backcolor.png", false);
            this.bg_textures[1] = new Texture2D("/Application/images/ingame/black.png", false);

            this.bg_sprites = new MelnoVia.Core.Sprite[3];
            this.bg_sprites[0] = new MelnoVia.Core.Sprite(AppMain.graphics, this.bg_textures[0]);
            this.bg_sprites[1] = new MelnoVia.Core.Sprite(AppMain.graphics, this.bg_textures[1]);
            this.bg_sprites[2] = new MelnoVia.Core.Sprite(AppMain.graphics, this.bg_textures[1]);

            this.bg_sprites[0].pos = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height * 0.5f);
            this.bg_sprites[0].SetScale(new Vector2(60.0f, 20.0f));
            this.bg_sprites[0].SetTextureCoord(0, 0, 32, 32);
            this.bg_sprites[0].update_vertexbuffer();

            this.bg_sprites[1].pos = new Vector2(AppMain.rectScreen.Width * 0.5f, 32.0f);
            this.bg_sprites[1].SetScale(new Vector2(60.0f, 2.0f));
            this.bg_sprites[1].SetTextureCoord(0, 0, 32, 32);
            this.bg_sprites[1].update_vertexbuffer();

            this.bg_sprites[2].pos = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height - 32.0f);
            this.bg_sprites[2].SetScale(new Vector2(60.0f, 2.0f));
            this.bg_sprites[2].SetTextureCoord(0, 0, 32, 32);
            this.bg_sprites[2].update_vertexbuffer();

        }

        ~BG()
        {
            this.Status = ActorStatus.Dead;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Render()
        {
            // Sprites draw in array order, so the coloured backdrop is drawn first and the two
            // black bands land on top of it.
            for (int i = 0; i < 3; ++i)
            {
                this.bg_sprites[i].Render(ref AppMain.screenMatrix);
            }



            base.Render();


        }
    }


    //カメラ   パラメータ名カメラだが、実際は黒いスポットが移動していくものです。
    public class Camera_2D : Actor
    {
        /// <summary>
        /// Update moves cam_pos toward destination_pos. cam_vec keeps the step used in the last
        /// frame, which Title reads to move the scenery the opposite way.
        /// </summary>
        private Vector2 cam_pos;
        private Vector2 destination_pos;  //移動先の座標
        private Vector2 cam_vec;

        public Camera_2D(string name, Vector2 init_pos) : base(name)
        {
            this.cam_pos = init_pos;
            this.cam_vec = new Vector2(0.0f, 0.0f);
        }

        //カメラの移動先を決定する
        public void SetDestPos(Vector2 dest_pos)
        {
            this.destination_pos = dest_pos;
        }

        public Vector2 GetCamPos()
        {
            return this.cam_pos;
        }

        public void SetPos(Vector2 s_pos)
        {
            this.cam_pos = s_pos;
        }

        public Vector2 GetPos()
        {
            return this.cam_pos;
        }

        public Vector2 GetDestPos()
        {
            return this.destination_pos;
        }

        public void SetVec(Vector2 vector)
        {
            this.cam_vec = vector;
        }

        public Vector2 GetVec()
        {
            return this.cam_vec;
        }

        /// <summary>
        /// Each step is one seventh of the remaining distance, raised to a length of 1.5 when
        /// shorter. For example, 70 px away gives a 10 px step, while 7 px away gives 1 px, which
        /// is rescaled to 1.5. Once under 3 px away, the camera snaps to the destination and is
        /// marked Rest, the state start_scene waits for before fading.
        /// </summary>
        public override void Update()
        {
            //目的地までのベクトルを測りましょう
            Vector2 todes_vec = this.destination_pos - this.cam_pos;
            //7で割って移動量を丁度いい感じにしましょう
            this.cam_vec = todes_vec / 7.0f;

            //ベクトルのサイズが1.5以下になる場合ベクトルの大きさを1.5に固定します
            if (this.cam_vec.Length() < 1.5f)
            {
                float f = 1.5f / this.cam_vec.Length();
                this.cam_vec *= f;
            }
            //移動先までの距離を測りベクトルを生成しましょう

            if (todes_vec.Length() < 3.0f)
            {
                this.cam_vec = new Vector2(0.0f, 0.0f);
                this.cam_pos = this.destination_pos;
                this.Status = ActorStatus.Rest;
            }

            // This runs after the snap check, so on the snap frame the zeroed vector leaves
            // cam_pos exactly on the destination.
            this.cam_pos += this.cam_vec;




            base.Update();
        }
    }


    //カーソル
    public class Cursor : Actor
    {
        /// <summary>
        /// pos_level swings between these bounds. Going forward, it climbs by a fifth of its gap to
        /// 1.0: 0.5, 0.6, 0.68 … and about 0.957 after eleven frames. Then it falls by a fifth of
        /// itself: 0.766, 0.613, 0.49, and below 0.5 it turns forward again.
        /// </summary>
        const float POS_MAX = 0.95f;
        const float POS_MIN = 0.5f;
        float pos_level = 0.5f;
        enum MOVE_STATS
        {
            MOVE_FO = 0,
            MOVE_BACK,
        }
        MelnoVia.Core.Sprite spri;
        Vector2 cursor_pos;
        float move_width;
        MOVE_STATS move_stats;
        public override void Term()
        {
            this.spri.term();
            base.Term();
        }

        /// <summary>
        /// move_width scales the swing. With the default 30, pos_level from 0.49 to 0.957 moves the
        /// sprite from about 0.3 px left to 13.7 px right of cursor_pos.
        /// </summary>
        public Cursor(string name, Texture2D tex,float move_w = 30.0f) : base(name)
        {
            this.spri = new MelnoVia.Core.Sprite(AppMain.graphics, tex);
            this.move_stats = MOVE_STATS.MOVE_FO;
            this.move_width = move_w;
            this.spri.SetTextureCoord(0, 0, 64, 64);
            this.spri.SetScale( new Vector2(0.6f, 0.6f));
        }

        public void SetPosition(Vector2 pos)
        {
            this.cursor_pos = pos;
        }

        public override void Update()
        {
            if (this.move_stats == MOVE_STATS.MOVE_FO)
            {
                if (this.pos_level < POS_MAX)
                {
                    this.pos_level += (1.0f - this.pos_level) / 5.0f;
                }
                else
                {
                    this.move_stats = MOVE_STATS.MOVE_BACK;
                }
            }
            else
            {
                if (this.pos_level > POS_MIN)
                {
                    this.pos_level += (0.0f - this.pos_level) / 5.0f;
                }
                else
                {
                    this.move_stats = MOVE_STATS.MOVE_FO;
                }
            }
            // The cursor only bobs horizontally around cursor_pos; the vertical position is taken
            // unchanged.
            this.spri.pos = new Vector2(this.cursor_pos.X + this.move_width * (pos_level - 0.5f), this.cursor_pos.Y);
            this.spri.update_vertexbuffer();


            base.Update();
        }

        public override void Render()
        {


            this.spri.Render(ref AppMain.screenMatrix);



            base.Render();

        }
    }


    /// <summary>
    /// Load must run before Init, because Init creates its player from the Bgm that Load makes.
    /// Update and Render both act only through the Title_Root tree.
    /// </summary>
    public class start_scene : MelnoVia.Core.GameScene
    {
        Bgm bgm;
        BgmPlayer bgmplayer;


        Actor title_root;

        public Actor Title_Root
        {
            get { return this.title_root; }
            set { this.title_root = value; }
        }



        public override void Load()
        {

            this.bgm = new Bgm("/Application/sounds/BGM/title_bgm.mp3");
            // Children are added in draw order: background, then menu, then fade on top.
            this.Title_Root = new Actor("Title");
            

            //通常背景のSprite
            this.Title_Root.AddChild(new BG("BG"));
            //Title Rootに タイトル用処理一式をぶち込む
            this.Title_Root.AddChild(new Title("select_title"));
            this.Title_Root.AddChild(new Fade_func("FadeFunc", false));
        }

        public override void Init()
        {
            this.bgmplayer = bgm.CreatePlayer();
            // The title music repeats until Term disposes the player.
            bgmplayer.Loop = true;
            bgmplayer.Play();
        }

        public override void Update()
        {
            this.Title_Root.Update();
        }

        public override void Render()
        {
            this.Title_Root.Render();

            // The lookup name must match the "select_title" given in Load, or the cast and the
            // field reads that follow fail.
            Title e_title = (Title)this.Title_Root.GetActor("select_title");
            // Both conditions are needed: the menu has chosen a stage, and the camera has finished
            // its move to 1200. The fade flag is then set on every frame until doneflag reports
            // the fade finished.
            if (e_title.title_stats == Title.TITLE_STATS.INGAME_ && e_title.cam_act.Status == Actor.ActorStatus.Rest)
            {                
                Fade_func fade = (Fade_func)this.Title_Root.GetActor("FadeFunc");
                fade.Setflag(true);
                if (fade.doneflag())
                {
                    AppMain.Scenemanager.Change_scene( SceneManager.SCENE_LIST.LOAD_SCENE,false);
                }
            }

        }

        public override void Term()
        {
            // The player is disposed before the Bgm it was created from.
            this.bgmplayer.Dispose();
            this.bgm.Dispose();
            // The status is set before CheckStatus is called on the tree.
            this.Title_Root.Status = Actor.ActorStatus.Dead;
            this.Title_Root.CheckStatus();
        }
    }

    //タイトルメニューシーンー
    public class Title : Actor
    {


        /// <summary>
        /// BGMAX matches the nine names in menuname_list. menutex_size has only eight entries,
        /// because the cursor at index 8 sets its own 64x64 region.
        /// </summary>
        const int BGMAX = 9;    //テクスチャ数(menu関連)
        const int IGMAX = 5;    //テクスチャ数(Ingame関連)

        /// <summary>
        /// Ranges over 0 to 4, one per stage menu item, and is copied to AppMain.stage_number when
        /// a stage is started.
        /// </summary>
        int selected_num = 0;

        public enum TITLE_STATS
        {
            TOP_ = 0,
            SELECT_,
            INGAME_,
        }

        public TITLE_STATS title_stats = TITLE_STATS.TOP_;

        //texture path 関連
        string menutex_path;
        string ingametex_path;

        //カメラ視点のActor.
        public Camera_2D cam_act;

        //音オブジェクト
        Sound[] select_sound;
        //Up-down-carsol-move
        //OK___2はOK-move
        SoundPlayer[] select_player;

        /// <summary>
        /// These strings serve both as texture file names and as the child actor names that
        /// GetActor later looks up, so each must stay unique within title_screen.
        /// </summary>
        string[] menuname_list =
        {
            "Start_Stage",
            "Hole_Stage",
            "Sky_Stage",
            "Cyber_Stage",
            "Run_Stage"  ,
            "Boss_string",
            "Title_string",
            "Push_string",
            "Cursor",
        };

        /// <summary>
        /// Index 2 is never added under its plain name. It exists only as boss2_0, boss2_1 and
        /// boss2_2, which the loops below build by name.
        /// </summary>
        string[] ingamename_list =
        {
            "ninja",
            "boss1",
            "boss2",
            "boss3",
            "Cyber_Boss",
        };

        /// <summary>
        /// Entries follow menuname_list order. They give each texture's width and height, and
        /// Update uses the height to centre the cursor vertically on the chosen item.
        /// </summary>
        Vector2[] menutex_size = new Vector2[]
        {
            new Vector2(233.0f, 38.0f),    //ピクセル情報を入れましょう
            new Vector2(217.0f, 39.0f),    //ピクセル情報を入れましょう
            new Vector2(202.0f, 39.0f),    //ピクセル情報を入れましょう
            new Vector2(221.0f, 36.0f),    //ピクセル情報を入れましょう 
            new Vector2(186.0f, 35.0f),    //ピクセル情報を入れましょう
            new Vector2( 95.0f, 31.0f),    //ピクセル情報を入れましょう
            new Vector2(264.0f,153.0f),    //ピクセル情報を入れましょう
            new Vector2(331.0f, 38.0f),    //ピクセル情報を入れましょう
        };

        /// <summary>
        /// One parameter set per ingamename_list entry, in the same order.
        /// </summary>
        Animation_obj.ANM_PRAM[] ingameanm_data = new Animation_obj.ANM_PRAM[]
        {
            new Animation_obj.ANM_PRAM( 0.22f, 4, 1 ,0, 0, 128, 128, new Vector2(1.55f, 1.55f)),   //忍者
            new Animation_obj.ANM_PRAM( 0.26f, 8, 2 ,0, 0, 150, 300, new Vector2(0.57f, 0.57f)),   //ボス１
            new Animation_obj.ANM_PRAM( 0.16f, 4, 1 ,0, 0, 150, 165, new Vector2(0.57f, 0.57f)),   //ボス２
            new Animation_obj.ANM_PRAM( 0.18f, 4, 1 ,0, 0, 300, 300, new Vector2(0.57f, 0.57f)),   //ボス３
            new Animation_obj.ANM_PRAM( 0.08f, 2, 1 ,0, 0, 512, 512, new Vector2(0.38f,0.38f)),     //サイバーボス

              
        };

        /// <summary>
        /// The bosses start 800 px past the right edge, while the ninja starts on screen. Update
        /// never gives the ninja (index 0) a camera vector.
        /// </summary>
        Vector2[] ingametex_pos = new Vector2[]
        {
            new Vector2(130.0f, 385.0f),   //ninja
            new Vector2(AppMain.rectScreen.Width + 800, 252.0f),     //ボス１
            new Vector2(AppMain.rectScreen.Width +800, 252.0f),     //ボス２
            new Vector2(AppMain.rectScreen.Width+800, 252.0f),      //ボス３
            new Vector2(AppMain.rectScreen.Width +800, 262.0f),     //サイバーボス
        };

        //タイトルシーンの管理者
        Actor title_screen;

        //テクスチャ配列
        Texture2D[] menu_tex = new Texture2D[BGMAX];
        //ボステクスチャ
        Texture2D[] boss_tex = new Texture2D[IGMAX];

        public override void Term()
        {
            // Disposes all nine menu textures, the cursor's at index 8 too.
            for (int i = 0; i < BGMAX; ++i)
            {
                this.menu_tex[i].Dispose();
            }
            for (int i = 0; i < IGMAX; ++i)
            {
                this.boss_tex[i].Dispose();
            }
            for (int i = 0; i < 2; ++i)
            {
                this.select_sound[i].Dispose();
                this.select_player[i].Dispose();
            }
            
            this.title_screen.Status = ActorStatus.Dead;
            this.title_screen.CheckStatus();
            
            base.Term();
        }

        /// <summary>
        /// Builds the whole menu tree under title_screen, loading textures and sounds in step with
        /// it. The actor names set here must match the ones Update and Term look up.
        /// </summary>
        public Title(string name) : base(name)
        {
            //タイトルテクスチャ読み込みノード
            this.menutex_path = "/Application/images/menu/";
            this.ingametex_path = "/Application/images/ingame/";

            //playerを2つ作る
            this.select_sound = new Sound[2];
            this.select_player = new SoundPlayer[2];

            this.title_screen = new Actor("menu");

            //select_sound側をnewする

            //Upper-down load
            this.select_sound[0] = new Sound("/Application/sounds/SE/select.wav");

            //Ok
            this.select_sound[1] = new Sound("/Application/sounds/SE/ok.wav");

            //Sound_playerを2つ作ります
            for (int i = 0; i < 2; ++i)
            {
                //サウンド情報をそれぞれ参照させよう
                this.select_player[i] = this.select_sound[i].CreatePlayer();

            }

            //タイトルメニュー画像の追加
            for (int i = 0; i < 5; ++i)
            {
                string tex_name = this.menutex_path + this.menuname_list[i] + ".png";
                this.menu_tex[i] = new Texture2D(tex_name, false);
            }

            //ステージメニューの追加
            for ( int i = 0; i < 5; ++i)
            {
               // Stage items are staggered and start off screen to the right. For example, item 2
               // goes at x = Width + 400, y = 260, reached once the camera has moved by Width.
               this.title_screen.AddChild(new Selecte_menu(this.menuname_list[i], this.menu_tex[i], new Vector2(AppMain.rectScreen.Width + 260.0f + (70.0f * i), 100.0f + (i * 80.0f)), 0, 0, (uint)this.menutex_size[i].X, (uint)this.menutex_size[i].Y));
            }
                //  ボスタイトル
            this.menu_tex[5] = new Texture2D(this.menutex_path + this.menuname_list[5] + ".png", false);
            this.title_screen.AddChild(new Selecte_menu(this.menuname_list[5], this.menu_tex[5], new Vector2(AppMain.rectScreen.Width + 750.0f, 120.0f), 0, 0, (uint)this.menutex_size[5].X, (uint)this.menutex_size[5].Y));
                //　項目タイトル
            this.menu_tex[6] = new Texture2D(this.menutex_path + this.menuname_list[6] + ".png", false);
            this.title_screen.AddChild(new Selecte_menu(this.menuname_list[6], this.menu_tex[6], new Vector2(80.0f, 100.0f), 0, 0, (uint)this.menutex_size[6].X, (uint)this.menutex_size[6].Y));
                //とろとろアルファ
            this.menu_tex[7] = new Texture2D(this.menutex_path + this.menuname_list[7] + ".png", false);
            this.title_screen.AddChild(new Alpha_anmmenu(this.menuname_list[7], this.menu_tex[7], new Vector2(540.0f, 385.0f), 0, 0, (uint)this.menutex_size[7].X, (uint)this.menutex_size[7].Y));
                //カーソルの作成  8
            this.menu_tex[8] = new Texture2D(this.menutex_path + this.menuname_list[8] + ".png", false);
            // The cursor texture is passed in, but Term disposes it through menu_tex[8] rather
            // than through the cursor.
            this.title_screen.AddChild(new Cursor(this.menuname_list[8], this.menu_tex[8],30.0f));

            //大きさを修正しましょう
            ((Selecte_menu)this.title_screen.GetActor(this.menuname_list[6])).SetScale(new Vector2(1.4f, 1.4f));

            //IGMAX = 5 テクスチャ数(Ingame関連)
            for (int i = 0; i < IGMAX; ++i)
            {
                string tex_name = this.ingametex_path + this.ingamename_list[i] + ".png";
                this.boss_tex[i] = new Texture2D(tex_name, false);

                //animation 周りのロードを
                if (i == 2)
                {
                    // Boss 2 is added three times, 50 px apart, with start_y of 0, 1 and 1. Each
                    // copy is named by appending its index.
                    Vector2 as_pos = this.ingametex_pos[i];
                    Animation_obj.ANM_PRAM boss2_ani = this.ingameanm_data[i];
                    for ( int j = 0; j < 3; ++j)
                    {
                        string namae = this.ingamename_list[i] + "_" + j.ToString();
                        if (j < 2)
                        {
                            boss2_ani.start_y = j;
                        }
                        else
                        {
                            boss2_ani.start_y = 1;
                        }
                        this.title_screen.AddChild(new Animation_obj(namae, this.boss_tex[i], as_pos, ref boss2_ani));
                        as_pos.X += 50.0f;
                    }
                }
                else
                {

                    this.title_screen.AddChild(new Animation_obj(this.ingamename_list[i], this.boss_tex[i], this.ingametex_pos[i], ref this.ingameanm_data[i]));
                }
                
            }
            //シーン内は一つのカメラで管理しちまう
            this.title_screen.AddChild(new Camera_2D("Camera", new Vector2(0.0f, 0.0f)));
            ((Cursor)this.title_screen.GetActor(this.menuname_list[8])).SetPosition(((Selecte_menu)this.title_screen.GetActor(this.menuname_list[this.selected_num])).GetPosition());
            //初期化
            selected_num = 0;

            //カメラ視点のActorを参照させる
            cam_act = (Camera_2D)this.title_screen.GetActor("Camera");
        }

        public override void Update()
        {

            // TOP_ waits for Circle or Start and then moves the camera right by the screen width
            // to show the stage list. SELECT_ handles the cursor, the preview and the two exits.
            // INGAME_ does nothing here and waits for start_scene.
            switch (this.title_stats)
            {
                case TITLE_STATS.TOP_:
                    //カメラ情報更新処理
                    cam_act.SetDestPos(new Vector2(0.0f, 0.0f));

                    if ((AppMain.gamePadData.ButtonsDown & (GamePadButtons.Circle | GamePadButtons.Start)) != 0)
                    {
                        //セレクト画面に移動
                        title_stats = TITLE_STATS.SELECT_;
                        cam_act.SetDestPos(new Vector2(AppMain.rectScreen.Width,0.0f));
                        cam_act.Status = ActorStatus.Action;
                        this.select_player[1].Play();
                    }

                    break;

                case TITLE_STATS.SELECT_:


                    //metnus処理  カーソル判定
                    //アップオーダウン機能
                    if ((AppMain.gamePadData.ButtonsDown & GamePadButtons.Up) != 0)
                    {
                        selected_num--;
                        this.select_player[0].Play();
                    }

                    if ((AppMain.gamePadData.ButtonsDown & GamePadButtons.Down) != 0)
                    {
                        selected_num++;
                        this.select_player[0].Play();
                    }

                    //カーソルの更新
                    if (this.selected_num < 0) selected_num = 4;
                    else if (this.selected_num > 4) selected_num = 0;

                    //ボス名
                    for (int i = 1; i < IGMAX; ++i)
                    {
                        if (i == 2)
                        {
                            for (int j = 0; j < 3; ++j)
                            {
                                this.title_screen.GetActor(this.ingamename_list[i] + "_" + j.ToString()).Status = ActorStatus.UpdateOnly;
                            }
                        }
                        else
                        {
                            this.title_screen.GetActor(this.ingamename_list[i]).Status = ActorStatus.UpdateOnly;
                        }
                    }

                    //メニュー画像のアクションを変更しましょう
                    if ((this.selected_num + 1) == 2)
                    {
                        for ( int i = 0; i < 3; ++i)
                        {
                            this.title_screen.GetActor(this.ingamename_list[this.selected_num + 1] + "_" + i.ToString()).Status = ActorStatus.Action;
                        }
                       
                    }
                    else if (this.selected_num == 4)
                    {
                    }
                    else
                    {
                        this.title_screen.GetActor(this.ingamename_list[this.selected_num + 1]).Status = ActorStatus.Action;
                    }

                    // Going back moves the camera to the origin again, so the menus and bosses
                    // slide back out.
                    if ((AppMain.gamePadData.ButtonsDown & (GamePadButtons.Cross | GamePadButtons.Select)) != 0)
                    {
                        //トップ画面に移動
                        title_stats = TITLE_STATS.TOP_;
                        cam_act.SetDestPos(new Vector2(0.0f, 0.0f));
                        cam_act.Status = ActorStatus.Action;
                        this.select_player[1].Play();
                    }

                    // Starting a stage sends the camera to 1200, and start_scene waits for it to
                    // reach Rest there before fading.
                    if ((AppMain.gamePadData.ButtonsDown & (GamePadButtons.Circle | GamePadButtons.Start)) != 0)
                    {
                        //ゲーム開始まで配置-移動　かつ　ゲームシーン移行

                        //ゲームシーン初期化
                        title_stats = TITLE_STATS.INGAME_;
                        cam_act.SetDestPos(new Vector2(1200.0f, 0.0f));
                        cam_act.Status = ActorStatus.Action;
                        AppMain.stage_number = this.selected_num;

                        //音もりもり
                        this.select_player[1].Play();
                    }
                    break;

                case TITLE_STATS.INGAME_:
                    break;
                default:

                    break;
            }


            //ボスはそれぞれの情報をもつので全てに移動情報を与える
            for (int i = 0; i < IGMAX; ++i)
            {
                if (i != 0)
                {
                    if (i == 2)
                    {
                        for (int j = 0; j < 3; ++j)
                        {
                            ((Animation_obj)this.title_screen.GetActor(this.ingamename_list[i] + "_" + j.ToString())).SetVector(-this.cam_act.GetVec());
                        }
                    }
                    else
                    {
                        ((Animation_obj)this.title_screen.GetActor(this.ingamename_list[i])).SetVector(-this.cam_act.GetVec());
                    }
                }
            }

            //メニューもそれぞれの情報を持つ
            for (int i = 0; i < 8; ++i)
            {
                ((Selecte_menu)this.title_screen.GetActor(this.menuname_list[i])).SetVector(-this.cam_act.GetVec());
            }

            Cursor cursor = (Cursor)this.title_screen.GetActor(this.menuname_list[8]);
            Selecte_menu selected_menu = ((Selecte_menu)this.title_screen.GetActor(this.menuname_list[selected_num]));
            // The cursor sits 38.4 px (its 64 px region at scale 0.6) left of the chosen item and
            // is centred on its height. For item 0, that means x minus 38.4 and y plus 19.
            cursor.SetPosition(new Vector2(selected_menu.GetPosition().X - (64.0f*0.6f), selected_menu.GetPosition().Y + (this.menutex_size[selected_num].Y *0.5f)));

            // All states, statuses and vectors are set before title_screen.Update runs the
            // children.
            this.title_screen.Update();
            base.Update();
        }

        public override void Render()
        {
            this.title_screen.Render();
            base.Render();
        }
    }
}
