/*
 * Runs the end-of-run result screen as an actor. The constructor loads textures, builds ten
 * sprites with fixed positions and three scale tables, three dot sprites from the shared number
 * texture, and a child actor holding six named number readouts, all fully transparent. Nothing
 * updates or draws while Game_status is 0, and Set_gamestatus with any other value starts it. Each
 * Update then turns the data from Set_Resultdata into minutes, seconds, hundredths, distance and
 * score, and eases every sprite toward its show or hide scale according to Show_flag. Opacity
 * comes from how far a sprite's scale is from its show scale, and each label passes that opacity
 * on to its numbers and dots. Term releases everything except the texture borrowed from AppMain.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace MelnoVia
{
	public class Finish_result : Actor
	{
		/// <summary>
		/// Pixel width and height of a texture region to cut.
		/// </summary>
		private struct Int_vec2{
			public int x;
			public int y;
			public Int_vec2( int w,int h)
			{
				x = w;
				y = h;
			}
		}
		/// <summary>
		/// frame_time counts frames, and Update converts it to time at 60 frames per second.
		/// </summary>
		public struct Result_data{
			public uint frame_time;
			public float distance;
			public uint score;
		}
		
		/// <summary>
		/// Indexes Result_spri, Draw_pos and the scale tables, which are ten entries each.
		/// </summary>
		enum SPRITE_LIST
		{
		   BG_SPRI = 0,
		   UP_BLACK_SPRI,
		   DOWN_BLACK_SPRI,
		   FINISH_SPRI,
		   TIME_SPRI,
		   DISTANCE_SPRI,
		   SCORE_SPRI,
		   SLIDE_SPRI,
		   EXIT_SPRI,
		   RETRY_SPRI,
		   MAX_SPRI
		}
		
		/// <summary>
		/// Indexes Result_tex and Cut_size. Both black bars share BLACK_TEX, so from FINISH onward
		/// a sprite's index is its texture's index plus one.
		/// </summary>
		enum TEX_LIST
		{
		   BG_TEX  = 0,
		   BLACK_TEX,
		   FINISH_TEX,
		   TIME_TEX,
		   DISTANCE_TEX,
		   SCORE_TEX,
		   SLIDE_TEX,
		   LEXIT_TEX,
		   RRETRY_TEX,
		   MAX_TEX
		}
		
		private Vector2[]	Draw_pos;
		/// <summary>
		/// Now_scale is the animated scale, and Dest_scale is the target chosen again each frame
		/// from Show_flag.
		/// </summary>
		private Vector2[]	Now_scale,Dest_scale;
		private Vector2[]	Init_scale,Show_scale,Hide_Scale;
		private Int_vec2[]	Cut_size;
		private Texture2D[]	Result_tex;
		private MelnoVia.Core.Sprite[]	Result_spri,Dot_spri;
		private Result_data result_data;
		/// <summary>
		/// Zero keeps the screen inactive: Update and Render do nothing.
		/// </summary>
		private int Game_status;
		private bool Show_flag;
		
		private Actor Result_act;
		/// <summary>
		/// Grows with no limit while the screen is shown, and Update folds it into the 0 to 1 range
		/// for the pulsing slide sprite.
		/// </summary>
		private float slide_alpha;
		
		public void Set_Resultdata(ref Result_data data)
		{
			result_data = data;
		}
		
		public void Set_Showflag( bool val)
		{
			Show_flag = val;
		}
		public bool Get_Showflag()
		{
			return Show_flag;
		}
		
		
		//破棄
		public override void Term()
		{
			// The slide texture is skipped because it belongs to AppMain.
			for(TEX_LIST i=TEX_LIST.BG_TEX;(int)i < (int)TEX_LIST.MAX_TEX ; i++)
			{
				if( i != TEX_LIST.SLIDE_TEX){
					if( this.Result_tex[(int)i] != null ){
						this.Result_tex[(int)i].Dispose();
					}
				}
			}
			for( int i= 0 ; i< (int)SPRITE_LIST.MAX_SPRI ;i++ )
			{
				if( Result_spri[ i ] != null )
				{
					Result_spri[ i ].term();
				}
			}
			// Dot_spri always holds three sprites, all created in the constructor.
			for( int i= 0 ; i< 3 ;i++ )
			{
				Dot_spri[ i ].term();
			}
			// The child actor is marked dead before its own Term runs.
			Result_act.Status = ActorStatus.Dead;
			Result_act.Term();
		}
		
		//ゲームクリアー
		public Finish_result( string name ) : base(name)
		{
			// Screen positions per sprite, most as fractions of the screen size. The lower black
			// bar sits at a fixed y of 448.
			Draw_pos	= new Vector2[]{
				new Vector2( 0,0 ),
				new Vector2( 0,0 ),
				new Vector2( 0 , 448f ),
				new Vector2( AppMain.rectScreen.Width * 0.5f , AppMain.rectScreen.Height * 0.32f ),
				new Vector2( AppMain.rectScreen.Width * 0.23f , AppMain.rectScreen.Height * 0.53f ),
				new Vector2( AppMain.rectScreen.Width * 0.23f , AppMain.rectScreen.Height * 0.63f ),
				new Vector2( AppMain.rectScreen.Width * 0.23f , AppMain.rectScreen.Height * 0.73f ),
				new Vector2( AppMain.rectScreen.Width*0.97f , AppMain.rectScreen.Height*0.5f ),
				new Vector2( AppMain.rectScreen.Width * 0.78f , AppMain.rectScreen.Height * 0.9f ),
				new Vector2( AppMain.rectScreen.Width * 0.92f , AppMain.rectScreen.Height * 0.9f )
			};
			Now_scale = new Vector2[ (int)SPRITE_LIST.MAX_SPRI ];
			Dest_scale = new Vector2[ (int)SPRITE_LIST.MAX_SPRI ];
			// Start scales are 0.3 larger than the show scales on each axis, which makes the
			// elements shrink into place and start at zero opacity.
			Init_scale	= new Vector2[]{
				new Vector2( 30.3f, 18.3f),
				new Vector2( 30.3f, 3.3f),
				new Vector2( 30.3f, 3.3f),
				new Vector2( 1.6f,1.6f ),
				new Vector2( 1.2f,1.2f ),
				new Vector2( 1.2f,1.2f ),
				new Vector2( 1.2f,1.2f ),
				new Vector2( 1.2f,1.2f ),
				new Vector2( 1.2f,1.2f ),
				new Vector2( 1.2f,1.2f )
			};
			Show_scale	= new Vector2[]{
				new Vector2( 30f, 18f),
				new Vector2( 30f, 3f),
				new Vector2( 30f, 3f),
				new Vector2( 1.3f,1.3f ),
				new Vector2( 0.9f,0.9f ),
				new Vector2( 0.9f,0.9f ),
				new Vector2( 0.9f,0.9f ),
				new Vector2( 0.9f,0.9f ),
				new Vector2( 0.7f,0.7f ),
				new Vector2( 0.7f,0.7f )
			};
			// The backgrounds keep their show scales when hidden, so they stay opaque. All other
			// elements shrink to 0.4, which is 0.5 per axis from their show scale and far enough
			// to fade out fully.
			Hide_Scale	= new Vector2[]{
				new Vector2( 30f, 18f),
				new Vector2( 30f, 3f),
				new Vector2( 30f, 3f),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ),
				new Vector2( 0.4f,0.4f ) 
			};
			
			// Indexed by TEX_LIST with nine entries. The background and black textures are cut as
			// 32x32.
			Cut_size = new Int_vec2[]{
				new Int_vec2( 32,32 ),
				new Int_vec2( 32,32 ),
				new Int_vec2( 315,69 ),
				new Int_vec2( 100,42 ),
				new Int_vec2( 231,42 ),
				new Int_vec2( 140,41 ),
				new Int_vec2( 34 , 140 ),
				new Int_vec2( 154 , 91 ),
				new Int_vec2( 154 , 90 )
			};
			
			Result_tex	= new Texture2D[(int)TEX_LIST.MAX_TEX];
			Result_spri	= new MelnoVia.Core.Sprite[ (int)SPRITE_LIST.MAX_SPRI ];
			Dot_spri	= new MelnoVia.Core.Sprite[ 3 ];
			Result_tex[(int)TEX_LIST.BG_TEX]		= new Texture2D("/Application/images/result/BG_COLOR2.png",false);
			Result_tex[(int)TEX_LIST.BLACK_TEX]		= new Texture2D("/Application/images/ingame/black.png",false);
			Result_tex[(int)TEX_LIST.FINISH_TEX]	= new Texture2D("/Application/images/result/Finish_string.png",false);
			Result_tex[(int)TEX_LIST.DISTANCE_TEX]	= new Texture2D("/Application/images/result/Distance_string.png",false);
			Result_tex[(int)TEX_LIST.SCORE_TEX]		= new Texture2D("/Application/images/ingame/text/Score_string.png",false);
			Result_tex[(int)TEX_LIST.TIME_TEX]		= new Texture2D("/Application/images/ingame/text/Time_string.png",false);
			// Borrowed from AppMain, so Term skips disposing it.
			Result_tex[(int)TEX_LIST.SLIDE_TEX]		= AppMain.Slide_tex;
			Result_tex[(int)TEX_LIST.LEXIT_TEX]		= new Texture2D("/Application/images/result/Exit_but.png",false);
			Result_tex[(int)TEX_LIST.RRETRY_TEX]	= new Texture2D("/Application/images/result/Retry_but.png",false);
			
			
			//背景スプライト
			for( SPRITE_LIST i = SPRITE_LIST.BG_SPRI ;i <= SPRITE_LIST.DOWN_BLACK_SPRI ; i ++)
			{
				if( i == SPRITE_LIST.BG_SPRI)
				{
					Result_spri[(int)i] = new MelnoVia.Core.Sprite( AppMain.graphics , Result_tex[(int)TEX_LIST.BG_TEX] );
					Result_spri[(int)i].SetTextureCoord( 0,0, (uint)Cut_size[(int)TEX_LIST.BG_TEX].x , (uint)Cut_size[(int)TEX_LIST.BG_TEX].y);
				}else
				{
					Result_spri[(int)i] = new MelnoVia.Core.Sprite( AppMain.graphics , Result_tex[(int)TEX_LIST.BLACK_TEX] );
					Result_spri[(int)i].SetTextureCoord( 0,0, (uint)Cut_size[(int)TEX_LIST.BLACK_TEX].x , (uint)Cut_size[(int)TEX_LIST.BLACK_TEX].y);					
				}
				Result_spri[(int)i].center = new Vector2( 0.0f , 0.0f );
			}
			
			//FINISH文字
			for( int i = (int)SPRITE_LIST.FINISH_SPRI ;i <= (int)SPRITE_LIST.RETRY_SPRI ; i ++)
			{
				// i-1 maps a sprite to its texture because the two black bars share one texture,
				// so SCORE_SPRI 6 uses SCORE_TEX 5.
				Result_spri[i] = new MelnoVia.Core.Sprite( AppMain.graphics , Result_tex[i-1] );
				Result_spri[i].SetTextureCoord( 0,0, (uint)Cut_size[i-1].x , (uint)Cut_size[i-1].y);
				// The time, distance and score labels are anchored at their left edge and
				// vertically centered.
				if( i >= (int)SPRITE_LIST.TIME_SPRI && i <= (int)SPRITE_LIST.SCORE_SPRI )
				{
					Result_spri[i].SetCenter( new Vector2( 0.0f , 0.5f));
				}
			}
			
			// Every sprite starts at its start scale with zero opacity. Update later eases it from
			// there.
			for( int i = 0 ; i < (int)SPRITE_LIST.MAX_SPRI ; i ++)
			{
				Result_spri[i].pos = Draw_pos[i];
				Now_scale[i] = Init_scale[i];
				Result_spri[i].SetScale( Now_scale[i] );
				Result_spri[i].SetColor( 1.0f , 1.0f , 1.0f , 0.0f );
				Result_spri[i].update_vertexbuffer();
			}
			
			for( int i = 0 ; i < 3 ; i ++)
			{
				Dot_spri[i] = new MelnoVia.Core.Sprite( AppMain.graphics , AppMain.Number_tex );
			}
			
			// All three dots are cut from the number texture: the first as a 32x32 cell, the other
			// two as a 32x16 strip starting at y 16.
			Dot_spri[0].SetTextureCoord( 320 , 0 , 32 , 32 );
			Dot_spri[1].SetTextureCoord( 320 , 16 , 32 , 16 );
			Dot_spri[2].SetTextureCoord( 320 , 16 , 32 , 16 );
			
			// Update and the alpha setup below find the readouts by these names, so the names must
			// match.
			Result_act = new Actor( "Result_Act" );
			Result_act.AddChild( new Print_number("M_TIME" , 2 , new Vector2( AppMain.rectScreen.Width * 0.66f , AppMain.rectScreen.Height * 0.533f) , 1.0f , true));
			Dot_spri[0].pos = new Vector2( AppMain.rectScreen.Width * 0.677f , AppMain.rectScreen.Height*0.53f);
			Result_act.AddChild( new Print_number("S_TIME" , 2 , new Vector2( AppMain.rectScreen.Width * 0.72f , AppMain.rectScreen.Height * 0.533f) , 1.0f , true));
			Dot_spri[1].pos = new Vector2( AppMain.rectScreen.Width * 0.736f , AppMain.rectScreen.Height*0.558f);
			Result_act.AddChild( new Print_number("Mi_TIME" , 2 , new Vector2( AppMain.rectScreen.Width * 0.765f , AppMain.rectScreen.Height * 0.54f) , 0.7f , true));
			
			Result_act.AddChild( new Print_number("DISTANCE" , 6 , new Vector2( AppMain.rectScreen.Width * 0.764f , AppMain.rectScreen.Height * 0.634f) , 1.0f , true));
			Dot_spri[2].pos = new Vector2( AppMain.rectScreen.Width * 0.78f , AppMain.rectScreen.Height*0.659f);
			Result_act.AddChild( new Print_number("M_DISTANCE" , 2 , new Vector2( AppMain.rectScreen.Width * 0.809f , AppMain.rectScreen.Height * 0.64f) , 0.7f , true));
			
			Result_act.AddChild( new Print_number("SCORE" , 7 , new Vector2( AppMain.rectScreen.Width * 0.79f , AppMain.rectScreen.Height * 0.73f) , 1.0f , true));
			
			((Print_number)Result_act.Search("M_TIME")).SetAlpha( 0.0f );
			((Print_number)Result_act.Search("S_TIME")).SetAlpha( 0.0f );
			((Print_number)Result_act.Search("Mi_TIME")).SetAlpha( 0.0f );
			((Print_number)Result_act.Search("DISTANCE")).SetAlpha( 0.0f );
			((Print_number)Result_act.Search("M_DISTANCE")).SetAlpha( 0.0f );
			((Print_number)Result_act.Search("SCORE")).SetAlpha( 0.0f );
			
			for(int i = 0 ; i < 3; i ++)
			{
				Dot_spri[i].SetColor( 1.0f , 1.0f , 1.0f , 0.0f );
				Dot_spri[i].update_vertexbuffer();
			}
			Show_flag = true;
			Game_status = 0;
			slide_alpha = 0.0f;
		}
		
		public void Set_gamestatus( int val )
		{
			Game_status = val;
		}
		
		//更新
		public override void Update()
		{
			if( Game_status != 0)
			{
				Print_number m_num   = ((Print_number)Result_act.Search("M_TIME"));
				Print_number s_num   = ((Print_number)Result_act.Search("S_TIME"));
				Print_number mi_num  = ((Print_number)Result_act.Search("Mi_TIME"));
				Print_number dis_num = ((Print_number)Result_act.Search("DISTANCE"));
				Print_number mdis_num= ((Print_number)Result_act.Search("M_DISTANCE"));
				Print_number sco_num = ((Print_number)Result_act.Search("SCORE"));
				// m_time is in milliseconds. For frame_time 3723 it is 62050, which gives a
				// hundredths value of 6205, seconds of 62 % 60 = 2 and minutes of 62 / 60 = 1.
				float m_time = (float)result_data.frame_time * 1000 / 60;
				mi_num.SetNum( (uint)m_time / 10 );
				
				s_num.SetNum( ( result_data.frame_time / 60 ) % 60);
				m_num.SetNum( ( result_data.frame_time / 60 ) / 60 );
				// Splits the distance into its whole and fractional parts, so 123.456 shows 123
				// and then 45 after the dot.
				float dubun   = result_data.distance - FMath.Floor( result_data.distance ) ;
				dis_num.SetNum( (uint)result_data.distance );
				mdis_num.SetNum( (uint)(dubun * 100 ) );
				sco_num.SetNum( result_data.score );
				
				for(int i = 0 ; i < (int)SPRITE_LIST.MAX_SPRI ; i++)
				{
					if( Show_flag)
					{
						Dest_scale[i] = Show_scale[i];
					}else
					{
						Dest_scale[i] = Hide_Scale[i];
					}
					// dest drives the scale easing toward the target, while sabun measures the
					// distance from the show scale and sets opacity.
					Vector2 dest  = Dest_scale[i] -  Now_scale[i];
					Vector2 sabun = Show_scale[i] -  Now_scale[i];
					float length = sabun.Length();
					// Opacity is 1 minus the distance over 0.3, clamped at zero. From the start
					// offset of 0.3 per axis the distance is 0.424, so opacity starts at 0. After
					// two frames the distance is 0.271, which gives about 0.1.
					float alp = length / 0.3f;
					if( alp > 1)
					{
						alp = 1;
					}
					alp = 1 - alp;
					// While shown, the slide sprite pulses by mirroring a growing counter between 0
					// and 1, instead of following its scale.
					if( Show_flag && i == (int)SPRITE_LIST.SLIDE_SPRI )
					{
						slide_alpha += 0.045f;
						alp = FMath.Mirror( slide_alpha , 0.0f , 1.0f );
					}
					//数字
					if( i == (int)SPRITE_LIST.TIME_SPRI )
					{
						mi_num.SetAlpha( alp );
						s_num.SetAlpha( alp );
						m_num.SetAlpha( alp );
						Dot_spri[0].SetColor( 1.0f , 1.0f , 1.0f , alp);
						Dot_spri[1].SetColor( 1.0f , 1.0f , 1.0f , alp);
					}else if( i == (int)SPRITE_LIST.DISTANCE_SPRI)
					{
						dis_num.SetAlpha( alp );
						mdis_num.SetAlpha( alp );
						Dot_spri[2].SetColor( 1.0f , 1.0f , 1.0f , alp);
					}else if( i == (int)SPRITE_LIST.SCORE_SPRI )
					{
						sco_num.SetAlpha( alp );
					}
					// Closes 20% of the remaining gap each frame, so the gap shrinks by a factor
					// of 0.8 per frame.
					Now_scale[i] += dest * 0.2f;
					Result_spri[i].SetScale( Now_scale[i] );
					Result_spri[i].SetColor( 1.0f , 1.0f , 1.0f , alp );
					Result_spri[i].update_vertexbuffer();
				}
				// Advances the number readouts after their opacity has been set for this frame.
				Result_act.Update();
			}
		}
		
		//描画
		public override void Render()
		{
			// Draws in SPRITE_LIST order with the backgrounds first, then the dots, then the
			// numbers last.
			if( Game_status != 0)
			{
				for(int i = 0 ; i < (int)SPRITE_LIST.MAX_SPRI ; i++)
				{
					Result_spri[i].Render( ref AppMain.screenMatrix );
				}
				for( int i = 0 ; i < 3 ; i ++)
				{
					Dot_spri[i].Render( ref AppMain.screenMatrix );
				}
				Result_act.Render();
			}
		}
	}
}
