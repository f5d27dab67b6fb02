/*
 * Builds and draws a dashed ring: a circle split into short straight bands, with a gap the same
 * size as a band between each pair. Create_Ring fills the vertex, color, UV and index lists and
 * allocates a matching vertex buffer. SetColor then fills the color list, and Render uploads every
 * list and draws the ring translated by pos under a caller-supplied view-projection matrix.
 * Create_Ring must run before SetColor or Render, since those lists and the buffer exist only
 * after it; calling it again replaces the previous geometry and disposes the old buffer.
 */
using System;

using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;

namespace MelnoVia
{
	public class Ringboard
	{
		/// <summary>
		/// Shared across all rings; the first constructor loads it and binds uniform 0 to
		/// u_viewproj.
		/// </summary>
		private static ShaderProgram shaderProgram;
		protected GraphicsContext graphics;

		private List<float> vertices;
		private List<float> texcoords;
		private List<float> colors;
		private List<ushort> indices;

		private VertexBuffer vertexbuffer;

		public Vector3 pos;
		
		public Vector2 center = new Vector2(0.5f,0.5f);
		protected Vector2 scale = Vector2.One;
		protected Vector4 color = Vector4.One;

		/// <summary>
		/// Start and end point of each band on the circle, before the band is widened.
		/// </summary>
		private List<Position_Set> position_set;
		private int line_cnt;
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
		~Ringboard()
		{
			if (null != vertexbuffer)
			{
				vertexbuffer.Dispose();
			}
		}
		public void term()
		{
			if (null != vertexbuffer)
			{
				vertexbuffer.Dispose();
			}
		}

		public struct Position_Set
		{
			public Vector3 start_pos;
			public Vector3 end_pos;
		}

		/// <summary>
		/// 板ポリモデルを作る
		/// </summary>
		/// <param name="deg">何度ずつで切るか</param>
		/// <param name="w">線幅</param>
		/// <param name="r">リングの半径</param>
		public void Create_Ring(float deg, float w, float r)
		{
			float add;
			
			if( vertexbuffer != null )
			{
				position_set.Clear();
				colors.Clear();
				texcoords.Clear();
				vertices.Clear();
				
				vertexbuffer.Dispose();
			}
			
			// Each band spans deg and is followed by a gap of deg, so 180/deg bands go around the
			// circle; deg 30 gives 6 bands. The cast truncates, so deg 40 gives 4 bands and leaves
			// an 80-degree gap after the last one.
			line_cnt = (int)(180 / deg);
			
			position_set = new List<Position_Set>(line_cnt);
			
			indices = new List<ushort>(line_cnt * 2 * 3);

			{
				ushort cnt = 0;
				// Two triangles per band share an edge: stepping back by 2 after each even
				// triangle yields 0,1,2 then 1,2,3, then 4,5,6 and 5,6,7, one quad of four
				// vertices per band.
				for(int a=0;a < line_cnt*2;a++)
				{
					for(int b=0;b < 3; b++)
					{
						indices.Add(cnt);
						cnt++;
					}
					if(a%2 == 0)
					{
						cnt -= 2;
					}
				}
			}

			{
				float radian = 0;
				for(int a=0;a<line_cnt;a++)
				{
					add = FMath.Radians(deg);

					Position_Set set;

					// Points lie on a circle of radius r in the XY plane at z = 0.
					set.start_pos=new Vector3(FMath.Cos(radian),FMath.Sin(radian),0);
					set.start_pos*=r;
					
					set.end_pos=new Vector3(FMath.Cos(radian+add),FMath.Sin(radian+add),0);
					set.end_pos*=r;
					
					position_set.Add(set);

					// Advancing by twice the band angle leaves an equal empty arc before the next
					// band.
					radian += add*2;
				}
			}
			
			vertices = new List<float>(line_cnt * 4 * 3);

			for(int a=0;a<line_cnt;a++)
			{
				Vector3 line_vec = (position_set[a].end_pos-position_set[a].start_pos).Normalize();

				for(int b=0;b<4;b++)
				{
					Vector3 base_point = new Vector3();
					Vector3 add_vec = new Vector3();
					switch(b)
					{
					case 0:
						base_point = position_set[a].start_pos;
						// Cases 0 and 2 push the point along one perpendicular of the band and
						// cases 1 and 3 along the other, so each band is 2w wide around the
						// circle; the copied Z is 0 because every point sits at z = 0.
						add_vec = new Vector3(line_vec.Y,-line_vec.X,line_vec.Z);
						break;

					case 1:
						base_point = position_set[a].start_pos;
						add_vec = new Vector3(-line_vec.Y,line_vec.X,line_vec.Z);
						break;

					case 2:
						base_point = position_set[a].end_pos;
						add_vec = new Vector3(line_vec.Y,-line_vec.X,line_vec.Z);
						break;

					case 3:
						base_point = position_set[a].end_pos;
						add_vec = new Vector3(-line_vec.Y,line_vec.X,line_vec.Z);
						break;
					}
					add_vec *= w;
					vertices.Add(base_point.X + add_vec.X);
					vertices.Add(base_point.Y + add_vec.Y);
					vertices.Add(base_point.Z + add_vec.Z);
				}
			}

			colors = new List<float>(line_cnt*4*4);
			
			// Every channel, alpha included, starts at 0 until SetColor fills it.
			for(int a=0;a<line_cnt*4*4;a++)
			{
				colors.Add(0f);
			}
			
			texcoords = new List<float>(line_cnt*4*2);
			// UVs are all zero; Render binds no texture, so they only fill the stream the vertex
			// format declares.
			for(int a=0;a<line_cnt*4*2;a++)
			{
				texcoords.Add(0f);
			}

			// Sizes match the lists just built: four vertices and six indices per band.
			vertexbuffer = new VertexBuffer(line_cnt*4, line_cnt*2*3,
			                                VertexFormat.Float3,
			                                VertexFormat.Float2,
			                                VertexFormat.Float4);
		}


