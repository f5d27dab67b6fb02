/*
 * Draws a static black bar across the top of the screen: one 32x32 black cut stretched 60 by 2.5
 * times, centred horizontally at y 40. Nothing changes it after construction, and Render draws it
 * before the actor's children.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace MelnoVia
{	
	public class Ingame_Blackbar : Actor
	{
		private Sce.PlayStation.Core.Graphics.Texture2D		black_tex;
		private MelnoVia.Core.Sprite		black_spri;
		
		public override void Term()
		{
			this.black_tex.Dispose();
			black_spri.term();
			base.Term();
		}
		
		public Ingame_Blackbar( string name ) : base(name)
		{
			black_tex = new Texture2D("/Application/images/ingame/black.png",false );
			black_spri = new MelnoVia.Core.Sprite( AppMain.graphics , black_tex);
			black_spri.pos = new Vector2( AppMain.rectScreen.Width * 0.5f , 40f);
			black_spri.SetScale( new Vector2( 60f , 2.5f));
			black_spri.SetTextureCoord( 0 , 0 , 32 , 32 );
			black_spri.update_vertexbuffer();
		}
		
		//描画
		public override void Render()
		{
			black_spri.Render( ref AppMain.screenMatrix );
			base.Render();
		}

	}
}
