/*
 * Base class for projectiles. It owns a billboard, a sound player, and the position, velocity,
 * colour and timer that subclasses such as Arrow drive in their Update override. m_stats decides
 * whether Render draws the billboard. term frees both the sound player and the billboard, while
 * Release frees only the player.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Framework;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;

namespace MelnoVia
{
    public class Missile
    {
        public enum Stats
        { 
            NONE,
            UPDATE_AND_RENDERING,
            UPDATE_ONLY,
            RENDERING_ONLY
        }

        protected MelnoVia.Core.Billboard miss_bill;
        protected Vector4 m_Color;
        protected Vector3 m_Pos;
        protected Vector3 m_Vec;
        protected Missile_Manager.TYPE m_Type;
        protected Texture2D m_tex;
        /// <summary>
        /// Frame counter for subclasses; Arrow loads it from START_TIMER and counts it down before
        /// fading.
        /// </summary>
        protected int timer;

        protected Missile.Stats m_stats;
        protected enum START_TIMER
        { 
            ARRORW_TIMER = 60
        }

        protected SoundPlayer se_player;

        #region 解放関起動
        /// <summary>
        /// The player is disposed only when its Duration is non-zero.
        /// </summary>
        public virtual void term()
        {
            if (se_player.Duration != 0)
                se_player.Dispose();
            miss_bill.term();
        }

        public virtual void Release()
        {
            if (se_player.Duration != 0)
                se_player.Dispose();
        }

        #endregion
        /// <summary>
        /// Each instance gets its own player from load_se and its own billboard on the given
        /// texture. It starts at the origin, opaque and in NONE, so it is not drawn until a
        /// subclass changes m_stats.
        /// </summary>
        public Missile(Texture2D tex, Missile_Manager.TYPE l_type,Sound load_se)
        {
            m_Type = l_type;
            m_tex = tex;
            se_player = load_se.CreatePlayer();

            miss_bill = new MelnoVia.Core.Billboard(AppMain.graphics, m_tex);
            m_Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            m_Pos = new Vector3(0.0f, 0.0f, 0.0f);
            m_Vec = new Vector3(0.0f, 0.0f, 0.0f);
            timer = 0;

            m_stats = Missile.Stats.NONE;
        }

        public Texture2D Get_Texture()
        {
            return m_tex;
        }

        public Missile_Manager.TYPE Get_Type()
        {
            return m_Type;
        }

        public Missile.Stats Get_Stats()
        {
            return m_stats;
        }

        public void Set_Stats(Missile.Stats val)
        {
            m_stats = val;
        }

        public Vector3 Get_Pos()
        {
            return m_Pos;
        }

        public Vector3 Get_Vec()
        {
            return m_Vec;
        }

        public virtual void Update()
        { 
        
        }

        public virtual void Render(ref Matrix4 vpmat)
        {
            // NONE and UPDATE_ONLY are never drawn.
            if (m_stats == Missile.Stats.UPDATE_AND_RENDERING||m_stats == Missile.Stats.RENDERING_ONLY)
            {
                miss_bill.Render(ref vpmat);
            }
        }


    }
}
