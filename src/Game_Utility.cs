/*
 * Stores stage scores and reads tile maps, all through static methods. Saves come in two binary
 * layouts. The old one is four uints in stage_data.dat. The new one is 25 records in
 * New_stage_data.dat, each a stage byte, a rank byte and a uint score: six bytes each, 150 in all.
 * New_Readdata moves an old file into the new layout, deletes it, and then reads the new file over
 * default records. ReadblastninjaMapfile parses a text map made of a bracketed width, a bracketed
 * height and then the cell values.
 */
using System;
using System.IO;

namespace MelnoVia
{
    /// <summary>
    /// ゲーム帰属クラス
    /// ゲーム操作全般を受け持つクラス
    /// どこからでも使えるようにする
    /// 全てのデータ操作をここでやるつもり
    /// </summary>
	public class Game_Utility
	{
        #region サブタイプ定義

        /// <summary>
        /// One score slot; the defaults from New_Readdata give stages 0 to 4 and ranks 1 to 5.
        /// </summary>
        public struct SAVE_DATA
        {
            public byte m_stagenumber;
            public byte m_rank;
            public uint m_score;

            public SAVE_DATA(byte stage_num, byte rank, uint score)
            {
                m_stagenumber = stage_num;
                m_rank = rank;
                m_score = score;
            }
        }

        /// <summary>
        /// Grid size, plus w*h cell values in the order they appear in the file.
        /// </summary>
        public struct MAP_DATA
        {
            public ushort w;
            public ushort h;

            public ushort[] mapdata;
        }

        #endregion
        #region セーブデータ操作関数

        /// <summary>
        /// Writes each uint in order, four bytes each, and replaces any existing file; only the
        /// first four values come back through Readdata.
        /// </summary>
        public static void Writedata(uint[] data)
        {
            FileStream Writefs = new FileStream("/Documents/stage_data.dat", FileMode.Create);

            BinaryWriter bw = new BinaryWriter(Writefs);

            for (int i = 0;i < data.Length;i++)
            {
                bw.Write(data[i]);
            }

            bw.Close();
            Writefs.Close();
        }

        /// <summary>
        /// Reads the old format as up to four uints. If the file is missing, all four come back
        /// as 0; a shorter file gives only the uints it holds, and the rest stay 0.
        /// </summary>
        public static uint[] Readdata()
        {
            uint[] data = new uint[4];

            for (int i = 0; i < data.Length; i++)
            {
                data[i] = 0;
            }

           if(System.IO.File.Exists("/Documents/stage_data.dat"))
           {
               FileStream Readfs = new FileStream("/Documents/stage_data.dat", FileMode.Open, FileAccess.Read);
               BinaryReader br = new BinaryReader(Readfs);

               for (int i = 0; i < data.Length && Readfs.Length - Readfs.Position >= 4; i++)
               {
                   data[i] = br.ReadUInt32();
               }

               br.Close();
               Readfs.Close();
           }

          return data;
        }

        /// <summary>
        /// Writes exactly the first 25 records, so the array needs at least 25 entries or the
        /// indexing throws; FileMode.Create truncates any existing file.
        /// </summary>
        public static void New_Writedata(Game_Utility.SAVE_DATA[] saving_data)
        {
            FileStream Writefs = new FileStream("/Documents/New_stage_data.dat", FileMode.Create);

            BinaryWriter bw = new BinaryWriter(Writefs);

            for (int i = 0; i < 25; i++)
            {
                bw.Write(saving_data[i].m_stagenumber);
                bw.Write(saving_data[i].m_rank);
                bw.Write(saving_data[i].m_score);
            }

            bw.Close();
            Writefs.Close();
        }

