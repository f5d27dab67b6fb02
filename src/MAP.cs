/*
 * Builds a stage's block terrain as Mapboard chunks drawn with the camera matrix. For most stages
 * the constructor turns each grid cell equal to 1 into a block, sorted by column. Stage 4 instead
 * generates 200-column chunks from a cosine curve with random gaps and platforms, and Update adds
 * another whenever fewer than 200 points remain. Each Update drops chunks and points 20 or more
 * units behind the camera, and Get_Maplist returns the same list, so callers see these removals.
 */
using System;
using System.Collections.Generic;
using MelnoVia.Core;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace MelnoVia
{
	
	public class MAP : Actor
	{
		private struct field_data
		{
			public field_data (Vector3 pos)
			{
				data_pos = pos;
			}

			public Vector3 data_pos;

		};

		List<field_data> firstmap_data = new List<field_data> ();
		/// <summary>
		/// Counts generated chunks; each one is shifted 200 units further along X.
		/// </summary>
		int created_mapcnt = 0;
		int Stage_num = 0;
	
		private Texture2D block_tex;
		private List<Mapboard> map_spri = new List<Mapboard>();
		public List<Vector3> map_pos = new List<Vector3>();
		public int map_cnt = 0;
		private System.Random rand;
		private Camera_3D cam_data;

		/// <summary>
		/// Create_width and Create_height are the cosine's frequency and amplitude; each generated
		/// chunk raises them, so later terrain waves faster and higher.
		/// </summary>
		float Create_column = 0;
		float Create_width = 0;
		float Create_height = 0;

		public MAP(string name, ref Game_Utility.MAP_DATA map_data,int stage_num, ref Camera_3D act) : base(name)
		{
			rand = new System.Random ((int)AppMain.stopwatch.ElapsedMilliseconds);
			Stage_num = stage_num;
			created_mapcnt = 0;
			cam_data = act;
			if (Stage_num != 3) {
				block_tex = new Texture2D ("/Application/images/ingame/black.png", false);
			} else {
				block_tex = new Texture2D ("/Application/images/ingame/Block2.png", false);
			}
		
			if (Stage_num != 4) {
				for (int y = 0; y < map_data.h; y ++) {
					for(int x = 0; x < (map_data.w);x++){
						if(map_data.mapdata[y * map_data.w + x] == 1){
							firstmap_data.Add (new field_data (new Vector3 (x, 30 - y - 15, 0)));
						}
					}
				}
			
				firstmap_data.Sort (mapcompare);
				for (int i = 0; i < firstmap_data.Count; i++) {
					map_pos.Add (firstmap_data [i].data_pos);
				}
				Mapboard map = new Mapboard (AppMain.graphics, block_tex, firstmap_data.Count);
				map.SetPointList (map_pos.ToArray ());
				map.SetTextureCoord (0, 0, 32, 32);
				map.SetColor (1.0f, 1.0f, 1.0f, 1.0f);
				map.update_vertexbuffer ();
				map_spri.Add (map);

			} else {

				// Runs before Create_width and Create_height are set below, so the first chunk
				// uses 0.002 and 0.001 and every column lands at height 15.
				Create_Map ();
			}

			Create_column = 0;
			Create_width = 0.05f;
			Create_height = 1.0f;
		}

		/// <summary>
		/// Orders by X ascending, then by Y descending within a column; equal points give 0.
		/// </summary>
		private int mapcompare (field_data x, field_data y)
		{
			int z = 0;
			if (x.data_pos.X < y.data_pos.X) {
				z = -1; 
			} else if (x.data_pos.X == y.data_pos.X) {
				if(x.data_pos.Y > y.data_pos.Y)
				{
					z = -1;
			
				}
				else if(x.data_pos.Y < y.data_pos.Y) z = 1;
			} else {
				z = 1;
			}

			return z;
		}

		private bool CheckDeadmap (Vector3 val)
		{
			return val.X <= cam_data.GetCamPos ().X - 20;
		}

		private bool CheckDeadmapfield (Mapboard val)
		{
			// Checks only the last point, so a chunk is dropped, and its buffer released, once its
			// last point is 20 or more units behind the camera.
			bool deadflag = val.GetPoint (val.GetMapcnt () - 1).X <= cam_data.GetCamPos ().X - 20;
			if (deadflag) {
				val.term ();
			}
			return deadflag;
		}
	
		public void Create_Map ()
		{
			// Cells are indexed posy * 400 + posx and stop one chunk from adding the same point
			// twice.
			int[] occupied = new int[15 * 600];

			Create_width += 0.002f;
			Create_height += 0.001f;
			Create_column = 0;

			int or_Min=0;
			int or_Max=0;
			// Past camera X 60 a gap opens, e.g. columns 40 to 50 for or_Min 40 and or_Max 10.
			if (cam_data.GetCamPos ().X > 60) {
				or_Min = rand.Next(10, 160);
				or_Max = rand.Next(10, 15);
			}

			int type = rand.Next(2);

			int or_Min2=0;
			int or_height2 = 0;
			int save_cnt3 = 0;
			int or_Max2= 0;
			if(cam_data.GetCamPos().X > 150){
				// Type 1 gives a 3- or 4-wide, 8- or 9-tall platform at height 0; type 0 gives a
				// 45 to 54 wide, 2-tall one at height 10.
				if(type == 1){
					or_Min2 = rand.Next(60, 160);
					or_height2 = rand.Next(0, 1);
					save_cnt3 = rand.Next(8, 10);
					or_Max2 = rand.Next(3, 5);
				}else{
					or_Min2 = rand.Next(60, 160);
					or_height2 = 10;
					save_cnt3 = 2;
					or_Max2 = rand.Next(45, 55);
				}
				
			}

			while (Create_column < 200) {
				Create_column+=1.0f;

				float or1= FMath.Cos (Create_column * Create_width) * Create_height;
				float or2= FMath.Cos (((Create_column + 1) * Create_width)) * Create_height;
				int wh = (int)Create_column;
				int height = (int)(((or1 + or2) * 0.5f) + 15);

				if (wh < or_Min || wh > or_Min + or_Max) {
					// Ground is a 3x3 block spanning columns wh-1 to wh+1 and rows height-2 to
					// height.
					for (int y = 0; y < 3; y++) {
						for (int x = 0; x < 3; x++) {
							int posx = wh + (x - 1);
							int posy = height + ((y - (3 - 1)));

							if (occupied [posy * 400 + posx] == 0) {
								occupied [posy * 400 + posx] = 1;
								Vector3 pos = new Vector3(posx + (200 * created_mapcnt), (30 - posy) - 15, 0);
								map_pos.Add (pos);
							}
						}
					}
				}

				// The whole platform rectangle is written on each matching column; occupied stops
				// repeats, and its Y is not flipped like the ground's.
				if (wh > or_Min2 && wh < or_Min2 + or_Max2) {
					for (int y = 0; y < save_cnt3; y++) {
						for (int x = 0; x < or_Max2; x++) {
							int posx = or_Min2 + x;
							int posy = or_height2 + y;

							if (occupied [posy * 400 + posx] == 0) {
								occupied [posy * 400 + posx] = 1;
								Vector3 pos = new Vector3(posx + (200 * created_mapcnt), posy, 0);
								map_pos.Add (pos);
							}
						}
					}
				}
			}

			// The chunk is built from all of map_pos, so points of earlier chunks still live are
			// included too.
			Mapboard map = new Mapboard (AppMain.graphics, block_tex, map_pos.Count);
			map.SetPointList (map_pos.ToArray ());
			map.SetTextureCoord (0, 0, 32, 32);
			map.SetColor (1.0f, 1.0f, 1.0f, 1.0f);
			map.update_vertexbuffer ();
			map_spri.Add (map);
			created_mapcnt ++;
		}

		public List<Vector3> Get_Maplist ()
		{
			return map_pos;
		}
	

		public override void Update ()
		{

			if (Stage_num == 4) {
				if (map_pos.Count < 200) {
					Create_Map ();
				}
			}

			map_spri.RemoveAll (CheckDeadmapfield);
			map_pos.RemoveAll (CheckDeadmap);
			base.Update ();
		}

		public void SetCamact (ref Camera_3D act)
		{
			cam_data = act;
		}

		public override void Render ()
		{
			Matrix4 camMatrix = cam_data.GetCam_mat ();
			for (int i = 0;i < map_spri.Count;i++) {
				map_spri [i].Render (ref camMatrix);
			}
			base.Render ();
		}

		public override void Term ()
		{
			block_tex.Dispose ();
			for (int i = 0;i < map_spri.Count;i++) {
				map_spri [i].term ();
			}
			map_spri.Clear ();
			base.Term ();
		}
	}

}
