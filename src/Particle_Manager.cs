/*
 * Keeps the list of live fragments. Add_Particle spawns each effect as an upper and a lower
 * Particle that share one texture rectangle and scale. Update advances the live ones and then
 * removes the dead ones, terminating each in the same pass. Render draws the rest with the camera
 * matrix, so Set_Camact must run before Render.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using MelnoVia.Core;

namespace MelnoVia
{
    public class Particle_Manager : Actor
    {
        private Camera_3D cam_act;
        private MAP map_act;
        List<Particle> Particle_list = new List<Particle>(10);
        /// <summary>
        /// Source rectangle in texture pixels (Cx, Cy, Cw, Ch) and the billboard scale for a new
        /// fragment pair.
        /// </summary>
        public struct Particle_Info
        {
            public int Cx;
            public int Cy;
            public int Cw;
            public int Ch;
            public Vector2 Scale;
            public Particle_Info(int cx, int cy, int cw, int ch,Vector2 scale)
            {
                Cx = cx;
                Cy = cy;
                Cw = cw;
                Ch = ch;
                Scale = scale;
            }
        };

        
        public override void Term() 
        {
            // Particles still in the list are released here; Update releases each one it removes.
            foreach (Particle obj in Particle_list)
            {
                obj.term();
            }
            Particle_list.Clear();
            base.Term();
        }

        public Particle_Manager(string name) : base(name) {}
        public void SetMapact(ref MAP act) { map_act = act; }
        /// <summary>
        /// The motion number picks the launch speeds in Particle; the up and down halves get
        /// different ones.
        /// </summary>
        public void Add_Particle(ref Vector3 pos, Texture2D tex, ref Particle_Info info, int motion_num)
        {
            Particle particle_up = new Particle(tex, ref pos, true, motion_num);
            particle_up.Set_Scale(ref info.Scale);
            particle_up.Set_Texcoord(info.Cx, info.Cy, info.Cw, info.Ch);
            Particle particle_down = new Particle(tex, ref pos, false, motion_num);
            particle_down.Set_Scale(ref info.Scale);
            particle_down.Set_Texcoord(info.Cx, info.Cy, info.Cw, info.Ch);
            Particle_list.Add(particle_up);
            Particle_list.Add(particle_down);
        }

        public void Set_Camact(ref Camera_3D act) { cam_act = act; }

        public override void Update()
        {
            foreach (Particle particle in Particle_list)
            {
                if (particle.is_live == true)
                {
                    particle.Update();
                }
            }
            // A piece that dies during this call's Update is removed in the same call.
            Particle_list.RemoveAll(CheckDeadParticle);
            base.Update();
        }
        /// <summary>
        /// Predicate with a side effect: it terminates each dead piece as RemoveAll drops it, so
        /// term runs exactly once per piece.
        /// </summary>
        private static bool CheckDeadParticle(Particle particle)
        {
            bool deadflag = particle.is_live == false;
            if (deadflag)
            {
                particle.term();
            }
            return deadflag;
        }

        public override void Render()
        {
            Matrix4 matrix = cam_act.GetCam_mat();
            foreach (Particle particle in Particle_list)
            {
                if (particle.is_live == true)
                {
                    particle.Render(ref matrix);
                }
            }
            base.Render();
        }
    }
}
