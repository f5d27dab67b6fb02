using Sce.PlayStation.Core;

namespace MelnoVia
{
	public class Global
	{
		/// <summary>
		/// The radians of each whole degree from 0 to 360, so degreeTable[1] is one degree.
		/// </summary>
		public static readonly float[] degreeTable = Create_degreeTable();

		private static float[] Create_degreeTable()
		{
			float[] table = new float[361];
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = FMath.Radians(i);
			}
			return table;
		}
	}
}
