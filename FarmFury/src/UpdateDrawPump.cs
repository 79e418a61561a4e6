using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
	/// <summary>
	/// Updates ALL game objects that require attention.
	/// </summary>
	static class UpdateDrawPump
	{
		#region Variable Declarations

		static  List<GameObject> objects;
        public static Pool<Gore> GorePool;

		#endregion


		//  Assemble function
		//      IMPORTANT make sure to call this before the use of ANYTHING in this class.
		public static void Assemble()
		{
			objects = new List<GameObject>( 2 ); // This just lessens the amount of calls needed to add a new place in the list.


            // Make pool
            GorePool = new Pool<Gore>( Gore.MAX_GORE_AMOUNT );
		}

        public static int GoreCount
        {
            get
            {
                return GorePool.ActiveCount;
            }
        }

		#region Submission Functions

		public static void Submit( GameObject o )
		{
			objects.Add( o );
		}

        public static Pool<Gore>.Node SubmitGore(Vector2 pos, int owner)
        {
            Pool<Gore>.Node node = GorePool.Get();
            node.Item.Setup(pos, null, owner);

            return node;
        }

        /// <summary>
        /// Kills up to amount gores in ActiveNodes order, running OnDeath before each goes back to
        /// the pool. A zero or negative amount does nothing.
        /// </summary>
        public static void RemoveGores(int amount)
        {
            foreach (Pool<Gore>.Node node in GorePool.ActiveNodes)
            {
                if (amount <= 0)
                    break;

                --amount;
                node.Item.IsDead = true;
                node.Item.OnDeath();
                GorePool.Return(node);
            }
        }
		#endregion

		#region Draw Loop

		public static void Draw( SpriteBatch sp )
		{
			// -------------------------------------------------
			// Draw Goar
			foreach (Pool<Gore>.Node node in GorePool.ActiveNodes)
                node.Item.Draw(sp);

            // Count is read once, so objects submitted during Draw are drawn from the next frame.
            for( int i = 0, c = objects.Count; i < c; ++i )
				objects[i].Draw( sp );
		}

        public static void RemoveGameObject(GameObject obj)
        {
            objects.Remove(obj);
        }

        public static void ClearGoar()
        {
            GorePool.Clear();
        }

        public static void ClearObjects()
        {
            objects.Clear();
        }

        public static void Clear()
        {
            objects.Clear();
            GorePool.Clear();
        }

		#endregion

		#region Update Loop

		public static bool IsPause = false;
		static bool isThreadOver = true;
		/// <summary>
		/// Update takes object, so d must be a boxed float; unboxing a boxed double or int throws
		/// InvalidCastException. While IsPause is set, neither objects nor gore advance.
		/// </summary>
		public static void Update( object d )
		{
            if (IsPause)
                return;

			float delta = (float)d;
			// -------------------------------------------------
			// Update Game Objects
			for( int i = 0; i < objects.Count; ++i )
				objects[i].Update( delta );

			// This runs after every object has updated, so objects that die this frame get OnDeath
			// and leave the list before Draw.
			RemoveDead();

            UpdateGore(delta);
		}

        static void UpdateGore(object d)
        {
            float delta = (float)d;
            foreach (Pool<Gore> .Node node in GorePool.ActiveNodes)
            {
                node.Item.Update(delta);
                if (node.Item.IsDead)
                {
                    node.Item.OnDeath();

                    GorePool.Return(node);
                }
            }
            isThreadOver = true;
        }

		static void RemoveDead()
		{
			// -------------------------------------------------
			// Remove dead objects
			for( int i = 0; i < objects.Count; ++i )
			{
				// We need to remove the object from our updater list.
				if( objects[i].IsDead )
				{
					objects[i].OnDeath(); //Call OnDeath when an object knows it's time to get removed.
					objects.RemoveAt( i );
					// Step back so the element shifted into slot i is still checked.
					i--;
				}
			}

		}
		#endregion
	}
}
