/*
 * Draws one textured, tinted quad in 3D as a four-vertex triangle strip, through a shader created
 * once and shared by all instances. Callers set the texture region, scale, centre and colour, call
 * update_vertexbuffer to rebuild the corner positions, and then call Render. Render uploads the
 * arrays and places the quad by rotate_mat, then a translation to pos, then the caller's
 * view-projection. The local corners lie in the z=0 plane around the anchor given by center.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace MelnoVia.Core
{
    public class Billboard
    {
		public Vector3 pos;
		
		/// <summary>
		/// Returns the scale component, not the pixel width stored by SetTextureCoord.
		/// </summary>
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
		
		private const int indexSize = 4;
		private static ShaderProgram shaderProgram;
		protected Texture2D texture;
		protected GraphicsContext graphics;
	
		private ushort[] indices;
		/// <summary>
		/// Twelve floats, x, y and z for each of four corners, filled by update_vertexbuffer.
		/// </summary>
		private float[] vertices =new float[12];
		/// <summary>
		/// Corner order matches vertices: (-a,-b), (-a,d), (c,-b), (c,d), so the strip forms two
		/// triangles.
		/// </summary>
		private float[] texcoords ={
		            0f , 0f,
					0f,1f,
					1f,0f,
					1f , 1f
		            };

		private float width;
		private float height;
		
		private float[] colors ={
			1f , 1f , 1f , 1f,
			1f , 1f , 1f , 1f,
			1f , 1f , 1f , 1f,
			1f , 1f , 1f , 1f};

		private VertexBuffer vertexbuffer;
		
		public Vector2 center = new Vector2(0.5f , 0.5f);
		protected Vector2 scale = Vector2.One;
		protected Vector4 color = Vector4.One;
		
		public Matrix4 rotate_mat = Matrix4.Identity;

		~Billboard()
		{
			vertexbuffer.Dispose();
		}
		
		public void term(){
			vertexbuffer.Dispose();
		}
		
		
		public Billboard(GraphicsContext graphics , Texture2D texture)
		{
			// The first instance creates the shader and binds uniform 0 to u_viewproj; later
			// instances reuse it.
			if(shaderProgram == null ){
				shaderProgram = new ShaderProgram("/Application/shaders/Billboard.cgx");
				shaderProgram.SetUniformBinding(0,"u_viewproj");
			}
			
			if(texture==null){
				System.Console.Write("texture is null");}
			this.graphics = graphics;
			this.texture = texture;
			indices = new ushort[indexSize];
				indices[0] = 0;	indices[1] = 1;	
				indices[2] = 2;	indices[3] = 3;	
			
				 vertexbuffer = new VertexBuffer(4,4,VertexFormat.Float3,
			                                VertexFormat.Float2,
			                                VertexFormat.Float4);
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
		/// Converts a pixel rectangle to normalized coordinates; on a 256-wide texture, cs_x 64 and
		/// w 32 give u from 0.25 to 0.375. Corners at -b take row cs_y+h and corners at +d take
		/// cs_y.
		/// </summary>
		public void SetTextureCoord(uint cs_x , uint cs_y , uint w , uint h)
		{
			width = w;
			height = h;
			
			texcoords[0] = (float)(cs_x)/texture.Width;
			texcoords[1] = ((float)(cs_y+h)/texture.Height);
			
			texcoords[2] = (float)(cs_x)/texture.Width;
			texcoords[3] =	(float)(cs_y)/texture.Height;
			
			texcoords[4] = (float)(cs_x+w)/texture.Width;
			texcoords[5] = (float)(cs_y+h)/texture.Height;
			
			texcoords[6] = (float)(cs_x+w)/texture.Width;
			texcoords[7] = (float)(cs_y)/texture.Height;
		}
		public void SetScale(ref Vector2 scale){
			this.scale = scale;		
		}
		
		public void SetScale(float scale_w , float scale_h)
		{
			this.scale = new Vector2(scale_w , scale_h);
		}
		
		/// <summary>
		/// Post-multiplies, so the new rotation acts on the vertices before the rotations already
		/// accumulated.
		/// </summary>
		public void Rotate(float deg , ref Vector3 axis)
		{
			rotate_mat *=Mathematics.Rotate(deg ,axis);
		}
		
		/// <summary>
		/// With scale (100,50) and center (0.5,0.5), the corners span x -50 to 50 and y -25 to 25;
		/// center (0,0) puts pos at a corner, spanning 0 to 100 and 0 to 50.
		/// </summary>
		public void update_vertexbuffer()
		{
			
			float a = scale.X * center.X;
			float b = scale.Y * center.Y;
			
			float c = scale.X * (1f - center.X);
			float d = scale.Y *(1f - center.Y);
			
			vertices[0] = -a;
			vertices[1] = -b;
			
			vertices[2] = 0f;
			
			vertices[3] = -a;
			vertices[4] = d;
			
			vertices[5] = 0f;
			
			vertices[6] = c;
			vertices[7] = -b;
			
			vertices[8] = 0f;
			
			vertices[9] = c;
			vertices[10] = d;
			
			vertices[11] = 0f;


		}
		
		public void Render(ref Matrix4 viewproj_mat)
		{	
			Matrix4 trans = Mathematics.Translate(ref pos);
			Matrix4 matrix = viewproj_mat *trans*rotate_mat;
			graphics.SetShaderProgram(shaderProgram);
			
			vertexbuffer.SetVertices(0 , vertices);
			vertexbuffer.SetVertices(1 , texcoords);
			vertexbuffer.SetVertices(2 , colors);
			vertexbuffer.SetIndices(indices);
			graphics.SetVertexBuffer(0 , vertexbuffer);
			graphics.SetTexture(0 ,texture);
			shaderProgram.SetUniformValue(0 , ref matrix);
			// Draws the four vertices as a strip with one call.
			graphics.DrawArrays(DrawMode.TriangleStrip , 0 , 4);
		
		}
	
    }
}
