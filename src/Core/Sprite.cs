/*
 * Draws a textured, tinted rectangle in 2D screen space from four vertices rendered as a triangle
 * strip. Setters fill the per-instance vertex, texture-coordinate and color arrays.
 * update_vertexbuffer recomputes the corner positions from pos, center, scale and the source size.
 * Render then uploads all three arrays and draws them with a shader shared by every Sprite. The
 * source size is zero until SetTextureCoord runs, so the calls go SetTextureCoord, then
 * update_vertexbuffer, then Render, with update_vertexbuffer called again after any change to pos,
 * scale or center.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace MelnoVia.Core
{
	public class Sprite
	{
		/// <summary>
		/// sprite_classだけで扱う定数
		/// </summary>
		private const int indexSize = 4;
		/// <summary>
		/// Shared by all instances; the first constructor call loads it and binds uniform 0, and
		/// later ones reuse it.
		/// </summary>
		private static ShaderProgram shaderProgram;
		protected GraphicsContext graphics;
		private ushort[] indices;
		/// <summary>
		/// Four corners of three floats each, in the order bottom-left, top-left, bottom-right,
		/// top-right that the triangle strip expects.
		/// </summary>
		private float[] vertices = new float[12];
		/// <summary>
		/// UV pairs in the same corner order; the default covers the whole texture.
		/// </summary>
		private float[] texcoords = new float[8] {
			0f, 0f,
			0f, 1f,
			1f, 0f,
			1f, 1f
		};
		/// <summary>
		/// RGBA for each corner, white by default; SetColor overwrites all four.
		/// </summary>
		private float[] colors = new float[16] {
			1f, 1f, 1f, 1f,
			1f, 1f, 1f, 1f,
			1f, 1f, 1f, 1f,
			1f, 1f, 1f, 1f,
		};
		private VertexBuffer vertexbuffer;
		protected Texture2D texture;

		/// <summary>
		/// 表示位置の指定(出来ればVector2を使って欲しい)
		/// </summary>
		public Vector2 pos;

		/// <summary>
		/// 頂点座標の基準座標
		/// </summary>
		public Vector2 center = new Vector2(0.5f,0.5f);

		protected Vector2 scale = Vector2.One;
		protected Vector4 color = Vector4.One;
		/// <summary>
		/// Size of the source rectangle in texels, set by SetTextureCoord and zero until then, so
		/// the quad has no area before that call.
		/// </summary>
		private float width;
		private float height;
		
		public float Width
		{
			get
			{
				return width*scale.X;
			}
		}
		
		public float Height
		{
			get
			{
				return height*scale.Y;
			}
		}
		
		~Sprite()
		{
			vertexbuffer.Dispose();
		}
		public void term()
		{
			vertexbuffer.Dispose();
		}

		/// <summary>
		/// 今をときめくスプライト
		/// </summary>
		/// <param name="graphics">描画対象のGraphicsContextクラスのインスタンス</param>
		/// <param name="texture">描画対象の画像</param>
		public Sprite(GraphicsContext graphics, Texture2D texture)
		{

			
			if (null == shaderProgram)
			{
				shaderProgram = new ShaderProgram("/Application/shaders/SimpleSprite.cgx");
				
				shaderProgram.SetUniformBinding(0, "u_ScreenMatrix");
			}
			
			// A null texture only writes a message and construction goes on; SetCenter(uint, uint)
			// and SetTextureCoord later read its size.
			if (null == texture)
			{
				System.Console.Write("texture is null");
			}
			

			this.graphics = graphics;
			this.texture = texture;

			indices = new ushort[indexSize];
			
			indices[0] = 0;
			indices[1] = 1;
			indices[2] = 2;
			indices[3] = 3;

			// Holds four vertices and four indices, with streams 0, 1 and 2 for position, UV and
			// color, matching the stream numbers Render uploads to.
			vertexbuffer = new VertexBuffer(4, 4,
			                                VertexFormat.Float3,
			                                VertexFormat.Float2,
			                                VertexFormat.Float4);

		}

		/// <summary>
		/// 回転の中心を指定
		/// </summary>
		/// <param name="tcenter">回転の中心(Vector2型)</param>
		public void SetCenter(Vector2 tcenter)
		{
			center = tcenter;
		}
		/// <summary>
		/// 回転の中心を指定
		/// </summary>
		/// <param name="x_p">Ｘ座標</param>
		/// <param name="y_p">Ｙ座標</param>
		public void SetCenter(uint x_p, uint y_p)
		{
			// Converts a texel position to a fraction of the texture, e.g. (32, 16) on a 64x64
			// texture gives (0.5, 0.25).
			center = new Vector2((float)x_p/texture.Width, (float)y_p/texture.Height);
		}
		
		/// <summary>
		/// 色の指定
		/// </summary>
		/// <param name="color">設定する色(Vector4型)</param>
		public void SetColor(Vector4 color)
		{
			SetColor( color.R, color.G, color.B, color.A );
		}
		/// <summary>
		/// 色の指定
		/// </summary>
		/// <param name="r">赤</param>
		/// <param name="g">緑</param>
		/// <param name="b">青</param>
		/// <param name="a">アルファ</param>
		public void SetColor(float r, float g, float b, float a)
		{
			color.R = r;
			color.G = g;
			color.B = b;
			color.A = a;

			for (int i = 0; i < colors.Length; i += 4)
			{
				colors[i + 0] = r;
				colors[i + 1] = g;
				colors[i + 2] = b;
				colors[i + 3] = a;
			}
		}

		/// <summary>
		/// 2d座標での拡大率
		/// </summary>
		/// <param name="scale">拡大率(Vector2型)</param>
		public void SetScale(Vector2 scale)
		{
			this.scale = scale;
		}

		/// <summary>
		/// テクスチャのUV座標系の指定
		/// </summary>
		/// <param name="cs_x">テクスチャのX座標(左上)</param>
		/// <param name="cs_y">テクスチャのY座標(左上)</param>
		/// <param name="w">テクスチャの左上からの横/param>
		/// <param name="h">テクスチャの左上からの縦</param>
		public void SetTextureCoord(uint cs_x, uint cs_y, uint w, uint h)
		{
			width = w;
			height = h;

			// Example: (32, 0, 64, 64) on a 256x256 texture gives u from 0.125 to 0.375 and v from
			// 0 to 0.25, paired with the corners in vertex order.
			texcoords[0] = (float)cs_x / texture.Width;
			texcoords[1] = (float)(cs_y) / texture.Height;
			texcoords[2] = (float)(cs_x) / texture.Width;
			texcoords[3] = (float)(cs_y + h) / texture.Height;
			texcoords[4] = (float)(cs_x + w) / texture.Width;
			texcoords[5] = (float)(cs_y) / texture.Height;
			texcoords[6] = (float)(cs_x + w) / texture.Width;
			texcoords[7] = (float)(cs_y + h) / texture.Height;
		}

		/// <summary>
		/// スプライトの情報を更新(描画時に呼んで下さい
		/// </summary>
		public void update_vertexbuffer()
		{
			float x_left,x_right;
			float y_bottom,y_top;
			// center splits the scaled size on each side of pos: width 64, scale 1, center 0.5 and
			// pos (100, 50) give x from 68 to 132 and y from 18 to 82.
			x_left = width*scale.X * center.X;
			y_bottom = height*scale.Y * center.Y;
			x_right = width*scale.X * (1-center.X); 
			y_top = height*scale.Y * (1-center.Y);

			vertices[0] = pos.X - x_left;
			vertices[1] = pos.Y - y_bottom;
			vertices[2] = 0f;
			vertices[3] = pos.X - x_left;
			vertices[4] = pos.Y  + y_top;
			vertices[5] = 0f;
			vertices[6] = pos.X + x_right;
			vertices[7] = pos.Y - y_bottom;
			vertices[8] = 0f;
			vertices[9] = pos.X + x_right;
			vertices[10] = pos.Y + y_top;
			vertices[11] = 0f;
		}
		
		/// <summary>
		/// 実際に描画の処理を行う
		/// </summary>
		/// <param name="screen_mat">スクリーン行列</param>
		public void Render(ref Matrix4 screen_mat)
		{

			// Render uploads whatever update_vertexbuffer last wrote; it does not recompute the
			// corners itself.
			graphics.SetShaderProgram(shaderProgram);
			
			vertexbuffer.SetVertices(0, vertices);
			vertexbuffer.SetVertices(1, texcoords);
			vertexbuffer.SetVertices(2, colors);
			vertexbuffer.SetIndices(indices);
			
			graphics.SetVertexBuffer(0, vertexbuffer);
			graphics.SetTexture(0, texture);
			
			// Uniform 0 is u_ScreenMatrix, bound once in the constructor.
			shaderProgram.SetUniformValue(0, ref screen_mat);
			
			// Four vertices as a strip make two triangles, 0-1-2 and 1-2-3.
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
			
		}
	}
}