        public static Game_Utility.SAVE_DATA[] New_Readdata()
        {
            // Defaults come first, so each slot has a stage and rank even when no file exists.
            // Index w*5+h holds stage w and rank h+1; for example, index 7 is stage 1, rank 3,
            // score 0.
            Game_Utility.SAVE_DATA[] dat = new Game_Utility.SAVE_DATA[25];

            for (int w = 0; w < 5; w++)
            {
                for (int h = 0; h < 5; h++)
                {
                    dat[w * 5 + h] = new SAVE_DATA((byte)w, (byte)(h + 1), 0);
                }
            }

            // This block runs once: the new file is written and the old one deleted, so later
            // calls skip it and the read below picks up the moved scores.
            if (System.IO.File.Exists("/Documents/stage_data.dat"))
            {
                uint[] old_dat = Readdata();

                SAVE_DATA[] N_Save_data = new SAVE_DATA[25];


                for (int w = 0; w < 5; w++)
                {
                    for (int h = 0; h < 5; h++)
                    {
                        N_Save_data[w * 5 + h] = new SAVE_DATA((byte)w, (byte)(h + 1), 0);
                    }
                }

                // Each old uint becomes the rank-1 score of stage i (index i*5). Only stages 0 to
                // 3 carry over; stage 4 keeps its defaults, and a stage a short file lacks gets 0.
                for (int i = 0; i < old_dat.Length; i++)
                {
                    N_Save_data[i * 5] = new SAVE_DATA((byte)i, 1, old_dat[i]);
                }


                FileStream Writefs = new FileStream("/Documents/New_stage_data.dat", FileMode.Create);

                BinaryWriter bw = new BinaryWriter(Writefs);

                for (int i = 0; i < 25; i++)
                {
                    bw.Write(N_Save_data[i].m_stagenumber);
                    bw.Write(N_Save_data[i].m_rank);
                    bw.Write(N_Save_data[i].m_score);
                }

                bw.Close();
                Writefs.Close();

                System.IO.File.Delete("/Documents/stage_data.dat");
            }


            // Records are read in file order over the defaults, stage and rank included. The file
            // must hold all 150 bytes, because BinaryReader throws at the end of the stream.
            if (System.IO.File.Exists("/Documents/New_stage_data.dat"))
            {
                FileStream Readfs = new FileStream("/Documents/New_stage_data.dat", FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(Readfs);

                for (int i = 0; i < 25; i++)
                {
                    dat[i].m_stagenumber = br.ReadByte();
                    dat[i].m_rank = br.ReadByte();
                    dat[i].m_score = br.ReadUInt32();
                }

                br.Close();
                Readfs.Close();
            }

            return dat;
        }

       

        #endregion

        #region 3Dマップ関数

        /// <summary>
        /// Example: a first line '[3][2]', then lines '1,0,2' and '0,0,1'. The first bracket sets w
        /// to 3, and the second sets h to 2 and allocates six cells. The rest of that line is
        /// skipped, and mapdata becomes 1,0,2,0,0,1.
        /// </summary>
        public static MAP_DATA ReadblastninjaMapfile(string name)
        {
            MAP_DATA map = new MAP_DATA();

            using FileStream fs = new FileStream(name, FileMode.Open, FileAccess.Read);
            byte[] bytes = new byte[1];
            bool w_h_flag = false;

            while (fs.Read(bytes, 0, bytes.Length) == 1)
            {

                char chara = (char)bytes[0];

                // A bracketed number holds up to 20 characters; the first one read becomes the
                // width, and any later one becomes the height.
                if (chara == '[')
                {
                    byte[] ch = new byte[1];
                    char[] width_height = new char[20];

                    int v_count = 0;

                    while (ch[0] != ']')
                    {

                        fs.Read(ch, 0, ch.Length);
                        if (ch[0] == ']')
                        {
                            break;
                        }

                        width_height[v_count] = (char)ch[0];

                        v_count++;
                    }

                    string size_w_h = new string(width_height);

                    int i = System.Convert.ToInt32(size_w_h);

                    if (w_h_flag == false)
                    {
                        map.w = (ushort)i;
                        w_h_flag = true;
                    }
                    else
                    {
                        map.h = (ushort)i;
                        map.mapdata = new ushort[map.w * map.h];
                    }


                }

                // This is checked after every header byte, so the grid is read right after the
                // height; the final break then leaves the outer loop.
                if (map.w != 0 && map.h != 0)
                {
                    while (fs.Read(bytes, 0, bytes.Length) == 1)
                    {
                        char c = (char)bytes[0];

                        if (c == '\n')
                        {
                            break;
                        }

                    }

                    // A cell ends at a comma or a newline and holds up to five characters. The
                    // buffer is cleared after each cell so a shorter value keeps no digits from
                    // the one before.
                    byte[] ch_dat = new byte[1];
                    char[] cell_dat = new char[5];

                    int v_count = 0;



                    int j = 0;


                    while (true)
                    {
                        while (fs.Read(ch_dat, 0, ch_dat.Length) == 1)
                        {
                            if (ch_dat[0] == '\n')
                            {
                                break;
                            }
                            if (ch_dat[0] == ',')
                            {
                                break;
                            }

                            cell_dat[v_count] = (char)ch_dat[0];

                            v_count++;
                        }

                        string cell_str = new string(cell_dat);

                       
                        
                        map.mapdata[j] = (ushort)System.Convert.ToInt32(cell_str);
                        j++;
                        v_count = 0;
                        
                        for (int k = 0;k < 5;k++)
                        {
                            cell_dat[k] = '\0';
                        }

                        // Stops after exactly w*h cells, and the file is read no further.
                        if (j == map.w * map.h)
                        {
                            break;
                        }
                    }
                    break;
                }
            }

            fs.Close();

            return map;
        }

        #endregion


		public Game_Utility()
		{

		}
	}
}