		/// <summary>
		/// 変数の初期化関数
		/// </summary>
		/// <param name="graphics">描画対象のGraphicsContextクラスのインスタンス</param>
		public Ringboard(GraphicsContext graphics)
		{			
			if (null == shaderProgram)
			{
				shaderProgram = new ShaderProgram("/Application/shaders/Ringboard.cgx");
				
				shaderProgram.SetUniformBinding(0, "u_viewproj");
			}
			

			this.graphics = graphics;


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

			// Loops over colors.Count, so it needs the list built by Create_Ring; every vertex
			// gets the same RGBA.
			for (int i = 0; i < colors.Count; i += 4)
			{
				colors[i + 0] = color.R;
				colors[i + 1] = color.G;
				colors[i + 2] = color.B;
				colors[i + 3] = color.A;
			}
	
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
		/// 描画
		/// </summary>
		/// <param name="viewproj_mat">カメラ座標などの情報</param>
		public void Render(ref Matrix4 viewproj_mat)
		{
			/// 位置情報で平行移動行列を作る
			Matrix4 trans = Mathematics.Translate(ref pos);
			
			// Translate puts pos in M41..M43, and the product sends the model-space ring through
			// the caller's view-projection.
			Matrix4 mvp_mat = viewproj_mat * trans;
			
			
			graphics.SetShaderProgram(shaderProgram);
			
			// Each Render copies all four lists into new arrays before uploading them.
			vertexbuffer.SetVertices(0, vertices.ToArray());
			vertexbuffer.SetVertices(1, texcoords.ToArray());
			vertexbuffer.SetVertices(2, colors.ToArray());
			vertexbuffer.SetIndices(indices.ToArray());
			
			graphics.SetVertexBuffer(0, vertexbuffer);
			
			shaderProgram.SetUniformValue(0, ref mvp_mat);
			
			// Draws line_cnt*6 entries as separate triangles, two per band.
			graphics.DrawArrays(DrawMode.Triangles, 0, line_cnt*2*3);		
		}
	}


}
