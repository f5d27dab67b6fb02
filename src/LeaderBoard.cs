/*
 * Shows a stage's five best scores as rows that slide in from the right while shown and back out
 * while hidden, with a title, a reset button, a pulsing slide hint and a "new" marker fading
 * alongside. The constructor builds the sprites and five Print_number children and fills them from
 * this stage's slice of the save data. Set_Showflag drives Update, which staggers each row's
 * target, eases the numbers toward it and derives every alpha and scale from each row's distance
 * to its shown position. Scores given to Set_Rankscore replace the shown ones once the last row
 * has nearly arrived.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

using MelnoVia.Core;

namespace MelnoVia
{
	public class LeaderBoard : Actor
	{
		private enum LEADERBOAR_TEXLIST :int {
			TITLE_TEX = 0,
			NUMBER_TEX = 1,
			RESET_TEX = 2,
			NEW_TEX = 3,
			MAX_TEX = 4,
		};

		Texture2D[] Tex_list = new Texture2D[(int)LEADERBOAR_TEXLIST.MAX_TEX];
		private Sprite Title_spri;
		private Sprite Reset_spri;
		private Sprite Slide_spri;
		private Sprite Newstring_spri;
		/// <summary>
		/// Loops over rows use Rank_spri.Length but the save-data loops use a literal 5, so both
		/// must stay equal.
		/// </summary>
		private Sprite[] Rank_spri = new Sprite[5];
		private Actor leaderboard_actor;

		/// <summary>
		/// saved_data is what the rows display; new_data holds scores staged by Set_Rankscore until
		/// Update swaps them in.
		/// </summary>
		Game_Utility.SAVE_DATA[] saved_data = new Game_Utility.SAVE_DATA[5];
		Game_Utility.SAVE_DATA[] new_data = new Game_Utility.SAVE_DATA[5];

		/// <summary>
		/// Per row, Destination_pos is the current target X, Show_pos the on-screen X and Init_pos
		/// the off-screen X where rows start and return.
		/// </summary>
		float[] Destination_pos = new float[5];
		float[] Show_pos = new float[5];
		float[] Init_pos = new float[5];
		float[] Scale = new float[5];
		/// <summary>
		/// Fractional cursor whose integer part picks the row whose target switches this frame;
		/// stepping 0.1 per frame while showing starts each row about ten frames after the previous
		/// one.
		/// </summary>
		float Moved_num = 0.0f;
		int Stage_num = 0;
		bool Show_flag = false;
		float Slide_alpha = 0.0f;
		float New_alpha = 0.0f;
		/// <summary>
		/// -1 means no new record, and Render then skips the marker.
		/// </summary>
		int New_recordnum = 0;

		public LeaderBoard (string name, int stage_num, Game_Utility.SAVE_DATA[] init_savedata) : base (name)
		{
			leaderboard_actor = new Actor ("Leader_board");

			Tex_list[(int)LEADERBOAR_TEXLIST.TITLE_TEX] = new Texture2D ("/Application/images/result/Leader_board.png", false);
			Tex_list[(int)LEADERBOAR_TEXLIST.NUMBER_TEX] = new Texture2D ("/Application/images/result/Rank_name.png", false);
			Tex_list[(int)LEADERBOAR_TEXLIST.RESET_TEX] = new Texture2D ("/Application/images/result/LR_Reset.png", false);
			Tex_list[(int)LEADERBOAR_TEXLIST.NEW_TEX] = new Texture2D ("/Application/images/result/New_string.png", false);

			Title_spri = new Sprite (AppMain.graphics, Tex_list[(int)LEADERBOAR_TEXLIST.TITLE_TEX]);
			Reset_spri = new Sprite (AppMain.graphics, Tex_list[(int)LEADERBOAR_TEXLIST.RESET_TEX]);
			Slide_spri = new Sprite (AppMain.graphics, AppMain.Slide_tex);
			Newstring_spri= new Sprite (AppMain.graphics, Tex_list[(int)LEADERBOAR_TEXLIST.NEW_TEX]);

			for (int i = 0;i < Rank_spri.Length;i++) {
				Rank_spri[i] = new Sprite (AppMain.graphics, Tex_list[(int)LEADERBOAR_TEXLIST.NUMBER_TEX]);
			}

			Reset_spri.pos = new Vector2(AppMain.rectScreen.Width * 0.84f, AppMain.rectScreen.Height * 0.9f);
			Reset_spri.SetTextureCoord(0, 0, 210, 94);
			Reset_spri.SetColor(1.0f, 1.0f, 1.0f, 1.0f);
			Reset_spri.update_vertexbuffer();

			Title_spri.pos = new Vector2(AppMain.rectScreen.Width * 0.24f, AppMain.rectScreen.Height * 0.5f);
			Title_spri.SetTextureCoord(0, 0, 245, 33);
			Title_spri.SetScale(new Vector2(1.3f, 1.3f));
			Title_spri.SetColor(1.0f, 1.0f, 1.0f, 1.0f);
			Title_spri.update_vertexbuffer();

			Newstring_spri.pos = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height * 0.5f);
			Newstring_spri.SetTextureCoord(0, 0, 82, 52);
			Newstring_spri.SetScale(new Vector2(0.4f, 0.4f));
			Newstring_spri.SetColor(1.0f, 1.0f, 1.0f, 0.0f);
			Newstring_spri.update_vertexbuffer();

			Slide_spri.pos = new Vector2(AppMain.rectScreen.Width * 0.03f, AppMain.rectScreen.Height * 0.5f);
			Slide_spri.SetTextureCoord(0, 0, 34, 140);
			Slide_spri.SetScale(new Vector2(0.9f, 0.9f));
			Slide_spri.SetColor(1.0f, 1.0f, 1.0f, 0.0f);
			Slide_spri.update_vertexbuffer();


			for (int i = 0;i < Rank_spri.Length;i++) {
				Rank_spri[i].pos = new Vector2(AppMain.rectScreen.Width * 0.5f + i * 45.0f, AppMain.rectScreen.Height * 0.27f + i * 64.0f);
				// The rank texture holds 31-pixel-high strips, and row 2 reads the one starting at
				// y 62.
				Rank_spri[i].SetTextureCoord(0, (uint)(i * 31), 64, 31);
				Scale[i] = 0;
			}

			Moved_num = 0;

			for (int i = 0;i < Rank_spri.Length;i++) {
				Show_pos[i] = AppMain.rectScreen.Width * 0.7f + i * 45.0f;
				Init_pos[i] = AppMain.rectScreen.Width * 1.3f + i * 52.0f;
				Destination_pos[i] = Init_pos[i];
				// Update and the constructor find these children by the names "1_score" to
				// "5_score".
				leaderboard_actor.AddChild(new Print_number(i + 1 + "_score", 7, new Vector2(Init_pos[i],AppMain.rectScreen.Height * 0.277f + i * 64.0f),0.8f ,true));
			}

			Show_flag = false;
			Stage_num = stage_num;

			for (int i = 0;i < 5;i++) {
				// init_savedata holds five entries per stage, so stage 2 reads indexes 10 to 14.
				saved_data [i] = init_savedata [Stage_num * 5 + i];
			}


			for (int i = 0;i < 5;i++) {
				Print_number number = (Print_number)leaderboard_actor.GetActor (i+1 + "_score");
				number.SetNum (saved_data [i].m_score);
			}

			New_recordnum = -1;
		}
	
		public override void Term ()
		{
			for (int i = 0;i < (int)LEADERBOAR_TEXLIST.MAX_TEX;i++) {
				if (Tex_list [i] != null) {
					Tex_list [i].Dispose ();
				}
			}

			for (int i = 0;i < Rank_spri.Length;i++) {
				Rank_spri [i].term ();
			}

			Title_spri.term ();
			leaderboard_actor.Status = ActorStatus.Dead;
			leaderboard_actor.Term ();
			Slide_spri.term ();
			Reset_spri.term ();
			Newstring_spri.term ();
		
			base.Term ();
		}

		public void Set_Rankscore (Game_Utility.SAVE_DATA[] val)
		{
			for (int i = 0;i < 5;i++) {
				// Nothing changes on screen until Update copies these into saved_data.
				new_data [i] = val [Stage_num * 5 + i];
			}
		}

		public void Set_StageNum (int i)
		{
			Stage_num = i;
		}

		public void Set_Showflag (bool val)
		{
			Show_flag=val;
		}

		public void Set_Newrecordnum (int num)
		{
			New_recordnum = num;
		}

		public override void Update ()
		{
		
			if (Show_flag) {
				// The cursor climbs just past 4 and is clamped back to 4, so the index never
				// passes the last row.
				Destination_pos [(int)Moved_num] = Show_pos [(int)Moved_num];
				if (Moved_num <= 4)
					Moved_num += 0.1f;
				else
					Moved_num = 4;

			} else {
				// Hiding switches targets back from the last row down, three times faster; a
				// cursor of -0.2 still truncates to index 0 before it is clamped.
				Destination_pos [(int)Moved_num] = Init_pos [(int)Moved_num];
				if (Moved_num >= 0)
					Moved_num -= 0.3f;
				else
					Moved_num = 0;

			}
		
			for (int i = 0;i < Rank_spri.Length;i++) {
				Print_number number = (Print_number)leaderboard_actor.GetActor (i+1 + "_score");
				Vector2 pos = number.GetPos ();
				// Each frame covers a share of the remaining distance: 22 percent moving left into
				// view and 12 percent moving out, so a row 576 pixels away moves about 127 on the
				// first frame.
				float distance = Destination_pos [i] - pos.X;
				if (distance < 0) {
					pos.X += distance * 0.22f;
				} else
					pos.X += distance * 0.12f;

				number.SetPos (pos);
			
				// Alpha and scale fall from 1 at the shown position to 0 at 200 pixels or more; 50
				// pixels away gives 0.75.
				float scale = FMath.Abs (Show_pos [i] - pos.X) / 200;
				if (scale > 1)
					scale = 1;
				scale=1-scale;
				number.SetNum (saved_data[i].m_score);
				number.SetAlpha (scale);
				Rank_spri [i].SetColor (1.0f, 1.0f, 1.0f, scale);

				if (Show_flag) {
					// The title, reset and hint follow row 0 while showing and the last row while
					// hiding, which in each case is the row the cursor moves first.
					if (i == 0) {
						Title_spri.SetScale (new Vector2 (scale * 1.4f, scale * 1.4f));
						Title_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Title_spri.update_vertexbuffer ();

						Reset_spri.SetScale (new Vector2 (scale * 0.7f, scale * 0.7f));
						Reset_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Reset_spri.update_vertexbuffer ();
					
						// Slide_alpha keeps growing, and Mirror folds it into 0..1 so the hint
						// pulses.
						Slide_alpha += 0.045f;
						float slide_a = FMath.Mirror (Slide_alpha, 0.0f, 1.0f);
						Slide_spri.SetColor (1.0f, 1.0f, 1.0f, slide_a);
						Slide_spri.SetScale (new Vector2 (-scale * 0.9f, scale * 0.9f));
						Slide_spri.update_vertexbuffer ();
					} else if (i == Rank_spri.Length - 1) {

						// Above 0.95 the last row is within 10 pixels of its place, so staged
						// scores appear only after the board has slid in.
						if (scale > 0.95f) {
							for (int j = 0;j < 5;j++) {
								saved_data [j]= new_data [j];
							}

						}
					}

					if (i == New_recordnum) {
						New_alpha += 0.06f;
						float new_a = FMath.Mirror (New_alpha, 0.0f, 1.0f);
						// The marker sits 9 pixels right of its row and slightly above it.
						Newstring_spri.pos.X = Show_pos [New_recordnum] + 9;
						Newstring_spri.pos.Y = AppMain.rectScreen.Height * 0.241f + New_recordnum * 64.0f;
						Newstring_spri.SetColor (1.0f, 1.0f, 1.0f, new_a);
						Newstring_spri.SetScale (new Vector2 (scale * 0.4f, scale * 0.4f));
						Newstring_spri.update_vertexbuffer ();
					}
			
				} else {
					if (i == Rank_spri.Length - 1) {
						Title_spri.SetScale (new Vector2 (scale * 1.4f, scale * 1.4f));
						Title_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Title_spri.update_vertexbuffer ();

						Reset_spri.SetScale (new Vector2 (scale * 0.7f, scale * 0.7f));
						Reset_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Reset_spri.update_vertexbuffer ();

						Slide_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Slide_spri.SetScale (new Vector2 (-scale * 0.7f, scale * 0.7f));
						Slide_spri.update_vertexbuffer ();
					}
					// While hiding, the marker takes its row's scale as alpha so it leaves with
					// that row.
					if (i == New_recordnum) {
						Newstring_spri.SetScale (new Vector2 (scale * 0.4f, scale * 0.4f));
						Newstring_spri.SetColor (1.0f, 1.0f, 1.0f, scale);
						Newstring_spri.update_vertexbuffer ();
					}
				}

				Rank_spri [i].update_vertexbuffer ();
			}
		

			leaderboard_actor.Update ();
		}

		public override void Render ()
		{
			Title_spri.Render (ref AppMain.screenMatrix);
			Reset_spri.Render (ref AppMain.screenMatrix);
			Slide_spri.Render (ref AppMain.screenMatrix);
			for (int i = 0;i < Rank_spri.Length;i++) {
				Rank_spri [i].Render (ref AppMain.screenMatrix);
			}
		
			leaderboard_actor.Render ();
			if(New_recordnum>-1)
			Newstring_spri.Render (ref AppMain.screenMatrix);
		}
	}
}
