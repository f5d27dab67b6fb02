/*
 * Base scene whose empty virtual Load, Init, Update, Render and Term hooks subclasses override.
 */
namespace MelnoVia.Core
{
	public class GameScene
	{
		public GameScene()
		{
		}
		public virtual void Load()
		{
		}
		public virtual void Init()
		
		{
		}
		
		public virtual void Update()
		{
		}
		
		public virtual void Render()
		{
		}
		
		public virtual void Term()
		
		{}
	}
}
