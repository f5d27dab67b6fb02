// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Imaging): the screen rectangle.
namespace Sce.PlayStation.Core.Imaging
{
	public struct ImageRect
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public ImageRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
	}
}
