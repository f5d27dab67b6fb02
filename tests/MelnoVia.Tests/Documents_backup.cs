using System;
using System.IO;

namespace MelnoVia.Tests
{
	/// <summary>
	/// Moves the save files in /Documents aside for one test and puts them back after it.
	/// </summary>
	public class Documents_backup : IDisposable
	{
		public const string New_save = "/Documents/New_stage_data.dat";
		public const string Old_save = "/Documents/stage_data.dat";
		static readonly string[] files = { New_save, Old_save };
		readonly string folder = Directory.CreateTempSubdirectory("saves").FullName;

		public Documents_backup()
		{
			foreach (string file in files)
			{
				if (File.Exists(file)) File.Move(file, Path.Combine(folder, Path.GetFileName(file)));
			}
		}

		public void Dispose()
		{
			foreach (string file in files)
			{
				File.Delete(file);
				string kept = Path.Combine(folder, Path.GetFileName(file));
				if (File.Exists(kept)) File.Move(kept, file);
			}
			Directory.Delete(folder, true);
		}
	}
}
