/*
 * Keeps a running integer score that starts at zero. Add_Score adds any amount, negative included,
 * and Get_Score returns the total.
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
    public class Score_Counter
    {
        private int Score;

        public Score_Counter()
        {
            
        }

        public void Add_Score(int score)
        {
            Score += score;
        }
        public int Get_Score()
        {
           return Score;
        }

    }
}
