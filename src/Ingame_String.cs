/*
 * Draws the fixed in-game heading labels. It loads four textures and wraps each in a sprite with a
 * position, scale and texture sub-rectangle, then builds every vertex buffer once in the
 * constructor. Each frame it renders all four sprites before the base Actor renders, and Term
 * disposes the textures and sprites.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using MelnoVia.Core;

  


namespace MelnoVia{
	public class Ingame_String : Actor{

		/// <summary>
		/// Values double as indices into both arrays; MAX_STRING is the count, so a new label must
		/// be added before it.
		/// </summary>
		private enum String_type{	//テキストのタイプ
			Score =0,
			Combo,
			Time,
			Colon,
			MAX_STRING
		};


		private Texture2D[] string_tex = new Texture2D[(int)String_type.MAX_STRING];	//テクスチャ
		private Sprite[] string_spri = new Sprite[(int)String_type.MAX_STRING];	//スプライト

		public override void Term(){
			for(int i =0; i< (int)String_type.MAX_STRING; i++){
				string_tex[i].Dispose();
				string_spri[i].term();

			}
			base.Term();
		}


		public Ingame_String(string name):base(name){

			string_tex[(int)String_type.Score] = new Texture2D("/Application/images/ingame/text/Score_string.png",false);
			string_tex[(int)String_type.Combo] = new Texture2D("/Application/images/ingame/text/Combo_string.png",false);
			string_tex[(int)String_type.Time] = new Texture2D("/Application/images/ingame/text/Time_string.png",false);
			string_tex[(int)String_type.Colon] = new Texture2D("/Application/images/ingame/text/Number_string.png",false);


			// The loop stops before Colon, so only the three heading labels share top-left
			// centring and the 0.6 scale. The Colon sprite is built separately below with a 0.8
			// scale and no SetCenter call.
			for(int i =(int)String_type.Score; i< (int)String_type.Colon; i++){
				string_spri[i] = new Sprite(AppMain.graphics,string_tex[i]);		
				string_spri[i].SetCenter(0,0);	
				string_spri[i].SetScale(new Vector2(0.6f,0.6f));
			}


			string_spri[(int)String_type.Score].pos = new Vector2(15,10);
			string_spri[(int)String_type.Score].SetTextureCoord(0,0,140,41);
			
			string_spri[(int)String_type.Combo].pos = new Vector2(420,10);
			string_spri[(int)String_type.Combo].SetTextureCoord(0,0,144,42);
			
			string_spri[(int)String_type.Time].pos = new Vector2(720,10);
			string_spri[(int)String_type.Time].SetTextureCoord(0,0,100,42);

			string_spri[(int)String_type.Colon] = new Sprite(AppMain.graphics,string_tex[(int)String_type.Colon]);
			string_spri[(int)String_type.Colon].SetScale(new Vector2(0.8f,0.8f));
			string_spri[(int)String_type.Colon].pos = new Vector2(795,76);
			string_spri[(int)String_type.Colon].SetTextureCoord(320,16,32,32);

			// Runs only after all four sprites have their final position, scale and texture
			// coordinates, so each vertex buffer reflects those settings.
			for(int i =(int)String_type.Score; i< (int)String_type.MAX_STRING; i++)
				string_spri[i].update_vertexbuffer();

		}

		public override void Render(){
			for(int i = 0; i< (int)String_type.MAX_STRING; i++){
				string_spri[i].Render(ref AppMain.screenMatrix);

			}
			base.Render();
		}

	}

}
