/*
 * A full-screen black overlay actor whose alpha moves 0.05 per Update, toward 1 for a fade-out or
 * toward 0 for a fade-in, and sets a done flag at the end. Setflag reverses direction and clears
 * that flag only when the direction actually changes.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace MelnoVia
{
	public class Fade_func : Actor
	{
		Texture2D tex;
		MelnoVia.Core.Sprite spri;
		
		float alpha;
		
		bool Is_out;
		
		bool is_done;
		
		public override void Term ()
		{
			tex.Dispose();
			spri.term();
			base.Term ();
		}
		
		public Fade_func (string name , bool is_out) : base(name){
			tex = new Texture2D("/Application/images/ingame/black.png",false);
			spri = new MelnoVia.Core.Sprite(AppMain.graphics,tex);
			Is_out = is_out;
			is_done = false;
			
			spri.SetCenter(0,0);
			spri.SetScale(new Vector2(30f,20f));
			spri.SetTextureCoord(0,0,32,32);
			spri.pos = new Vector2(0f,0f);
			if(Is_out == true){
				alpha = 0f;
			}else{
				alpha = 1f;
			}
		}
		
		public void Setflag(bool is_fadeout)
		{
		if(Is_out!=is_fadeout)
		{
			Is_out = is_fadeout;
			is_done =false;
		}
		}
		
		protected void out_func(){
			// From 0 it takes about 20 steps; the Update after alpha reaches or passes 1 clamps it
			// and reports done.
			if(alpha<1){
			alpha += 0.05f;
			}else{
				is_done =true;
				alpha =1f;
			}
		}
		
		protected void in_func(){
			if(alpha>0){
				alpha -= 0.05f;
			}else{
				is_done =true;
				alpha = 0f;
			}
		}
		public bool doneflag(){
			return is_done;
		}
		public  override void Update ()
		{
			if(Is_out == true){
				out_func();
			}else{
				in_func();
			}
			spri.SetColor(0 , 0f , 0f ,alpha);
			spri.update_vertexbuffer();
			base.Update ();
		}
		
		public override void Render ()
		{
			// Skipping at zero alpha avoids drawing a fully clear quad.
			if(alpha > 0)
			spri.Render(ref AppMain.screenMatrix);
			base.Render ();
		}
		
	}
}
