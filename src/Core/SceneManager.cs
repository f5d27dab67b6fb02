/*
 * Holds one instance of each scene in a static array indexed by SCENE_LIST and forwards each
 * frame's Update and Render to the current scene. Change_scene terminates the current scene, then
 * loads (unless skipped) and initializes the new one.
 */
namespace MelnoVia.Core
{
	public class SceneManager
	{
		/// <summary>
		/// MAX_SCENE only sizes the array and has no scene of its own.
		/// </summary>
		public static GameScene[] Scene_List = new GameScene[(uint)SCENE_LIST.MAX_SCENE];

		private static SCENE_LIST now_scenename;
		
		public SceneManager ()
		{
			Scene_List[(int)SCENE_LIST.START_SCENE] = new start_scene();
			Scene_List[(int)SCENE_LIST.INGAME_SCENE] = new INGAME_SCENE();
			Scene_List[(int)SCENE_LIST.LOAD_SCENE] = new Load_scene();
			
			now_scenename = SCENE_LIST.START_SCENE;
		}
	 
		public void Load_Scene(SCENE_LIST name){
			Scene_List[(int)name].Load();
		}
		
		public void Scene_Init(){
			Scene_List[(int)now_scenename].Load();
			Scene_List[(int)now_scenename].Init();
		}
		
		public void Scene_update(){
			Scene_List[(int)now_scenename].Update();
		}
		
		public void Scene_render(){
			Scene_List[(int)now_scenename].Render();
		}
		
		/// <summary>
		/// With load_skip true only Init runs, so the target must already have been loaded, for
		/// example through Load_Scene.
		/// </summary>
		public void Change_scene(SCENE_LIST name , bool load_skip = false){
			Scene_List[(int)now_scenename].Term();
			now_scenename = name;
			if(load_skip==false){
				Scene_List[(int)now_scenename].Load();	
			}
			Scene_List[(int)now_scenename].Init();		
		}
		
		public void End_scene(){
			Scene_List[(int)now_scenename].Term();
		
		}
		
		public enum SCENE_LIST
		{
			START_SCENE,
			LOAD_SCENE,
			INGAME_SCENE,
			MAX_SCENE,
		}
	}
	
}
