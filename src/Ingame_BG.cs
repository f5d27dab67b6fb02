/*
 * Draws one full-screen background sprite in screen space behind the actor's children. Stage 3
 * uses the black texture and every other stage uses the background colour texture. The sprite is
 * built once and only redrawn afterwards.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace MelnoVia
{	
	public class Ingame_BG : Actor
	{
		private Sce.PlayStation.Core.Graphics.Texture2D		bg_textures;
		private MelnoVia.Core.Sprite		bg_sprites;
		
		public override void Term()
		{
			this.bg_textures.Dispose();
			bg_sprites.term();
			base.Term();
		}
		
		public Ingame_BG( string name , int stage_num) : base(name)
		{
			if( stage_num == 3 )
			{
				bg_textures = new Texture2D("/Application/images/ingame/black.png",false );
			}else
			{
				bg_textures = new Texture2D("/Application/images/backcolor.png",false );
			}
			
			bg_sprites = new MelnoVia.Core.Sprite( AppMain.graphics , bg_textures );
			bg_sprites.pos = new Vector2( AppMain.rectScreen.Width * 0.5f , AppMain.rectScreen.Height * 0.5f );
			// A 32x32 cut stretched 60 by 20 times, centred on screen, is large enough to fill the
			// screen.
			bg_sprites.SetScale( new Vector2( 60f , 20f ));
			bg_sprites.SetTextureCoord( 0 , 0 , 32 , 32 );
			
			// Built once here, because nothing in Update changes the sprite.
			bg_sprites.update_vertexbuffer();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override void Render()
		{
			bg_sprites.Render( ref AppMain.screenMatrix );
			base.Render();
		}

	}
}
