/*
 * Drives one arrow through its life: Born_Arrow readies it for a flight, and Update moves it under
 * gravity and tests its tip against the cells of a MAP until it hits one or drops below Y -5.
 * After that it holds the arrow for a set number of frames and fades it out. Update never enters
 * STUCK_IN or the bounce states itself; another object sets them with Set_Arrowstatus, using
 * Get_CollPoint, Set_ArrowVec and Set_ThrumRotatedeg. Once faded, the arrow status and the Missile
 * stats both return to NONE, which stops the base Render from drawing it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Framework;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;

namespace MelnoVia
{
    public class Arrow:Missile
    {
        /// <summary>
        /// Update only moves an arrow from FLYING to END, and from any stage that is fading to
        /// NONE.
        /// </summary>
        public enum ARROW_STATUS
        { 
            NONE ,
            FLYING ,
            STUCK_IN ,
            THRUM_UP , 
            THRUM_DOWN ,
            END
        }
        private ARROW_STATUS Arrow_status;
        /// <summary>
        /// Point one unit ahead of m_Pos along the flight direction, recomputed each flying frame
        /// and used as the tip for map hits.
        /// </summary>
        private Vector3 m_CollPoint;
        private Vector3 m_Stuckpoint;
        private MAP map_act;
        /// <summary>
        /// Degrees added to the billboard rotation on every bounce frame.
        /// </summary>
        private float Thrum_rotate;
        /// <summary>
        /// Player for the hit sound; the base se_player plays the bounce sound.
        /// </summary>
        private SoundPlayer Stuck_se_player;
        /// <summary>
        /// Latch that lets the bounce or stuck sound start once per flight; Born_Arrow clears it.
        /// </summary>
        private bool stuck_trg;

        #region 解放関起動
        /// <summary>
        /// Disposes the hit sound player only when its Duration is non-zero, then the base disposes
        /// its own player and the billboard.
        /// </summary>
        public override void term()
        {
            if (Stuck_se_player.Duration != 0)
                Stuck_se_player.Dispose();

            base.term();
        }

        /// <summary>
        /// Unlike term, the billboard is left alone, because the base Release frees only its sound
        /// player.
        /// </summary>
        public override void Release()
        {
            if (Stuck_se_player.Duration != 0)
                Stuck_se_player.Dispose();
            base.Release();
        }

        #endregion

        public Arrow(Texture2D tex, Sound load_se,Sound stuck_se):
            base(tex, Missile_Manager.TYPE.ARROW, load_se)
        {
            Arrow_status = ARROW_STATUS.NONE;
            Stuck_se_player = stuck_se.CreatePlayer();
        }


        public void Set_Arrowstatus(ARROW_STATUS val)
        {
            Arrow_status = val;
        }

        public ARROW_STATUS Get_Arrowstatus()
        {
            return Arrow_status;
        }

        /// <summary>
        /// Resets every per-flight value so an existing instance can be fired again: full opacity,
        /// the 60-frame hold timer, FLYING status, no spin and a cleared sound latch.
        /// </summary>
        public void Born_Arrow(ref Vector3 pos, ref Vector3 vec, ref MAP act)
        {
            miss_bill.SetTextureCoord(0, 0, 64, 64);
            miss_bill.SetScale(2.5f,2.5f);
            m_Pos = pos;
            m_Vec = vec;
            m_stats = Missile.Stats.UPDATE_AND_RENDERING;
            m_Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            m_Type = Missile_Manager.TYPE.ARROW;
            Arrow_status = ARROW_STATUS.FLYING;
            timer = (int)START_TIMER.ARRORW_TIMER;

            map_act = act;

            Thrum_rotate = 0.0f;

            stuck_trg = false;
        }

        public Vector3 Get_CollPoint()
        {
            return m_CollPoint;
        }
        public void Set_ArrowVec(ref Vector3 vec)
        {
            m_Vec = vec;
        }
        public void Set_Stuckpoint(ref Vector3 pos)
        {
            m_Stuckpoint = pos;
        }
        public void Set_ThrumRotatedeg(float val)
        { 
            Thrum_rotate = val;
        }

        public override void Update()
        {

            if (Arrow_status == ARROW_STATUS.FLYING)
            {

                // Each frame takes 0.023 off the vertical speed, then moves the arrow by 0.63 of
                // its velocity. For example, from (1, 0, 0) the velocity becomes (1, -0.023, 0)
                // and the position moves by (0.63, -0.01449, 0).
                m_Vec.Y -= 0.023f;
                m_Pos += m_Vec * 0.63f;

                Vector3 norm_vec = m_Vec.Normalize();
                float radian = FMath.Atan2(norm_vec.X, norm_vec.Y);
                float degree = radian / Global.degreeTable[1];
                Vector3 Z_axis = new Vector3(0.0f, 0.0f, 1.0f);
                // Resetting to identity makes the turn absolute rather than added to the last
                // frame's turn, so the sprite follows the current velocity.
                miss_bill.rotate_mat = Matrix4.Identity;
                miss_bill.Rotate(degree + 90.0f, ref Z_axis);



                m_CollPoint = m_Pos + norm_vec;

                // A hit is a tip strictly inside the one-unit square around a map cell. The loop
                // does not stop at a hit, and the Stopped check keeps a sound that is already
                // playing from restarting.
                foreach (Vector3 pos in map_act.Get_Maplist())
                {
                    if (m_CollPoint.X > pos.X - 0.5f && m_CollPoint.X < pos.X + 0.5f &&
                        m_CollPoint.Y > pos.Y - 0.5f && m_CollPoint.Y < pos.Y + 0.5f)
                    {

                        Arrow_status = ARROW_STATUS.END;
                        if (Stuck_se_player.Status == SoundStatus.Stopped)
                        {
                            Stuck_se_player.Play();
                        }
                    }

                    if (m_CollPoint.Y < -5.0f)
                    {
                        if (Stuck_se_player.Status == SoundStatus.Stopped)
                        {
                            Stuck_se_player.Play();
                        }
                        Arrow_status = ARROW_STATUS.END;
                    }
                }


            }
            else if (Arrow_status == ARROW_STATUS.THRUM_DOWN || Arrow_status == ARROW_STATUS.THRUM_UP)
            {


                Vector3 Z_axis = new Vector3(0.0f, 0.0f, 1.0f);

                // Bounce states add rotation every frame without a reset, so the arrow keeps
                // spinning by Thrum_rotate degrees per frame.
                if (Arrow_status == ARROW_STATUS.THRUM_DOWN)
                {
                    miss_bill.Rotate(-Thrum_rotate, ref Z_axis);

                }
                else if (Arrow_status == ARROW_STATUS.THRUM_UP)
                {
                    miss_bill.Rotate(Thrum_rotate, ref Z_axis);
                }

                // stuck_trg makes the bounce sound play once per flight.
                if (!stuck_trg)
                {
                    se_player.Play();
                    stuck_trg = true;
                }

                // Bouncing moves by the full velocity, not 0.63 of it, under the same gravity.
                m_Vec.Y -= 0.023f;
                m_Pos = m_Pos + m_Vec;
            }
            else if (Arrow_status == ARROW_STATUS.STUCK_IN)
            {
                // For an arrow set to stuck from outside, the hit sound starts once through the
                // same latch.
                if (Stuck_se_player.Status == SoundStatus.Stopped && stuck_trg == false)
                {
                    Stuck_se_player.Play();
                    stuck_trg = true;
                }
            }



            // Every stage except FLYING and NONE first waits out timer (60 frames from
            // Born_Arrow). Alpha then drops by 0.02 per frame, about 50 more frames, and at zero
            // the arrow is retired.
            if (Arrow_status == ARROW_STATUS.END || Arrow_status == ARROW_STATUS.STUCK_IN || 
                Arrow_status == ARROW_STATUS.THRUM_DOWN||Arrow_status == ARROW_STATUS.THRUM_UP)
            {

                if (timer > 0)
                {

                    timer--;
                }
                else
                {
                    timer = 0;
                    if (m_Color.A > 0.0f)
                    {
                        m_Color.A -= 0.02f;
                    }
                    else
                    {
                        m_Color.A = 0.0f;
                        m_stats = Missile.Stats.NONE;
                        Arrow_status = ARROW_STATUS.NONE;
                    }
                }

            }


            // A NONE status, whether just reached or set from outside, forces the arrow invisible
            // and undrawn.
            if (Arrow_status == ARROW_STATUS.NONE)
            {
                m_Color.A = 0.0f;
                m_stats = Missile.Stats.NONE;
            }

            // The billboard takes the position and colour on every call, in every state.
            miss_bill.pos = m_Pos;
            miss_bill.SetColor(m_Color);

            miss_bill.update_vertexbuffer();
        }

        public override void Render(ref Matrix4 vpmat)
        {
            base.Render(ref vpmat);
        }


    }
}
