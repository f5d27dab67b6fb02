/*
 * Draws a batch of identical textured quads, one around each point of Point_list, in a single
 * indexed triangle-list call with one texture, colour and texture region. The count given at
 * construction sizes every array and the vertex buffer. Render only uploads and draws whatever the
 * arrays hold, so points, texture region and colour must be set and update_vertexbuffer called
 * first. The colour array starts all zero until SetColor fills it. Unlike Billboard, Render
 * applies only the given view-projection matrix, because the corner positions are already
 * absolute.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace MelnoVia.Core
{
    public class Mapboard
    {
		protected Vector3[] Point_list;
		
		public float Width{
			get{
				return scale.X;
			}
		}
		
		public float Height
		{
			get{
				return scale.Y;
			}
		}
		
		private static ShaderProgram shaderProgram;
		protected Texture2D texture;
		protected GraphicsContext graphics;

		private float width;
		private float height;
		
		private float[] vertices;
		private float[] texcoords;
		private float[] colors;
		
		private int Map_cnt = 0;
		
		private ushort[] indices;

		private VertexBuffer vertexbuffer;
		
		public Vector2 center = new Vector2(0.5f , 0.5f);
		protected Vector2 scale = Vector2.One;
		protected Vector4 color = Vector4.One;
		
		
		~Mapboard()
		{
			vertexbuffer.Dispose();
		}
		
		public void term(){
			vertexbuffer.Dispose();
		}
		
		
		public Mapboard(GraphicsContext graphics , Texture2D texture ,int map_cnt)
		{
			if(shaderProgram == null ){
				shaderProgram = new ShaderProgram("/Application/shaders/Billboard.cgx");
				shaderProgram.SetUniformBinding(0,"u_viewproj");
			}
			
			if(texture==null){
				System.Console.Write("texture is null");}
			this.graphics = graphics;
			this.texture = texture;
			// Each quad i gets triangles (4i,4i+1,4i+2) and (4i+1,4i+2,4i+3): after the first
			// triangle of a pair, a steps back by 2 so the second triangle shares two vertices.
			// For two quads this yields 0,1,2,1,2,3,4,5,6,5,6,7. Indices fit in ushort only while
			// map_cnt stays below 16384.
			indices = new ushort[map_cnt*2*3];
			int a=0;
			
			for(int b=0 ; b<map_cnt*2;b++){
				for(int c=0;c<3;c++){
					indices[b*3+c] = (ushort)(a);
					++a;
				}
				if(b%2==0){
					a -=2;
				}
			}
			
			// Per quad: 4 vertices with 3 position floats each, 4 colour floats each and 2
			// texcoord floats each.
			vertices =new float[map_cnt*4*3];
			colors =new float[map_cnt*4*4];
			
			texcoords =new float[map_cnt*4*2];
			
			Map_cnt = map_cnt;
			
			Point_list = new Vector3[map_cnt];
			
			 vertexbuffer = new VertexBuffer(map_cnt*4,map_cnt*2*3, VertexFormat.Float3,
			                               VertexFormat.Float2,
			                                VertexFormat.Float4);
			

		}

		/// <summary>
		/// Copies the first Map_cnt entries, so the argument needs at least that many, and extra
		/// entries are ignored; later changes to the caller's array need another call.
		/// </summary>
		public void SetPointList( Vector3[] point_list)
		{
			for(int i =0 ; i<Map_cnt;i++)
			{
				Point_list[i] = point_list[i];
				}
		}
		
		public Vector3 GetPoint(int i)
		{
			return Point_list[i];
		
		}
		
		public int GetMapcnt()
		{
		return Map_cnt;
		}
		
		public void SetColor(Vector4 color)
		{
				SetColor(color.R,color.G,color.B,color.A);
		}
		
		public void SetColor(float r , float g , float b, float a)
		{
			color.R = r;
			color.G = g;
			color.B = b;
			color.A = a;
			for(int i = 0 ; i < colors.Length ; i+=4)
			{
				colors[i]= r;
				colors[i+1] =g;
				colors[i+2] =b;
				colors[i+3] =a;
			}
		}
		/// <summary>
		/// Writes the same region for every quad, 8 floats each, in the same corner order as the
		/// vertices.
		/// </summary>
		public void SetTextureCoord(uint cs_x , uint cs_y , uint w , uint h)
		{
			width = w;
			height = h;
			
			for(int i = 0 ; i< Map_cnt; i++)
			{
				texcoords[i*8] = (float)(cs_x)/texture.Width;
				texcoords[i*8+1] = ((float)(cs_y+h)/texture.Height);
				
				texcoords[i*8+2] = (float)(cs_x)/texture.Width;
				texcoords[i*8+3] =	(float)(cs_y)/texture.Height;
				
				texcoords[8*i+4] = (float)(cs_x+w)/texture.Width;
				texcoords[8*i+5] = (float)(cs_y+h)/texture.Height;
				
				texcoords[8*i+6] = (float)(cs_x+w)/texture.Width;
				texcoords[8*i+7] = (float)(cs_y)/texture.Height;
			}
			
		}
		public void SetScale(ref Vector2 scale){
			this.scale = scale;		
		}
		
		/// <summary>
		/// Each point anchors its quad: with scale (2,2), center (0.5,0.5) and a point at (10,4,z),
		/// the corners span x 9 to 11 and y 3 to 5 at depth z.
		/// </summary>
		public void update_vertexbuffer()
		{
			float a = scale.X * center.X;
			float b = scale.Y * center.Y;
			
			float c = scale.X * (1f - center.X);
			float d = scale.Y *(1f - center.Y);
			
			for(int i =0 ; i < Map_cnt;i++)
			{
				vertices[12*i] = Point_list[i].X -a;
				vertices[12*i+1] = Point_list[i].Y - b;
				
				vertices[12*i+2] = Point_list[i].Z;
				
				vertices[12*i+3] = Point_list[i].X -a;
				vertices[12*i+4]= Point_list[i].Y + d;
				
				vertices[12*i+5] = Point_list[i].Z;
			
				vertices[12*i+6]= Point_list[i].X +c ;
				vertices[12*i+7] = Point_list[i].Y - b;
			
				vertices[12*i+8]= Point_list[i].Z;
				
				vertices[12*i+9] = Point_list[i].X + c;
				vertices[12*i+10] = Point_list[i].Y + d;
				
				vertices[12*i+11] = Point_list[i].Z;
			}
		}
		
		public void Render(ref Matrix4 viewproj_mat)
		{	
			
			graphics.SetShaderProgram(shaderProgram);
			
			vertexbuffer.SetVertices(0 , vertices);
			vertexbuffer.SetVertices(1 , texcoords);
			vertexbuffer.SetVertices(2 , colors);
			vertexbuffer.SetIndices(indices);
			graphics.SetVertexBuffer(0 , vertexbuffer);
			graphics.SetTexture(0 ,texture);
			shaderProgram.SetUniformValue(0 , ref viewproj_mat);
			// The count is in indices, six per quad, drawn as separate triangles.
			graphics.DrawArrays(DrawMode.Triangles , 0 , Map_cnt*2*3);
		}
		
	
    }
}
