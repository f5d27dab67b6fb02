// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Input): the pad is a device,
// so this reads it from standard input, one line per frame naming the buttons held.
using System;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0,
		Up = 1 << 1,
		Right = 1 << 2,
		Down = 1 << 3,
		Cross = 1 << 4,
		Triangle = 1 << 5,
		Circle = 1 << 6,
		L = 1 << 7,
		R = 1 << 8,
		Start = 1 << 9,
		Select = 1 << 10,
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
		public GamePadButtons ButtonsDown;
	}

	public static class GamePad
	{
		private static GamePadButtons previous;

		/// <summary>
		/// True when the last read found standard input ended; no button is held then.
		/// </summary>
		public static bool InputEnded { get; private set; }

		/// <summary>
		/// Reads one line: the names of the buttons held this frame, space-separated. ButtonsDown
		/// holds those that the previous line did not.
		/// </summary>
		public static GamePadData GetData(int index)
		{
			string line = Console.In.ReadLine();
			InputEnded = line == null;
			GamePadData data = new GamePadData();
			foreach (string name in (line ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				data.Buttons |= Enum.Parse<GamePadButtons>(name);
			}
			data.ButtonsDown = data.Buttons & ~previous;
			previous = data.Buttons;
			return data;
		}
	}
}
