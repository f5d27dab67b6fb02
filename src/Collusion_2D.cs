/*
 * Declares an empty class with only a default constructor.
 */
using Sce.PlayStation.Core;

namespace MelnoVia
{
	public class Collusion_2D
	{
		public Collusion_2D ()
		{
		}
	}
}
