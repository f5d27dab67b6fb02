/*
 * Runs one play session of the stage chosen by AppMain.stage_number. Load builds one actor tree
 * with background, camera, map, enemies, ninja, HUD numbers, result and leaderboard panels and a
 * fade, and Init starts the music. Each Update looks the main actors up by name, aims the camera
 * from the ninja's motion and hands cross-references to the children before updating the tree. It
 * then handles the boss-kill sequence, final score, leaderboard insertion and HUD numbers. Render
 * draws the tree and, once the run has ended, turns R or L on the visible result page into a fade
 * and a scene change.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;

using Sce.PlayStation.Core.Audio;

using MelnoVia.Core;
using static MelnoVia.Core.Mathematics;


namespace MelnoVia{
	public class  INGAME_SCENE : GameScene{

		/// <summary>
		/// Root of every actor in the scene. Update and Render find children by the names given in
		/// Load and cast them, so a renamed or retyped child breaks those lookups.
		/// </summary>
		Actor Ingame_act;
		/// <summary>
		/// Frames counted while Game_stats is 0; the HUD conversions below assume 60 updates per
		/// second.
		/// </summary>
		private uint timer = 0;

		public Game_Utility.MAP_DATA Map_data; 

		Ninja ninja_act;

		/// <summary>
		/// Frames left in the boss-kill camera sequence, counted down from 70 once Killed_Boss is
		/// set. Reaching 0 moves the camera to the boss and opens the result.
		/// </summary>
		int movie_time; //演出タイム
	
		public float Game_Speed;//ゲームスピード
		private bool is_zan;

		private bool is_newrecord;	//高得点更新中かどうか

		/// <summary>
		/// Reset in Init and set after the first leaderboard check, so a finished run is inserted
		/// at most once per Init.
		/// </summary>
		private bool is_savetrigger;	//何回も保存処理は行わない

		private int newrecord_time;	//更新記録の表示時間

		private int selected_button =0;//選択するボタンが押されたかどうか

		//サウンドプレイヤーなど
		Bgm ingame_bgm;
		BgmPlayer bgm_player;
		Sound select_se;	//選択音
		SoundPlayer select_player;

		//常時平均算出クラス
		Arithmetical averg;

		//fps描写用
		Arithmetical fpsave;

		int scorereset_cnt = 0;	//スコアをリセットする際にボタンを押してる時間を算出する

		/// <summary>
		/// Five scores for each of five stages: stage s uses indices s*5 to s*5+4, kept in
		/// descending rank order by the insertion in Update.
		/// </summary>
		Game_Utility.SAVE_DATA[] saved_data = new Game_Utility.SAVE_DATA[25];

		public INGAME_SCENE () : base(){

		}


		public override void  Load(){
			// Counts loading steps; Load raises it four times, after the background, the camera,
			// the save read and the ninja setup.
			AppMain.load_param=0;
			

			//サウンドデータの読み込みと保存
			ingame_bgm = new Bgm("/Application/sounds/BGM/ingame_bgm.mp3");
			bgm_player = ingame_bgm.CreatePlayer();
			bgm_player.Loop = true;

			select_se = new Sound("/Application/sounds/SE/ok.wav");
			select_player = select_se.CreatePlayer();

			newrecord_time = 30;
			is_newrecord =false;

			is_zan =false;

			movie_time = 70;

			Game_Speed = 1.0f;
			
			//ゲーム画面のアクターを生成
			Ingame_act = new Actor("In_game");
	
			//背景の生成
			Ingame_act.AddChild(new Ingame_BG("Ingame_BG",AppMain.stage_number));
			AppMain.load_param++;

			//カメラの生成
			Vector3 camera_pos = new Vector3(-2.0f,10.0f,60.0f);
			Ingame_act.AddChild(new Camera_3D("Camera_3D",ref camera_pos));
			AppMain.load_param++;
			
			
			//mapデータの読み込みまとめ
			switch(AppMain.stage_number){
			case 0:
				Map_data =	Game_Utility.ReadblastninjaMapfile("/Application/datas/MAP_1.txt");   
				break;
			case 1:
				Map_data =	Game_Utility.ReadblastninjaMapfile("/Application/datas/MAP_2.txt");   
				break;
			case 2:
				Map_data =	Game_Utility.ReadblastninjaMapfile("/Application/datas/MAP_3.txt");   
				break;
			case 3:
				Map_data =	Game_Utility.ReadblastninjaMapfile("/Application/datas/MAP_4.txt");   
				break;

			case 4:
				Map_data =	new Game_Utility.MAP_DATA();	//今回は円なので用意するものはなし
				break;
			}

			
			//各クラス間の核となるもの
			Vector3 ninja_pos = new Vector3(0.0f,5.0f,0f);

			//メインのエフェクトの生成
			Ingame_act.AddChild(new BG_Effect("BG_Effect",AppMain.stage_number));

			if(AppMain.stage_number == 0)
				Ingame_act.AddChild(new Inform_Effect("Inform_Effect"));

			else if(AppMain.stage_number == 4)
				Ingame_act.AddChild(new Runmod_inform("Runmod_inform"));

			//マップの生成	クラス間の連携
			Camera_3D camera_act = (Camera_3D)Ingame_act.GetActor("Camera_3D"); 
			Ingame_act.AddChild(new MAP("Map",ref Map_data,AppMain.stage_number,ref camera_act));
			

			//敵の生成	クラス間の連携
			Ingame_act.AddChild(new Enemy_Manager("Enemy_Manager",ref Map_data,AppMain.stage_number));

			Ingame_act.AddChild(new Particle_Manager("Particle_Manager"));

			Ingame_act.AddChild(new Ninja("Ninja",ref ninja_pos,AppMain.stage_number));
			if(AppMain.stage_number==4)
				Ingame_act.AddChild(new Missile_Manager("Missile_Manager"));

			//忍者の生成


			//文字の生成・UI周り
			Ingame_act.AddChild(new Ingame_Blackbar("Blackbar"));
			Ingame_act.AddChild(new Ingame_String("Ingame_String"));
			Ingame_act.AddChild(new Print_number("Score",7,new Vector2(165,58),0.8f,true));
			Ingame_act.AddChild(new Print_number("Million",2,new Vector2(820,60),0.5f,true));
			Ingame_act.AddChild(new Print_number("Second",2,new Vector2(780,58),0.8f,true));

			if(AppMain.stage_number==4)
				Ingame_act.AddChild(new Print_number("Minute",2,new Vector2(730,58),0.8f,true));
			Ingame_act.AddChild(new Print_number("Combo",3,new Vector2(520,58),0.8f,false));
			Ingame_act.AddChild(new Result("Result_menu"));
			// The E_ numbers are the larger end-of-run time and score for stages 0 to 3. They
			// start UpdateOnly, and Update switches them to Action when Game_stats is 2; stage 4
			// uses Finish_result instead.
			if(AppMain.stage_number != 4 ){
				Ingame_act.AddChild(new Print_number("E_Score",7,new Vector2(165,58),1.1f,false));
				Ingame_act.AddChild(new Print_number("E_Million",2,new Vector2(820,60),0.72f,true));
				Ingame_act.AddChild(new Print_number("E_Second",2,new Vector2(780,58),1.1f,true));
	
				Ingame_act.GetActor("E_Score").Status = Actor.ActorStatus.UpdateOnly;
				Ingame_act.GetActor("E_Million").Status = Actor.ActorStatus.UpdateOnly;
				Ingame_act.GetActor("E_Second").Status = Actor.ActorStatus.UpdateOnly;
			}
			else
				Ingame_act.AddChild(new Finish_result("Finish_result"));


			//リーダーボードデータ読み込み	クリアできたらリーダーボードクラスへ
			saved_data = Game_Utility.New_Readdata();
			AppMain.load_param++;

			Ingame_act.AddChild(new LeaderBoard("LeaderBoard",AppMain.stage_number,saved_data));
			// LeaderBoard stays UpdateOnly until the run ends, and New_Record stays Rest until the
			// new-record delay expires.
			Ingame_act.Search("LeaderBoard").Status = Actor.ActorStatus.UpdateOnly;

			//新記録たす
			Ingame_act.AddChild(new New_Record("New_Record"));
			Ingame_act.GetActor("New_Record").Status = Actor.ActorStatus.Rest;

			//フェードの生成
			Ingame_act.AddChild(new Fade_func("Fade_func",false));
	
			selected_button = 0;
		
			timer=0;

			// Cached here because Render reads ninja_act.Game_stats; Update refreshes the
			// reference each frame.
			ninja_act =  ((Ninja)Ingame_act.GetActor("Ninja"));
			ninja_act.SetStageNum(AppMain.stage_number);
			AppMain.load_param++;
			
			
			base.Load();
			Console.WriteLine(AppMain.load_param);
		}


		
		public override void  Init(){
			//平均算出クラスの初期化
			averg = new Arithmetical(10);
			fpsave = new Arithmetical(20);

			scorereset_cnt =0;
			
			is_savetrigger = false;

			bgm_player.Volume = 0.6f;
			bgm_player.Play();
			base.Init();
		}
		public override void  Update(){
			//オブジェクトの更新
			MAP MAP_act = (MAP)Ingame_act.GetActor("Map");
			Camera_3D camera_act = (Camera_3D)Ingame_act.GetActor("Camera_3D");
			Enemy_Manager enemy_manager_act = (Enemy_Manager)Ingame_act.GetActor("Enemy_Manager");
			ninja_act =  ((Ninja)Ingame_act.GetActor("Ninja"));
			Particle_Manager particle_manager_act = (Particle_Manager)Ingame_act.GetActor("Particle_Manager");
			BG_Effect BG_effect_act = (BG_Effect)Ingame_act.GetActor("BG_Effect");
			

			New_Record new_record_act = (New_Record)Ingame_act.GetActor("New_Record");

			LeaderBoard leaderboard_act = (LeaderBoard)Ingame_act.GetActor("LeaderBoard");

			// Scales the ninja's horizontal velocity so that 0.32 maps to 32. For example, a
			// velocity of 0.4 gives 40, which the per-stage clamps below turn into the camera's
			// target angle.
			averg.SetNewvalue((ninja_act.GetVec().X/0.32f)*32);

	
			Vector3 campos;
			float destdeg = averg.GetAverage();
			//カメラ位置をマップによって変更
			if(AppMain.stage_number <= 2){
				campos = new Vector3(ninja_act.GetPos().X+15 , ninja_act.GetPos().Y * 0.11f +8.2f, 60.0f);


				if(destdeg < 32.0f)
					destdeg = 32.0f;
				else if(destdeg > 40.0f)
					destdeg = 40.0f;
				
				
			}
			else if(AppMain.stage_number == 3)
			{
				campos = new Vector3(ninja_act.GetPos().X+15 , ninja_act.GetPos().Y * 0.41f +4.8f, 60.0f);


				if(destdeg < 40.0f)
					destdeg = 40.0f;
				else if(destdeg > 44.0f)
					destdeg = 44.0f;
	
				
			}
			else{
				campos = new Vector3(ninja_act.GetPos().X+16 , ninja_act.GetPos().Y * 0.41f +7.8f, 60.0f);

				if(destdeg < 38.0f)
					destdeg =  38.0f;
				else if(destdeg > 42.0f)
					destdeg = 42.0f;
			}

			// While the boss-kill sequence runs, the camera centres on the ninja and moves closer,
			// to z 50 instead of 60.
			if(ninja_act.Killed_Boss){
				if(movie_time > 0)
					campos = new Vector3(ninja_act.GetPos().X , ninja_act.GetPos().Y * 0.11f +8.2f, 50.0f);
			}

			

			// When the sequence ends, the camera targets the boss, and SetNowDeg snaps the angle
			// to 32 instead of letting it ease there.
			if(ninja_act.Killed_Boss && (movie_time == 0)){
				campos = new Vector3(ninja_act.boss_pos.X+2,8.2f,50.0f);
				destdeg = 32.0f;
				camera_act.SetNowDeg(destdeg);
			}

			camera_act.SetDestDeg(destdeg);
			
			if(ninja_act.Game_stats ==0)
				timer++;

			camera_act.SetDestPos(ref campos);	

			MAP_act.SetCamact(ref camera_act);
			enemy_manager_act.SetCamact(ref camera_act);

			if(AppMain.stage_number == 4){
				Missile_Manager missile_manager_act = (Missile_Manager)Ingame_act.GetActor("Missile_Manager");
				missile_manager_act.SetCamact(ref camera_act);
				missile_manager_act.SetMapact(ref MAP_act);
			}

			BG_effect_act.SetCamact(ref camera_act);
			new_record_act.SetCamact(ref camera_act);
			ninja_act.SetCamact(ref camera_act);
			ninja_act.SetMapact(ref MAP_act);
			particle_manager_act.SetMapact(ref MAP_act);
			ninja_act.SetEnemyact(ref enemy_manager_act);


			if(AppMain.stage_number == 4){
				Missile_Manager missile_manager_act = (Missile_Manager)Ingame_act.GetActor("Missile_Manager");
				ninja_act.SetMissileact(ref missile_manager_act);
			}

			ninja_act.SetParticleact(ref particle_manager_act);
			ninja_act.SetGamespeed(Game_Speed);
			particle_manager_act.Set_Camact(ref camera_act);

			if(AppMain.stage_number == 0){
				((Inform_Effect)Ingame_act.GetActor("Inform_Effect")).SetCamact(ref camera_act);
			}
			else if(AppMain.stage_number == 4){
				((Runmod_inform)Ingame_act.GetActor("Runmod_inform")).SetCamact(ref camera_act);
			}


			ninja_act.time = (int)timer;	//タイマーを渡す

			Ingame_act.Update();

			// is_zan limits the slash effect to one instance per Load.
			if(ninja_act.Killed_Boss && !is_zan){
				Vector3 zan_pos = new Vector3(ninja_act.boss_pos.X-3 ,ninja_act.boss_pos.Y , 0);
				Ingame_act.AddChild(new Zan_Effect("Zan_Effect",ref zan_pos));
				((Zan_Effect)Ingame_act.GetActor("Zan_Effect")).SetCamact(ref camera_act);
				is_zan = true;
			}


			if(ninja_act.Killed_Boss && movie_time > 0)
				movie_time--;

			if(ninja_act.Killed_Boss && (movie_time == 0)){
	
				ninja_act.open_result = true;
			}

			//時間を渡して表示してもらう
			float millitimer = (timer*1000.0f/60.0f);

			// A non-zero Game_stats means the run has ended; results, page switching and saving
			// happen only then.
			if(ninja_act.Game_stats !=0){

				//更新情報を表示できるように（ゴールしている場合のみ）
				leaderboard_act.Status = Actor.ActorStatus.Action;

				// For stages 0 to 3 this stays 0 unless Game_stats is 2, and 0 can never beat a
				// saved score in the insertion below.
				uint res_score = 0;
				//表示用のスコアを算出 各リザルト画面へ渡す
				if(AppMain.stage_number == 4){

					leaderboard_act.Set_Rankscore(saved_data);
					float ninja_pos_x = ninja_act.GetPos().X;
					float game_time = timer;
					// Average distance per frame. For example, x 640 after 1600 frames gives 0.4,
					// so the multiplier is (uint)(4.0) = 4 and the score is 640*4 + 1600*4 = 8960
					// plus the counter score. At 0.32 or below, only the distance term counts.
					float avg_speed = ninja_pos_x/game_time;

					if(avg_speed <= 0.32f){
						res_score += (uint)ninja_pos_x*(uint)(avg_speed * 10);
					}
					else{
						res_score += (uint)ninja_pos_x*(uint)(avg_speed * 10);
						res_score += (uint)game_time*(uint)(avg_speed*10);
					}
					res_score += (uint)ninja_act.counter.Get_Score();

					//データをリザルト画面に投げ飛ばす
					Finish_result result_act = (Finish_result)Ingame_act.Search("Finish_result");
					Finish_result.Result_data res_data = new Finish_result.Result_data();
					res_data.distance = ninja_act.GetPos().X;
					res_data.frame_time = timer;
					res_data.score = res_score;
					result_act.Set_Resultdata(ref res_data);
					result_act.Set_gamestatus(ninja_act.Game_stats);

					//リーダーボードのデータとリザルトのデータを切り替える
					GamePadData gamepad = AppMain.gamePadData;

					// Left shows the leaderboard and Right shows the result page. The buttons are
					// read as held, and each branch only fires when it would actually change the
					// page.
					if((gamepad.Buttons & GamePadButtons.Left) !=0 && result_act.Get_Showflag()){
						result_act.Set_Showflag(false);
						leaderboard_act.Set_Showflag(true);
					}

					if((gamepad.Buttons & GamePadButtons.Right) !=0 && !result_act.Get_Showflag()){
						result_act.Set_Showflag(true);
						leaderboard_act.Set_Showflag(false);
					}


					// While the leaderboard is shown, holding L and R together for more than 20
					// consecutive frames zeroes this stage's five saved scores and writes the
					// file. Releasing either button restarts the count.
					if(!result_act.Get_Showflag()){
						if(
						   ((gamepad.Buttons & GamePadButtons.L) != 0)&&
						   ((gamepad.Buttons & GamePadButtons.R) != 0)
						){
							//押し込み時間が一定以上ならスコアをリセットさせる
							scorereset_cnt++;
							if(scorereset_cnt >20){
								//リセットする
								for(int i =0;i<5;i++){
									saved_data[AppMain.stage_number*5 + i].m_score = 0;
								}
								Game_Utility.New_Writedata(saved_data);

								scorereset_cnt = 0;
							}
						}
						else{
							scorereset_cnt = 0;
						}
					} 


				}
				else{

					leaderboard_act.Set_Rankscore(saved_data);

					Result result_act = (Result)Ingame_act.GetActor("Result_menu");
					result_act.SetGamestats(ninja_act.Game_stats);

					//リーダーボードのデータとリザルトのデータを切り替える
					GamePadData gamepad = AppMain.gamePadData;
					// Same page switching and score-reset handling as the stage 4 branch, applied
					// to the Result panel.
					if((gamepad.Buttons & GamePadButtons.Left) !=0 && result_act.Get_Showflag()){
						result_act.Set_Showflag(false);
						leaderboard_act.Set_Showflag(true);
					}

					if((gamepad.Buttons & GamePadButtons.Right) !=0 && !result_act.Get_Showflag()){
						result_act.Set_Showflag(true);
						leaderboard_act.Set_Showflag(false);	
					}

					if(!result_act.Get_Showflag()){
						if(
						   ((gamepad.Buttons & GamePadButtons.L) != 0)&&
						   ((gamepad.Buttons & GamePadButtons.R) != 0)
						){
							//押し込み時間が一定以上ならスコアをリセットさせる
							scorereset_cnt++;
							if(scorereset_cnt >20){
								//リセットする
								for(int i =0;i<5;i++){
									saved_data[AppMain.stage_number*5 + i].m_score = 0;
								}
								Game_Utility.New_Writedata(saved_data);

								scorereset_cnt = 0;
							}
						}
						else{
							scorereset_cnt = 0;
						}
					} 


					// Game_stats 2 is the only case in which stages 0 to 3 compute a score and
					// show the end-of-run time and score, faded in using the result panel's
					// alphas.
					if(ninja_act.Game_stats == 2){
						//画面中央
						Vector2 center = new Vector2(AppMain.rectScreen.Width * 0.5f, AppMain.rectScreen.Height* 0.5f); 
						
						Print_number million_num_act = (Print_number)Ingame_act.GetActor("E_Million");
						Print_number second_num_act = (Print_number)Ingame_act.GetActor("E_Second");
						Print_number e_score_act = (Print_number)Ingame_act.GetActor("E_Score");

						million_num_act.SetPos(new Vector2(center.X +16,center.Y+45));
						million_num_act.SetNum((uint)millitimer/10);
						million_num_act.SetAlpha(result_act.Get_Timealpha());
						million_num_act.Status = Actor.ActorStatus.Action;

						second_num_act.SetPos(new Vector2(center.X -30,center.Y+40));
						second_num_act.SetNum(timer/60);
						second_num_act.SetAlpha(result_act.Get_Timealpha());
						second_num_act.Status = Actor.ActorStatus.Action;

						// Faster clears score higher. At 1920 frames the base is 850003 and at 960
						// frames it is 1700006, before the counter score is added.
						res_score = (uint)((1920.0f/timer)*850003.0f);
						
						res_score += (uint)ninja_act.counter.Get_Score();
		
						// Rank thresholds scale with the enemy counter. For example, a counter of
						// 180 gives 0.8, so S needs more than 1.68 million and E covers anything
						// at or below 1.04 million.
						float aver_enem = enemy_manager_act.GetEnemycounter()/180.0f *0.8f;

						if(res_score > (uint)(2.1e6f*aver_enem))
							result_act.SetRank("S");
						else if(res_score > (uint)(1.9e6f * aver_enem))
							result_act.SetRank("A");
						else if(res_score > (uint)(1.7e6f * aver_enem))
							result_act.SetRank("B");
						else if(res_score > (uint)(1.5e6f * aver_enem))
							result_act.SetRank("C");
						else if(res_score > (uint)(1.3e6f * aver_enem))
							result_act.SetRank("D");
						else
							result_act.SetRank("E");
						
						e_score_act.SetPos(new Vector2(center.X +30,center.Y +110));
						e_score_act.SetNum(res_score);
						e_score_act.SetAlpha(result_act.Get_Scorealpha());
						e_score_act.Status = Actor.ActorStatus.Action;
					}
				}		
					//新記録の時、データ書き込み
					int new_rec_num = -1;

					// Finds the first of this stage's five ranks that the score beats and shifts
					// that rank and those below it down one, dropping the fifth. It then stores
					// the score and writes the file, and rank 0 also starts the new-record banner.
					// new_rec_num stays -1 if no rank is beaten.
					if(!is_savetrigger){

						for(int i =0 ; i<5 ; i++){
							if(res_score > saved_data[AppMain.stage_number*5 +i].m_score){
								new_rec_num = i;

								for(int j =4;j >i; j--){
									saved_data[AppMain.stage_number*5 + j].m_score= saved_data[AppMain.stage_number*5 +j-1].m_score;
								}
								saved_data[AppMain.stage_number*5 +i].m_score = res_score;
								if(i ==0 ){
									is_newrecord = true;
								}
								//セーブをした場合
								
								Game_Utility.New_Writedata(saved_data);
								break;
							}
						}
						leaderboard_act.Set_Newrecordnum(new_rec_num);
						is_savetrigger = true;
					}
			}



			//is_newrecordがtrueなら十分ながった後に表示
			if(is_newrecord){
				if(newrecord_time >0)
					newrecord_time--;
				else
					new_record_act.Status = Actor.ActorStatus.Action;
				}


			//ゲーム上での秒数を表示する
			((Print_number)Ingame_act.GetActor("Score")).SetNum((uint)ninja_act.counter.Get_Score());

			((Print_number)Ingame_act.GetActor("Million")).SetNum((uint)millitimer/10);
			// Stage 4 splits the time into minutes and seconds; for example, timer 4500 is 75
			// seconds, shown as 1 and 15. Other stages show total seconds.
			if(AppMain.stage_number == 4){
				((Print_number)Ingame_act.GetActor("Second")).SetNum(timer/60%60);
				((Print_number)Ingame_act.GetActor("Minute")).SetNum(timer/60/60);
			}
			else
				((Print_number)Ingame_act.GetActor("Second")).SetNum(timer/60);

			((Print_number)Ingame_act.GetActor("Combo")).SetNum((uint)ninja_act.combo);	//コンボ数を渡す


			//fpsを描写のため
			fpsave.SetNewvalue(AppMain.nowFps);
			base.Update();
		}
		
		
		public override void  Render(){
			Ingame_act.Render();

			base.Render();

		

			//フェードさせて、各シーンへ移行

			if(ninja_act.Game_stats !=0){
				// Only the page that shows results accepts input. R sets selected_button to 1 and L
				// sets it to 2. The scene changes only after the fade reports done.
				Fade_func fade_act = (Fade_func) Ingame_act.GetActor("Fade_func");

				if(AppMain.stage_number != 4 ){
					Result result_act = (Result)Ingame_act.GetActor("Result_menu");
					if(result_act.Get_Showflag()){
						
						//選択ボタンのいずれかが押された際は次のシーンへ
						if(((AppMain.gamePadData.ButtonsDown & GamePadButtons.R) != 0 )) {
							fade_act.Setflag(true);
							select_player.Play();
							selected_button = 1;
						}
						//選択ボタンのいずれかが押された際は次のシーンへ
						if(((AppMain.gamePadData.ButtonsDown & GamePadButtons.L) != 0 )) {
							fade_act.Setflag(true);
							select_player.Play();
							selected_button = 2;
						}
					}
				}else{
					Finish_result result_act = (Finish_result)Ingame_act.GetActor("Finish_result");
					if(result_act.Get_Showflag()){
						
						//選択ボタンのいずれかが押された際は次のシーンへ
						if(((AppMain.gamePadData.ButtonsDown & GamePadButtons.R) != 0 )) {
							fade_act.Setflag(true);
							select_player.Play();
							selected_button = 1;
						}
						//選択ボタンのいずれかが押された際は次のシーンへ
						if(((AppMain.gamePadData.ButtonsDown & GamePadButtons.L) != 0 )) {
							fade_act.Setflag(true);
							select_player.Play();
							selected_button = 2;
						}
					}
				}

				//ボタンが選ばれていた際は
				if(fade_act.doneflag() && ( selected_button != 0)){
					if(selected_button ==1)
						AppMain.Scenemanager.Change_scene(SceneManager.SCENE_LIST.INGAME_SCENE,false);

					else if(selected_button ==2)
						AppMain.Scenemanager.Change_scene(SceneManager.SCENE_LIST.START_SCENE,false);

				}
			}
			
		}
		public override void  Term(){
			ingame_bgm.Dispose();
			bgm_player.Dispose();
			select_se.Dispose();
			select_player.Dispose();
			

			// Marking the root Dead and calling CheckStatus passes the whole actor tree to the
			// Actor status handling. The audio objects are not actors, so they are disposed
			// separately above.
			Ingame_act.Status = Actor.ActorStatus.Dead;
			Ingame_act.CheckStatus();
			base.Term();
		}
	}
}
