/*
 * A named, positioned entity that holds at most one component per family ID string, passes each
 * Update on to every component, and drops them all on removal or clear.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
	public class XnGameObject
	{
		public string Name;
		public uint ID;
		protected Dictionary<string, XnGameComponent> m_components;
		public bool IsDead;

		public Vector2 Position;
		public float Rotation;

		public XnGameObject(string name)
		{
			Name = name;
			IsDead = false;
			Position = Vector2.Zero;
			m_components = new Dictionary<string, XnGameComponent>();
		}

		public XnGameObject(string name, int componentsCapacity)
		{
			Name = name;
			IsDead = false;
			Position = Vector2.Zero;
			m_components = new Dictionary<string, XnGameComponent>(componentsCapacity);
		}

		public virtual void Update(float delta)
		{
			foreach (var c in m_components)
				c.Value.Update(delta);
		}

		/// <summary>
		/// Owner is set before the add and Attached is called after it, so the component already
		/// knows its owner when notified; a second component with the same family ID makes
		/// Dictionary.Add throw.
		/// </summary>
		public void AddCmponent(XnGameComponent toAdd)
		{
			toAdd.Owner = this;
			m_components.Add(toAdd.GetFamilyID(), toAdd);
			toAdd.Attached(this);
		}

		/// <summary>
		/// Returns null when no component of that family is held, instead of throwing.
		/// </summary>
		public XnGameComponent GetComponent(string familyID)
		{
			XnGameComponent component = null;
			m_components.TryGetValue(familyID, out component);
			return component;
		}

		public bool RemoveComponent(string familyID)
		{
			return m_components.Remove(familyID);
		}

		public void ClearComponents()
		{
			m_components.Clear();
		}

		public virtual void OnRemove()
		{
			m_components.Clear();
		}
	}
}
