/*
 * Holds a private list of two names; the constructor does nothing.
 */
namespace MelnoVia
{
	public class Loader
	{
		private string[]name_list = new string[]{
			"Effec2",
			"In_Zan"
		};

		public Loader ()
		{
		}
	}
}
