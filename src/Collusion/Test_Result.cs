/*
 * Holds the result of a collision test as one hit flag.
 */
using Sce.PlayStation.Core;

namespace MelnoVia.Collusion
{
	public struct Test_Result
	{
		public bool is_hit;	    //当たった？
	}
}
