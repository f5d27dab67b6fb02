// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Audio): sound is a device, so
// nothing is heard. Files are opened as on the device, and a player is Playing for the length its
// WAV header gives.
using System;
using System.Diagnostics;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing }

	public class Sound : IDisposable
	{
		private readonly double duration;

		/// <summary>
		/// Throws FileNotFoundException when the file is missing.
		/// </summary>
		public Sound(string fileName)
		{
			duration = ReadWavDuration(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Seconds of audio: the data chunk's size over the fmt chunk's bytes per second.
		/// </summary>
		private static double ReadWavDuration(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
				if (id == "data") return byteRate > 0 ? (double)size / byteRate : 0;
				at += 8 + size + (size & 1);
			}
			return 0;
		}

		public SoundPlayer CreatePlayer() { return new SoundPlayer(duration); }

		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		private readonly Stopwatch played = new Stopwatch();

		/// <summary>
		/// Length in seconds.
		/// </summary>
		public double Duration { get; private set; }

		internal SoundPlayer(double duration) { Duration = duration; }

		public SoundStatus Status
		{
			get { return played.IsRunning && played.Elapsed.TotalSeconds < Duration ? SoundStatus.Playing : SoundStatus.Stopped; }
		}

		public void Play() { played.Restart(); }

		public void Dispose() { played.Stop(); }
	}

	public class Bgm : IDisposable
	{
		/// <summary>
		/// Throws FileNotFoundException when the file is missing.
		/// </summary>
		public Bgm(string fileName)
		{
			if (!File.Exists(fileName)) throw new FileNotFoundException("File not found.", fileName);
		}

		public BgmPlayer CreatePlayer() { return new BgmPlayer(); }

		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		public bool Loop { get; set; }
		public float Volume { get; set; }

		internal BgmPlayer() { Volume = 1.0f; }

		public void Play() { }

		public void Dispose() { }
	}
}
