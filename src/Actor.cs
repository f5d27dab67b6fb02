using System.Collections.Generic;

namespace MelnoVia
{
	/// <summary>
	/// Node of every actor tree. Update reaches children in Action or UpdateOnly, Render only those
	/// in Action; Rest and Dead children get neither.
	/// </summary>
	public class Actor
	{
		public enum ActorStatus
		{
			Action,
			UpdateOnly,
			Rest,
			Dead,
		}

		public ActorStatus Status = ActorStatus.Action;

		private string name;
		private List<Actor> children = new List<Actor>();

		public Actor(string name)
		{
			this.name = name;
		}

		public void AddChild(Actor child)
		{
			children.Add(child);
		}

		public Actor GetActor(string name)
		{
			return Search(name);
		}

		/// <summary>
		/// This actor or the first in its tree with the name, depth first; null when none has it.
		/// </summary>
		public Actor Search(string name)
		{
			if (this.name == name) return this;
			foreach (Actor child in children)
			{
				Actor found = child.Search(name);
				if (found != null) return found;
			}
			return null;
		}

		public virtual void Update()
		{
			foreach (Actor child in children)
			{
				if (child.Status == ActorStatus.Action || child.Status == ActorStatus.UpdateOnly) child.Update();
			}
		}

		public virtual void Render()
		{
			foreach (Actor child in children)
			{
				if (child.Status == ActorStatus.Action) child.Render();
			}
		}

		public virtual void Term()
		{
			foreach (Actor child in children)
			{
				child.Term();
			}
		}

		/// <summary>
		/// Terms this actor when it is Dead; else checks its children and drops the dead ones.
		/// </summary>
		public void CheckStatus()
		{
			if (Status == ActorStatus.Dead)
			{
				Term();
				return;
			}
			foreach (Actor child in children)
			{
				child.CheckStatus();
			}
			children.RemoveAll(child => child.Status == ActorStatus.Dead);
		}
	}
}
