/*
 * Draws a single textured triangle, one half of a rectangle cut along its diagonal, placed in 3D
 * by a position, an accumulated rotation and a caller-supplied view-projection matrix. The up flag
 * chosen at construction fixes which half is drawn, and both SetTextureCoord and
 * update_vertexbuffer branch on it so that corners and UVs stay paired. The triangle's size comes
 * from scale and its anchor from center. update_vertexbuffer writes model-space corners around the
 * origin, and Render uploads them with a shader shared by every instance.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;

namespace MelnoVia
{
	public class Triboard
	{
		/// <summary>
		/// このクラスだけで扱う定数
		/// </summary>
		private const int indexSize = 3;
		private static ShaderProgram shaderProgram;
		protected GraphicsContext graphics;
		private ushort[] indices;
		/// <summary>
		/// Three corners of three floats each.
		/// </summary>
		private float[] vertices = new float[9];
		private float[] texcoords = new float[6] {
			0f, 0f,
			0f, 1f,
			1f, 0f,
		};
		/// <summary>
		/// RGBA for each corner, white by default.
		/// </summary>
		private float[] colors = new float[12] {
			1f, 1f, 1f, 1f,
			1f, 1f, 1f, 1f,
			1f, 1f, 1f, 1f,
		};
		private VertexBuffer vertexbuffer;
		protected Texture2D texture;
		
		/// <summary>
		/// 表示位置の指定(出来ればVector3を使って欲しい)
		/// </summary>
		public Vector3 pos;
		/// <summary>
		/// Fixed at construction: true draws the bottom-left, top-left, top-right half, false the
		/// bottom-left, top-right, bottom-right half.
		/// </summary>
		private bool is_up;
		public Vector2 center = new Vector2(0.5f,0.5f);
		/// <summary>
		/// Starts as identity, is accumulated by Rotate, and Render applies it before the
		/// translation.
		/// </summary>
		public Matrix4 rotate_mat = Matrix4.Identity;
		protected Vector2 scale = Vector2.One;
		protected Vector4 color = Vector4.One;
		private float width;
		private float height;
		/// <summary>
		/// Returns scale.X, which is also the triangle's full model-space width.
		/// </summary>
		public float Width
		{
			get
			{
				return scale.X;
			}
		}
		
		public float Height
		{
			get
			{
				return scale.Y;
			}
		}
		
		~Triboard()
		{
			vertexbuffer.Dispose();
		}
		public void term()
		{
			vertexbuffer.Dispose();
		}



		/// <summary>
		/// 変数の初期化関数
		/// </summary>
		/// <param name="graphics">描画対象のGraphicsContextクラスのインスタンス</param>
		/// <param name="texture">描画対象の画像</param>
		/// <param name="up">上向きの三角形(基準は下面の右隅から)なら文</param>
		public Triboard(GraphicsContext graphics, Texture2D texture, bool up)
		{
			is_up = up;
			
			// Loaded once for all instances, with uniform 0 bound to u_viewproj.
			if (null == shaderProgram)
			{
				shaderProgram = new ShaderProgram("/Application/shaders/Billboard.cgx");
				
				shaderProgram.SetUniformBinding(0, "u_viewproj");
			}
			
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
			
			vertexbuffer = new VertexBuffer(3, 3,
			                                VertexFormat.Float3,
			                                VertexFormat.Float2,
			                                VertexFormat.Float4);
			
		}

		/// <summary>
		/// 色の指定
		/// </summary>
		/// <param name="color">設定する色(Vector4型)</param>
		public void SetColor(Vector4 color)
		{
			SetColor(color.R, color.G, color.B, color.A);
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
		/// テクスチャのUV座標系の指定
		/// </summary>
		/// <param name="cs_x">テクスチャのX座標(左上)</param>
		/// <param name="cs_y">テクスチャのY座標(左下 or 右下)</param>
		/// <param name="w">テクスチャの左上からの横/param>
		/// <param name="h">テクスチャの左上からの縦</param>
		public void SetTextureCoord(uint cs_x, uint cs_y, uint w, uint h)
		{
			width = w;
			height = h;
			// UV pairs follow the vertex order from update_vertexbuffer: for up, bottom-left gets
			// (x, y+h), top-left gets (x, y) and top-right gets (x+w, y), so the row at cs_y maps
			// to the top edge.
			if(is_up)
			{
				texcoords[0] = (float)cs_x / texture.Width;
				texcoords[1] = (float)(cs_y + h) / texture.Height;
				texcoords[2] = (float)(cs_x) / texture.Width;
				texcoords[3] = (float)(cs_y) / texture.Height;
				texcoords[4] = (float)(cs_x + w) / texture.Width;
				texcoords[5] = (float)(cs_y) / texture.Height;
			}
			else
			{
				texcoords[0] = (float)cs_x / texture.Width;
				texcoords[1] = (float)(cs_y + h) / texture.Height;
				texcoords[2] = (float)(cs_x + w) / texture.Width;
				texcoords[3] = (float)(cs_y) / texture.Height;
				texcoords[4] = (float)(cs_x + w) / texture.Width;
				texcoords[5] = (float)(cs_y + h) / texture.Height;
			}
		}


		/// <summary>
		/// 2d座標での拡大率
		/// </summary>
		/// <param name="scale">拡大率(Vector2型)</param>
		public void SetScale(ref Vector2 scale)
		{
			this.scale = scale;
		}

		/// <summary>
		/// 回転行列に指定軸で回転を足す(呼び出し毎に加算されるぞ
		/// </summary>
		/// <param name="deg">回転量</param>
		/// <param name="axis">回転軸</param>
		public void Rotate(float deg, ref Vector3 axis)
		{
			// Post-multiplies, so with column vectors each new rotation acts on the model before
			// the earlier ones; the formula in Mathematics.Rotate gives a pure rotation only for a
			// unit-length axis.
			rotate_mat *= Mathematics.Rotate(deg, axis);
		}

		/// <summary>
		/// スプライトの情報を更新(描画時に呼んで下さい
		/// </summary>
		public void update_vertexbuffer()
		{
			float x_left,x_right;
			float y_bottom,y_top;
			// With scale (2, 1) and center (0.5, 0.5), the corners run from x -1 to 1 and y -0.5
			// to 0.5.
			x_left = scale.X * center.X;
			y_bottom = scale.Y * center.Y;
			x_right = scale.X * (1-center.X); 
			y_top = scale.Y * (1-center.Y);
			if(is_up)
			{
				vertices[0] = -x_left;
				vertices[1] = -y_bottom;
				vertices[2] = 0f;
				vertices[3] = -x_left;
				vertices[4] = y_top;
				vertices[5] = 0f;
				vertices[6] = x_right;
				vertices[7] = y_top;
				vertices[8] = 0f;
			}
			else
			{
				vertices[0] = -x_left;
				vertices[1] = -y_bottom;
				vertices[2] = 0f;
				vertices[3] = x_right;
				vertices[4] = y_top;
				vertices[5] = 0f;
				vertices[6] = x_right;
				vertices[7] = -y_bottom;
				vertices[8] = 0f;
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="viewproj_mat">カメラ座標などの情報</param>
		public void Render(ref Matrix4 viewproj_mat)
		{
			/// 位置情報で平行移動行列を作る
			Matrix4 trans = Mathematics.Translate(ref pos);
			
			// The product applies rotate_mat first, then moves the triangle to pos, then projects
			// it.
			Matrix4 mvp_mat = viewproj_mat * trans * rotate_mat;

			
			graphics.SetShaderProgram(shaderProgram);
			
			vertexbuffer.SetVertices(0, vertices);
			vertexbuffer.SetVertices(1, texcoords);
			vertexbuffer.SetVertices(2, colors);
			vertexbuffer.SetIndices(indices);
			
			graphics.SetVertexBuffer(0, vertexbuffer);
			graphics.SetTexture(0, texture);
			
			shaderProgram.SetUniformValue(0, ref mvp_mat);
			
			// Three vertices as a strip form exactly one triangle.
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, 3);		
		}
	}
}
