// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core.Graphics). This is a plain
// stand-in for the renderer: nothing is drawn. Texture2D opens its PNG and reads its size.
using System;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat { Rgba, Depth16 }
	public enum MultiSampleMode { None }
	public enum BlendFuncMode { Add }
	public enum BlendFuncFactor { SrcAlpha, OneMinusSrcAlpha }
	public enum EnableMode { Blend }
	public enum DrawMode { Triangles, TriangleStrip }
	public enum VertexFormat { Float2, Float3, Float4 }

	public class FrameBuffer
	{
		public ImageRect Rectangle { get; private set; }

		public FrameBuffer(int width, int height) { Rectangle = new ImageRect(width, height); }
	}

	public class GraphicsContext
	{
		public FrameBuffer Screen { get; private set; }

		public GraphicsContext(int width, int height, PixelFormat colorFormat, PixelFormat depthFormat, MultiSampleMode multiSampleMode)
		{
			Screen = new FrameBuffer(width, height);
		}

		public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor srcFactor, BlendFuncFactor dstFactor) { }
		public void SetClearColor(int r, int g, int b, int a) { }
		public void Clear() { }
		public void Enable(EnableMode mode) { }
		public void SetShaderProgram(ShaderProgram program) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void SetTexture(int index, Texture2D texture) { }
		public void DrawArrays(DrawMode mode, int first, int count) { }
		public void SwapBuffers() { }
	}

	public class Texture2D : IDisposable
	{
		public int Width { get; private set; }
		public int Height { get; private set; }

		/// <summary>
		/// Throws FileNotFoundException, as the device does, when the file is missing. The size is
		/// the PNG header's, big-endian at bytes 16 and 20.
		/// </summary>
		public Texture2D(string fileName, bool mipmap)
		{
			byte[] header = new byte[24];
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				fs.ReadExactly(header, 0, header.Length);
			}
			Width = ReadBigEndian(header, 16);
			Height = ReadBigEndian(header, 20);
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		public void Dispose() { }
	}

	/// <summary>
	/// Keeps its path; there is no GPU to compile for.
	/// </summary>
	public class ShaderProgram
	{
		public string FileName { get; private set; }

		public ShaderProgram(string fileName) { FileName = fileName; }

		public void SetUniformBinding(int index, string name) { }
		public void SetUniformValue(int index, ref Matrix4 value) { }
	}

	public class VertexBuffer : IDisposable
	{
		public VertexBuffer(int vertexCount, int indexCount, params VertexFormat[] formats) { }

		public void SetVertices(int stream, float[] vertices) { }
		public void SetIndices(ushort[] indices) { }
		public void Dispose() { }
	}
}
