// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Imaging): the screen rectangle.
namespace Sce.PlayStation.Core.Imaging
{
	public struct ImageRect
	{
		public int Width;
		public int Height;

		public ImageRect(int width, int height) { Width = width; Height = height; }
	}
}
