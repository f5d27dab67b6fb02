/*
 * Drives the player character: each Update reads the gamepad, sets the velocity, resolves
 * collisions with map blocks, enemies, arrows and bombs, then picks an animation cell on the
 * billboard. A frame runs in a fixed order: input, acceleration, gravity or the scripted walk
 * after the boss dies, block collisions, enemy kills, missile handling, the HP and state check,
 * the animation state, and finally moving pos by vec. Update uses map_act, enemy_act and
 * particle_act without null checks, so their setters must run first. missiles_act may stay null,
 * which skips all missile handling and the missile combo timer. Render needs SetCamact. Game_stats
 * is read by outside code to detect a miss (1) or the result screen (2).
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using MelnoVia.Core;

namespace MelnoVia
{
    public class Ninja : Actor
    {
        // Player Parameter
        private const float ARROW_DAMAGE = 10.0f;    // 矢ダメージ
        /// <summary>
        /// Besides the HP lost per frame inside a blast, this value also multiplies the blast
        /// radius in the score for cutting a bomb.
        /// </summary>
        private const float BOMB_DAMAGE = 20.0f;    // 爆弾ダメージ
        /// <summary>
        /// The numeric order matters: (uint)stats * 128 picks the texture row in SetTextureCoord,
        /// so RUN uses row 0, ATTACK row 128 and JUMP row 256.
        /// </summary>
        private enum Ninja_stats
        {
            RUN,
            ATTACK,
            JUMP,
        };
        private Matrix4 model_mat;
        private Vector3 pos;
        /// <summary>
        /// Velocity per frame, added to pos once at the end of Update after every collision
        /// adjustment.
        /// </summary>
        private Vector3 vec;
        private Ninja_stats stats;
        private Billboard bill;

        private Camera_3D cam_act;
        private MAP map_act;
        private Enemy_Manager enemy_act;
        private Missile_Manager missiles_act;
        private Particle_Manager particle_act;
        private Energy_bar energy_bar;
        /// <summary>
        /// Jumps since the last landing; a jump is accepted while this is below 2, which allows one
        /// extra jump in the air.
        /// </summary>
        private int jump_cnt;
        /// <summary>
        /// Frame count of the current animation row (RUN 4, JUMP 1, ATTACK 5). The switch at the
        /// end of Update sets it, so the enemy-kill code reads the value left by the previous
        /// frame.
        /// </summary>
        private uint ptn_cnt;
        /// <summary>
        /// Frames left in ATTACK before the switch returns the state to RUN.
        /// </summary>
        private uint attack_motion_frame_cnt;
        /// <summary>
        /// Float animation clock; truncated and taken modulo ptn_cnt, it gives the texture column.
        /// </summary>
        private float anm_cnt;
        private float speed_limit;
        private float add_speed;
        /// <summary>
        /// Number of the last enemy killed; combo grows only when the next kill's num is exactly
        /// one higher.
        /// </summary>
        private int last_kill_num;
        public int combo;
        /// <summary>
        /// Length in frames of the combo window for cutting or deflecting missiles.
        /// </summary>
        const int NEXT_COMBOTIME = 120;
        public Score_Counter counter;
        public  bool Killed_Boss;
        public  Vector3 boss_pos;
        /// <summary>
        /// Scales the RUN animation speed and the JUMP spin, not movement.
        /// </summary>
        private float game_speed;

        /// <summary>
        /// Starts at 100. An arrow hit costs 10 and each frame inside a live blast costs 20. Play
        /// ends only when HP goes below zero, so exactly 0 still counts as alive.
        /// </summary>
        private float HP;

        public int Game_stats = 0;  // 0: Play中 1: Miss Ninja 2: ゲームSet
        public int time = 0;
        public bool open_result = false;

        /// <summary>
        /// Frames of the scripted walk after the boss is touched; the constructor sets 70.
        /// </summary>
        public int movie_time;
        /// <summary>
        /// Velocity saved when the boss is touched and restored as the walk ends; Z becomes 0.
        /// </summary>
        private Vector2 saved_vec;
        private int stage_num;

        /// <summary>
        /// Counts down each frame while missile hits can still chain into combo; 0 means no window
        /// is open.
        /// </summary>
        private int Runmod_combotimer = 0;
        private Sound se_sound;
        /// <summary>
        /// Three players of the same slash sound let hits overlap. Each hit uses the first stopped
        /// player, and no sound plays when all three are busy.
        /// </summary>
        private SoundPlayer[] se_player = new SoundPlayer[3];

        private Texture2D ninja_tex;
        /// <summary>
        /// Frames spent with vec.X below 0.151; lowerspeed_time counts frames from 0.151 up to
        /// 0.25.
        /// </summary>
        private uint stop_time;
        private uint lowerspeed_time;

        // ------------------------------------     
        // コンストラクタ
        public Ninja(string name, ref Vector3 init_pos, int stage_num) : base(name)
        {
            se_sound = new Sound("/Application/sounds/SE/zangeki.wav");
            // Each player comes from the single zangeki sound and is disposed in Term.
            for (int i = 0; i < 3; i++) { se_player[i] = se_sound.CreatePlayer(); }
            movie_time = 70;
            game_speed = 1.0f;
            pos = init_pos;
            vec = new Vector3(0, 0, 0);
            stats = Ninja_stats.RUN;
            if (stage_num != 3)
            {
                ninja_tex = new Texture2D("/Application/images/ingame/ninja.png", false);
            }
            else
            {
                ninja_tex = new Texture2D("/Application/images/ingame/ninja_white.png", false);
            }
            energy_bar = new Energy_bar(100);
            bill = new Billboard(AppMain.graphics, ninja_tex);
        
            bill.pos = pos;
            Vector2 scale = new Vector2(4.2f, 4.2f);
            bill.SetScale(ref scale);
            model_mat = Matrix4.Identity;
            jump_cnt = 0;
            anm_cnt = 0.0f;
            attack_motion_frame_cnt = 0;
            last_kill_num = 0;
            counter = new Score_Counter();
            Killed_Boss = false;
            Game_stats = 0;
            combo = 0;
            time = 0;
            open_result = false;
            HP = 100.0f;

            // Until SetMissileact is called, Update skips arrows, bombs and the missile combo
            // timer.
            missiles_act = null;

            Runmod_combotimer = 0;
            stop_time = 0;
            lowerspeed_time = 0;
        }
        /// <summary>
        /// Frees the sound, its players, the texture and the billboard before the base Actor
        /// cleanup.
        /// </summary>
        public override void Term()
        {
            se_sound.Dispose();
            for (int i = 0; i < 3; i++) { se_player[i].Dispose(); }
            ninja_tex.Dispose();
            bill.term();
            base.Term();
        }
        public Vector3 GetPos() { return pos; }
        public Vector3 GetVec() { return vec; }
        public void SetCamact(ref Camera_3D act) { cam_act = act; }
        public void SetMapact(ref MAP act) { map_act = act; }
        public void SetMissileact(ref Missile_Manager act) { missiles_act = act; }
        public void SetEnemyact(ref Enemy_Manager act) { enemy_act = act; }
        public void SetParticleact(ref Particle_Manager act) { particle_act = act; }
        public void SetGamespeed(float speed ) { game_speed = speed; }
        public void SetStageNum(int num) { stage_num = num; }
        public uint GetStop_Time() { return stop_time; }
        public uint GetMinspeed_Time() { return lowerspeed_time; }
        // ------------------------------------    
        public override void Update()
        {
            // After a miss, movement, collisions and scoring stop. The result flag, the fall check
            // and the billboard refresh below still run.
            if (Game_stats != 1)  // 死んでない時は動作する
            {
                // Probe points from this frame's start position: min_pos is the feet 2 below the
                // centre, max_pos the head 1 above, hit_pos a point 1.5 ahead for walls, and
                // down_pos a floor point 1 ahead and 1.8 below.
                Vector3 min_pos = new Vector3(pos.X, pos.Y - 2.0f, pos.Z);
                Vector3 max_pos = new Vector3(pos.X, pos.Y + 1.0f, pos.Z);
                Vector3 hit_pos = new Vector3(pos.X + 1.5f, pos.Y - 0.01f, pos.Z);
                Vector3 down_pos = new Vector3(pos.X + 1.0f, pos.Y - 1.8f, pos.Z);
                // (1)ぽりごんにプレイヤの操作を受け付ける
                if ((AppMain.gamePadData.ButtonsDown & (GamePadButtons.Circle | GamePadButtons.Triangle)) != 0 && jump_cnt < 2)
                {
                    vec.Y = 0.6f;
                    jump_cnt++;
                    stats = Ninja_stats.JUMP;
                }
                // The speed limit and acceleration are reset every frame, then raised while Right
                // is held.
                speed_limit = 0.32f;
                add_speed = 0.03f;
                if (stage_num != 4)
                {
                    // On the other stages the dash works only while running; on ground that is RUN
                    // or ATTACK state, but the check accepts RUN only.
                    if ((AppMain.gamePadData.Buttons & GamePadButtons.Right) != 0 && stats == Ninja_stats.RUN)
                    {
                        speed_limit = 0.55f;
                        add_speed = 0.3f;
                    }
                }
                else
                {
                    // On stage 4 the dash also works in the air. Left lowers the limit to 0.15
                    // whether or not Right is held.
                    if ((AppMain.gamePadData.Buttons & GamePadButtons.Right) != 0)
                    {
                        speed_limit = 0.50f;
                        add_speed = 0.3f;
                    }
                    // ＳＴＡＧＥ４で減速して死ぬのを回避
                    if ((AppMain.gamePadData.Buttons & GamePadButtons.Left) != 0 )
                    {
                        speed_limit = 0.15f;
                    }
                }
                // Speed can pass the limit by up to add_speed for one frame. With vec.X 0.30,
                // limit 0.32 and add 0.03, the result is 0.33, which the else branch clamps to
                // 0.32 next frame. A lower limit, such as Left on stage 4, snaps speed down at
                // once.
                if (vec.X < speed_limit)
                {
                    vec.X += add_speed;
                }
                else { vec.X = speed_limit; }
                // With Left held on stage 4, speed is clamped to 0.15, below 0.151, so those
                // frames add to stop_time.
                if(vec.X < 0.151f)
                {
                    stop_time++;
                }
                else if( vec.X < 0.25)
                {
                    lowerspeed_time++;
                }
                // WinまでにNinjaが移動する処理
                if (Killed_Boss == true && movie_time > 0)
                {
                    if (stage_num != 1)
                    {
                        if (vec.Y < 0)
                        {
                            vec.Y = -0.045f;
                        }
                        else
                        {
                            if (vec.Y > 0) { vec.Y = 0.045f; }
                        }
                    }
                    vec.X = 0.045f;
                    movie_time--;
                    // On the last walk frame the saved velocity comes back. From the next frame
                    // movie_time is 0 and gravity applies again.
                    if (movie_time == 0)
                    {
                        vec = new Vector3(saved_vec, 0);
                    }
                }
                else
                {
                    vec.Y -= 0.029f;//グラビティ
                }
                
                // Blocks are treated as unit cubes centred on item, 0.5 each side, and only those
                // within 2 in X are tested. Later blocks in the list can override an earlier snap
                // in the same frame.
                foreach (var item in map_act.Get_Maplist())
                {
                    if (item.X < pos.X + 2.0f && item.X > pos.X - 2.0f)
                    {
                        if(hit_pos.X > item.X - 0.5f && hit_pos.X < item.X + 0.5f &&
                            hit_pos.Y < item.Y + 0.5f && hit_pos.Y > item.Y - 0.5f)
                        {
                            // Wall hit: X is snapped to 1.7 left of the block centre and forward
                            // speed is cancelled. A block at X 10 puts pos.X at 8.3.
                            pos.X = item.X - 0.5f  - 1.2f;
                            if(vec.X > 0.0f)
                            {
                                vec.X = 0.0f;
                            }
                            
                        }
                        // 床との当たり判定
                        if (down_pos.X > item.X - 0.5f && down_pos.X < item.X + 0.5f &&
                            down_pos.Y < item.Y + 0.5f && down_pos.Y > item.Y - 0.5f)
                        {
                            // The floor snap happens even while rising. The landing reset (jumps,
                            // spin, vertical speed, JUMP to RUN) happens only when falling. A
                            // block at Y 0 puts pos.Y at 2.4.
                            pos.Y = item.Y + 0.5f + 1.9f;
                            if (vec.Y < 0.0f)
                            {
                                jump_cnt = 0;
                                bill.rotate_mat = Matrix4.Identity;
                                vec.Y = 0.0f;
                                if (stats == Ninja_stats.JUMP)
                                {
                                    stats = Ninja_stats.RUN;
                                }
                            }
                        }
                        if (min_pos.Y < item.Y + 0.5f && min_pos.Y > item.Y - 0.5f &&
                            min_pos.X > item.X - 0.5f && min_pos.X < item.X + 0.5f)
                        {
                            // The same landing as above, using the feet point under the centre
                            // instead of the point ahead.
                            pos.Y = item.Y + 0.5f + 1.9f;
                            if (vec.Y < 0.0f)
                            {
                                jump_cnt = 0;
                                bill.rotate_mat = Matrix4.Identity;
                                vec.Y = 0.0f;
                                if (stats == Ninja_stats.JUMP)
                                {
                                    stats = Ninja_stats.RUN;
                                }
                            }
                        }
                        if (max_pos.Y < item.Y + 0.5f && max_pos.Y > item.Y - 0.5f &&
                            max_pos.X > item.X - 0.5f && max_pos.X < item.X + 0.5f)
                        {
                            // Ceiling hit: the centre is placed 1.6 below the block centre and
                            // upward speed is cancelled.
                            pos.Y = item.Y - 0.5f - 1.1f;
                            if (vec.Y > 0.0f)
                            {
                                vec.Y = 0.0f;
                            }
                        }
                    }
                }

                foreach (var enemy in enemy_act.GetEnemyList())
                {
                    // Only enemies from 1 behind to 3 ahead are tested. A kill needs distance
                    // below the mean of the two billboard widths and a live enemy.
                    if (enemy.GetPos().X < pos.X + 3.0f && enemy.GetPos().X > pos.X - 1.0f)
                    {
                        float len = (enemy.GetPos() - pos).Length();
                        if(len < ( enemy.enemy_bill.Width + bill.Width) * 0.5f && enemy.is_live)
                        {
                            for(int i = 0; i < 3; ++i)
                            {
                                if (se_player[i].Status == SoundStatus.Stopped)
                                {
                                    se_player[i].Play();
                                    break;
                                }
                            }
                            // Touching the boss starts the scripted walk and saves the current
                            // velocity for when it ends.
                            if (enemy.type == 4)    // ボスならば
                            {
                                boss_pos = enemy.GetPos();
                                Killed_Boss = true;
                                saved_vec.X = vec.X;
                                saved_vec.Y = vec.Y;
                            }
                            Particle_Manager.Particle_Info info;
                            info.Cx = 0;
                            // The fragment shows column 0 of the enemy's current animation row.
                            // The motion is the player's frame modulo ptn_cnt; since ptn_cnt is at
                            // most 5, this stays within Particle's motions 0 to 4.
                            info.Cy = (int)enemy.anm_param.anm_start_y * enemy.anm_param.image_h;
                            info.Cw = enemy.anm_param.image_w;
                            info.Ch = enemy.anm_param.image_h;
                            info.Scale = enemy.Scale;

                            Vector3 tmp = enemy.GetPos();
                            particle_act.Add_Particle(ref tmp, enemy.enemy_tex, ref info, (int)((int)(anm_cnt) % ptn_cnt));
                            if (last_kill_num + 1 == enemy.num)
                            {
                                combo++;
                            }
                            else { combo = 0; }
                            // Score is type*100 plus int(1.6*combo*62). Type 2 with combo 3 gives
                            // 200 + int(297.6) = 497.
                            counter.Add_Score(enemy.type * 100 + (int)(1.6f * combo * 62));
                            last_kill_num = enemy.num;
                            enemy.is_live = false;
                            // On the ground a kill starts a 4-frame ATTACK and adds 0.9 speed. The
                            // excess is clamped back to the limit on the next frame, so the burst
                            // lasts one frame.
                            if (stats != Ninja_stats.JUMP)
                            {
                                stats = Ninja_stats.ATTACK;
                                attack_motion_frame_cnt = 4;//やられたフレーム数が入る
                                anm_cnt++;
                                vec.X += 0.9f;
                            }
                        }
                    }
                }
                
                if (missiles_act != null)
                {
                    foreach (var missile in missiles_act.Get_Missilelist())
                    {
                        // プレイヤーとの当たり判定用？
                        if (missile.Get_Pos().X < pos.X + 5.0f && missile.Get_Pos().X > pos.X - 5.0f)
                        {
                            float len = 0;
                            // ソレぞれのミサイルの当たり判定用
                            if (missile.Get_Type() == Missile_Manager.TYPE.ARROW)
                            {
                                Arrow missile_arrow = (Arrow)missile;
                                // ジャンプ状態ならば
                                if (stats == Ninja_stats.JUMP)
                                {
                                    // While jumping, an arrow is deflected rather than taking HP,
                                    // within 0.35 of the billboard width of its collision point.
                                    len = (missile_arrow.Get_CollPoint() - pos).Length();
                                    // 矢と忍者の距離が近ければ
                                    if (len < bill.Width * 0.35f)
                                    {
                                        if (missile_arrow.Get_Arrowstatus() == Arrow.ARROW_STATUS.FLYING)
                                        {
                                            Vector3 arrow_vec = new Vector3(0, 0, 0);
                                            arrow_vec.X = missile_arrow.Get_Vec().X * 0.5f;
                                            // An arrow hitting above the centre is bounced upward
                                            // with its vertical speed reversed and halved.
                                            // Otherwise it drops with 5% of its vertical speed.
                                            // Either way it keeps half its horizontal speed.
                                            if (missile_arrow.Get_CollPoint().Y > pos.Y)
                                            {
                                                missile_arrow.Set_Arrowstatus(Arrow.ARROW_STATUS.THRUM_UP);
                                                arrow_vec.Y = missile_arrow.Get_Vec().Y * -0.5f;
                                            }
                                            else
                                            {
                                                missile_arrow.Set_Arrowstatus(Arrow.ARROW_STATUS.THRUM_DOWN);
                                                arrow_vec.Y = missile_arrow.Get_Vec().Y * 0.05f;
                                            }
                                            missile_arrow.Set_ThrumRotatedeg(missile_arrow.Get_Vec().LengthSquared() * 100);
                                            missile_arrow.Set_ArrowVec(ref arrow_vec);
                                            // combo 2 gives int(3.2) = 3, so 20 + 300 = 320.
                                            counter.Add_Score(20 + 100 * (int)(1.6f * combo));
                                            // A hit with no window open starts one and resets
                                            // combo to 0. A hit inside the window raises combo and
                                            // refreshes it. A second hit in the same frame finds
                                            // the timer at 120 and changes nothing.
                                            if (Runmod_combotimer == 0)
                                            {
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                                combo = 0;
                                            }
                                            else if (Runmod_combotimer < NEXT_COMBOTIME)
                                            {
                                                combo++;
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                            }
                                        }
                                    }
                                }
                                else  // ジャンプ状態でなければ
                                {
                                    // 矢と忍者の当たり判定
                                    len = (missile_arrow.Get_CollPoint() - pos).Length();
                                    // On the ground, a flying arrow whose collision point gets
                                    // within 0.24 of the width sticks and costs ARROW_DAMAGE.
                                    if (len < bill.Width * 0.24f)
                                    {
                                        if (missile_arrow.Get_Arrowstatus() == Arrow.ARROW_STATUS.FLYING)
                                        {
                                            missile_arrow.Set_Arrowstatus(Arrow.ARROW_STATUS.STUCK_IN);
                                            HP -= ARROW_DAMAGE;
                                        }
                                    }
                                    // An arrow in END state within half the width is cut. It
                                    // becomes NONE so it is cut once, and it scores 10 plus the
                                    // combo bonus.
                                    len = (missile_arrow.Get_Pos() - pos).Length();
                                    if (len < bill.Width * 0.5f) 
                                    {
                                        if (missile_arrow.Get_Arrowstatus() == Arrow.ARROW_STATUS.END)
                                        {

                                            for (int i = 0; i < 3; ++i)
                                            {
                                                if (se_player[i].Status == SoundStatus.Stopped)
                                                {
                                                    se_player[i].Play();
                                                    break;
                                                }
                                            }
                                            missile_arrow.Set_Arrowstatus(Arrow.ARROW_STATUS.NONE);
                                            Particle_Manager.Particle_Info info;
                                            info.Cx = 0;
                                            info.Cy = 0;
                                            info.Cw = 64;
                                            info.Ch = 64;
                                            // The particle uses the top-left 64x64 cell of the
                                            // arrow texture.
                                            info.Scale = new Vector2(2.5f, 2.5f);

                                            Vector3 tmp = missile_arrow.Get_Pos();
                                            particle_act.Add_Particle(ref tmp, missile_arrow.Get_Texture(), ref info, 0);
                                            counter.Add_Score(10 + 100 * (int)(1.6f * combo));
                                            if (Runmod_combotimer == 0)
                                            {
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                                combo = 0;
                                            }
                                            else if (Runmod_combotimer < NEXT_COMBOTIME)
                                            {
                                                combo++;
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                            }
                                            if (stats != Ninja_stats.JUMP)
                                            {
                                                stats = Ninja_stats.ATTACK;
                                                attack_motion_frame_cnt = 4;//やられたフレーム数が入る
                                                anm_cnt++;
                                                vec.X += 0.34f;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (missile.Get_Type() == Missile_Manager.TYPE.BOMB)
                            {
                                Bomb missile_bomb = (Bomb)missile;
                                len = (missile_bomb.Get_Pos() - pos).Length();
                                float bomb_radius = (missile_bomb.Get_Bombsize() + bill.Width) * 0.4f;
                                // Holding Right on the ground cuts a bomb that is counting down or
                                // in flight once it is within 0.4 of (bomb size + width). It
                                // scores int(20*blast radius) plus the combo bonus, and the attack
                                // lasts 5 frames.
                                if ((AppMain.gamePadData.Buttons & GamePadButtons.Right) != 0 && stats != Ninja_stats.JUMP)
                                {
                                    if (missile_bomb.Get_Bombstatus() == Bomb.BOMB_STATUS.START_CNT ||
                                        missile_bomb.Get_Bombstatus() == Bomb.BOMB_STATUS.THROW)
                                    {
                                        // 弾が忍者の近くにきたら起爆
                                        if (len < bomb_radius)
                                        {
                                            missile_bomb.Set_Bombstatus(Bomb.BOMB_STATUS.END);
                                            Particle_Manager.Particle_Info info;
                                            // The bomb fragment uses the 64x64 cell at x 64 of the
                                            // bomb texture, scaled by the bomb size.
                                            info.Cx = 64;
                                            info.Cy = 0;
                                            info.Cw = 64;
                                            info.Ch = 64;
                                            info.Scale = new Vector2(missile_bomb.Get_Bombsize(), missile_bomb.Get_Bombsize());

                                            Vector3 tmp = missile_bomb.Get_Pos();
                                            particle_act.Add_Particle(ref tmp, missile_bomb.Get_Texture(), ref info, 0);
                                            counter.Add_Score((int)(BOMB_DAMAGE * missile_bomb.Get_BlastRadius()) + 100 * (int)(1.6f * combo));
                                            if (Runmod_combotimer == 0)
                                            {
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                                combo = 0;
                                            }
                                            else if (Runmod_combotimer < NEXT_COMBOTIME)
                                            {
                                                combo++;
                                                Runmod_combotimer = NEXT_COMBOTIME;
                                            }
                                            if (stats != Ninja_stats.JUMP)
                                            {
                                                stats = Ninja_stats.ATTACK;
                                                attack_motion_frame_cnt = 5;//やられたフレーム数が入る
                                                anm_cnt++;
                                                vec.X += 0.34f;
                                            }
                                        }
                                    }
                                }
                                // This test runs whether or not Right is held. HP is lost on every
                                // frame the bomb stays in BOMB state within range.
                                if (len < ( missile_bomb.Get_BlastRadius() + bill.Width * 0.6f ) * 0.7f)
                                {
                                    if (missile_bomb.Get_Bombstatus() == Bomb.BOMB_STATUS.BOMB)
                                    {
                                        HP -= BOMB_DAMAGE;
                                    }
                                }
                            }
                        }
                    }
                    // The countdown runs once per frame after all missiles. While no window is
                    // open, combo is cleared every frame, including combo built from enemy kills.
                    if (Runmod_combotimer > 0)
                    {
                        Runmod_combotimer--;
                    }
                    else 
                    {
                        Runmod_combotimer = 0;
                        combo = 0; 
                    }
                }

                // HP is clamped to 0, and Game_stats 1 stops movement from the next frame.
                if(HP < 0.0f)
                {
                    HP = 0;
                    Game_stats = 1; // ミス
                }
                // Any vertical speed, including falling off a ledge, forces JUMP, which overrides
                // an ATTACK set this frame.
                if (vec.Y != 0.0f)
                {
                    stats = Ninja_stats.JUMP;
                }
                switch (stats) 
                {
                    case Ninja_stats.RUN:
                        // The RUN animation advances 0.14 to 0.26 per frame, scaled by game_speed.
                        // At full speed, 0.26 gives a new cell about every 4 frames.
                        anm_cnt += (0.14f + vec.X / speed_limit * 0.12f)  * game_speed;
                        ptn_cnt = 4;
                        break;
                    case Ninja_stats.JUMP:
                        Vector3 axis = new Vector3(0, 0, 1.0f);
                        // The billboard spins each frame in the air; landing resets rotate_mat to
                        // identity.
                        bill.Rotate(34 * game_speed, ref axis);
                        ptn_cnt = 1;
                        break;
                    case Ninja_stats.ATTACK:
                        ptn_cnt = 5;
                        // ATTACK does not advance anm_cnt here; only the kill or cut that started
                        // it did.
                        if (attack_motion_frame_cnt != 0)
                        {
                            attack_motion_frame_cnt--;
                        }
                        else
                        {
                            stats = Ninja_stats.RUN;
                        }
                        break;
                }
                pos += vec;
            }

            // The result flag sets 2 even after a miss, overriding 1.
            if(open_result == true)
            {
                // 結果画面フラグ経過
                Game_stats = 2;
            }

            // Falling is a miss only before the boss is touched. Stage 3, read from
            // AppMain.stage_number, allows a much deeper fall.
            if (Killed_Boss == false)
            {
                // 画面下に行ったら消える プレイ中
                if (AppMain.stage_number != 3)
                {
                    if (pos.Y < -10.0f)
                    {
                        Game_stats = 1;
                    }
                }
                else
                {
                    if (pos.Y < -80.0f)
                    {
                        Game_stats = 1;
                    }
                }
            }
            Vector3 temp = new Vector3(pos.X + 1, pos.Y + 1, pos.Z);
            // The energy bar is updated and drawn only on stage 4, offset by 1 up and 1 right of
            // the player.
            if (stage_num == 4) 
            {
                energy_bar.Set_Pos(ref temp);
                energy_bar.Update(HP); 
            }
            bill.pos = pos;
            // Texture cells are 128x128: the column is the animation frame and the row is the
            // state.
            bill.SetTextureCoord(((uint)anm_cnt % ptn_cnt) * 128, (uint)stats * 128, 128, 128);
            bill.update_vertexbuffer();
            base.Update();
        }

        public override void Render()
        {
            // Draws with the camera matrix, so SetCamact must have been called.
            Matrix4 matrix = cam_act.GetCam_mat();
            if (stage_num == 4) { energy_bar.Render(ref matrix); }
            bill.Render(ref matrix);
            base.Render();
        }
    }

    
}
