using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
	/// <summary>
	/// holds all instances of Game Objects.
	///		updates all its objects per frame.
	///	this dude is of type singleton. there can only be one instance of it.
	/// </summary>
	public class XnGameObjectManager : XnSingleton<XnGameObjectManager>
	{
        /// <summary>
        /// For assigning the ID
        /// </summary>
		private static uint m_nextFreeID;
		    
        /// <summary>
        /// current objects
        /// </summary>
		protected Dictionary<string, XnGameObject> m_objects;

        /// <summary>
        /// objects to add in the next frame.
        /// </summary>
		protected Dictionary<string, XnGameObject> m_objectsToAdd;

        //*=====================================================*//

        /// <summary>
        /// Constructor
        /// </summary>
		public XnGameObjectManager()
		{
			m_objects = new Dictionary<string,XnGameObject>();
			m_objectsToAdd = new Dictionary<string, XnGameObject>();
		}

		/// <summary>
		/// Property to get the next free ID.
		/// </summary>
		public static uint NextFreeID
		{
			get { return m_nextFreeID; }
		}

		/// <summary>
		/// Method to add object.
		/// </summary>
		/// <param name="obj">
		/// Object to add.
		/// </param>
		public virtual void AddObject(XnGameObject obj)
		{
			// IDs come from a static counter that only Clear resets.
			obj.ID = m_nextFreeID;
			m_nextFreeID++;
			// Names are keys. A duplicate pending name throws here, and a name already live throws
			// later in Update. The object is not visible to GetObject until the next Update.
			m_objectsToAdd.Add(obj.Name, obj);
		}

		/// <summary>
		/// Method to remove object.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public virtual bool RemoveObject(string name)
		{
			// The indexer throws KeyNotFoundException for names still in the pending set.
			m_objects[name].OnRemove();
			return m_objects.Remove(name);
		}

		/// <summary>
		/// Method to remove object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual bool RemoveObject(XnGameObject obj)
		{
			obj.OnRemove ();
			return m_objects.Remove(obj.Name);
		}

		/// <summary>
		/// Method to remove all objects.
		/// </summary>
		public void Clear()
		{
			foreach (var o in m_objects)
				o.Value.ClearComponents();

			m_objects.Clear();
			m_objectsToAdd.Clear();
			m_nextFreeID = 0;
		}

		/// <summary>
		/// Retrieve and return a game object
		/// </summary>
		/// <param name="name">
		/// String key of object to retrieve.
		/// </param>
		/// <returns>
		/// The object to retrieve.
		/// </returns>
		public XnGameObject GetObject(string name)
		{
			XnGameObject o = null;
			m_objects.TryGetValue(name, out o);
			return o;
		}

		/// <summary>
		/// Update all objects in this manager
		/// </summary>
		public virtual void Update(float delta)
		{
			// make a list of each dead game obj
			List<XnGameObject> deadObjs = new List<XnGameObject>();

			// update each obj and check if its dead
			foreach (var o in m_objects)
			{
				o.Value.Update(delta);

				// Dead objects are collected and removed after the loop, because removing from
				// m_objects while enumerating it throws.
				if (o.Value.IsDead)
					deadObjs.Add(o.Value);
			}

			// remove each dead object
			foreach (var d in deadObjs)
			{
				// Components are cleared before OnRemove runs, so an override sees an empty
				// component set.
				d.ClearComponents();
				RemoveObject(d);
			}

			// add all objs yet to be
			foreach (var o in m_objectsToAdd)
			{
				// Pending objects join after the dead ones are removed, so a new object may reuse
				// a name freed this frame. It first updates on the next frame.
				m_objects.Add(o.Key, o.Value);
			}

			deadObjs.Clear();
			m_objectsToAdd.Clear();
		}

		/// <summary>
		/// Quick draw method to draw if one is contained within game object.
		/// </summary>
		/// <param name="sp">
		/// Graphics SpriteBatch.
		/// </param>
		public virtual void Draw(SpriteBatch sp)
		{ 
			foreach (var o in m_objects)
			{
				// The cast throws if something other than an XnGRenderComponent is stored under
				// this family ID.
				XnGRenderComponent r =
					(XnGRenderComponent)o.Value.GetComponent("RenderComponent");
				if (r != null)
					r.Render(sp);
			}
		}
	}
}
