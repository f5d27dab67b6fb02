/*
 * Axis-aligned box test where pos is the box centre and size its full extent.
 */
using Sce.PlayStation.Core;

namespace MelnoVia.Collusion
{
	public class AABB_2D
	{
		public Vector2 pos;
		public Vector2 size;
		public AABB_2D (Vector2 init_pos , Vector2 init_size) {
			pos = init_pos;
			size = init_size;
		
		}

		public virtual Test_Result TestCollision( ref AABB_2D val) {
			Test_Result ans;
			ans.is_hit = false;
			Vector2 size_h =size*0.5f;
			Vector2 val_size_h =val.size*0.5f;
			// Strict comparisons mean boxes whose edges only touch do not count as a hit.
			if(pos.X-size_h.X<val.pos.X+val_size_h.X
				&& pos.X+size_h.X>val.pos.X-val_size_h.X
				&& pos.Y-size_h.Y<val.pos.Y+val_size_h.Y
				&& pos.Y+size_h.Y>val.pos.Y-val_size_h.Y){
			
				ans.is_hit = true;
			}
			return ans;
		
		}



	}
}
