// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Environment): the host closes
// the app once the pad's input has ended.
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		public static void CheckEvents()
		{
			if (GamePad.InputEnded)
			{
				System.Environment.Exit(0);
			}
		}
	}
}
