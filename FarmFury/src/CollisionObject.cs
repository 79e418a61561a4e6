/*
 * Base for game objects that take part in collision handling: it adds a radius, health, shield, a
 * stationary flag, an identity and grid cell indices to GameObject. On death it takes itself out
 * of the search grid, the collision manager's collider list and its owner's player list.
 * Subclasses override OnCollision to react to hits. A nested Flag class draws a tinted texture
 * that can be mirrored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
	/// <summary>
	/// The base object which has knowledge of collisions.
	/// </summary>
    class CollisionObject : GameObject
    {
        //info
        public float Radius;
        public float Health;
        public float DefaultHealth;
        public float Shield;
        public bool StationaryFlag;
        public Identity identity;

        //used for sorting according the grid
        public Point Index;

        public Point SearchIndex;

        public CollisionObject()
            : base()
        {
            Radius = 0;
            Health = 0;
            Shield = 0;
            StationaryFlag = false;
            identity = Identity.Factory;

            // (-1, -1) marks the object as not yet placed in any grid cell, and every constructor
            // starts Index and SearchIndex this way.
            Index = new Point(-1, -1);
            SearchIndex = new Point(-1, -1);

            // This is captured after Health is zeroed, so DefaultHealth starts at 0 and
            // RestoreHealth restores 0 until DefaultHealth is set elsewhere.
            DefaultHealth = Health;
        }

        public CollisionObject(int owner, Texture2D tex, Vector2 pos, float radius, bool stationaryFlag)
            : base(owner, tex, pos)
        {
            Radius = radius;
            Health = 0;
            Shield = 0;
            StationaryFlag = stationaryFlag;
            identity = Identity.Factory;

            Index = new Point(-1, -1);
            SearchIndex = new Point(-1, -1);

            DefaultHealth = Health;
        }

        public CollisionObject(int owner, Texture2D tex, Vector2 pos, float scale, float radius, bool stationaryFlag)
            : base(owner, tex, pos, scale)
        {
            Radius = radius;
            Health = 0;
            StationaryFlag = stationaryFlag;
            identity = Identity.Factory;

            Index = new Point(-1, -1);
            SearchIndex = new Point(-1, -1);

            DefaultHealth = Health;
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
        }

        public virtual void RestoreHealth()
        {
            Health = DefaultHealth;
        }
        
		public override void OnDeath()
        {
            //remove from grid cell
            GameManager.Search.RemoveObject(this);

            CollisionManager.GetInstance().RemoveCollider(this);

            // Owner 1 is removed from PlayerOne, and any other owner value, including 0, is
            // removed from PlayerTwo.
            if (Owner == 1)
            {
                CollisionManager.GetInstance().PlayerOne.Remove(this);
            }
            else
            {
                CollisionManager.GetInstance().PlayerTwo.Remove(this);
            }
        }

        /// <summary>
        /// The body is empty here, so objects that don't override it ignore collisions.
        /// </summary>
        public virtual void OnCollision(CollisionObject obj, Identity id)
        {
        }

		/// <summary>
		/// A simple class to draw flags
		/// </summary>
		protected class Flag
		{
			Texture2D _texture;
			public Vector2 _position;
			Color _colour;
			bool _flip;

			public Flag(Texture2D tex, Vector2 pos, Color col, bool flipped)
			{
				_texture = tex;
				_position = pos;
				_flip = flipped;
				_colour = col;
			}

			public void Draw(SpriteBatch sp)
			{
				if (_flip)
				{
					// The full overload is needed to pass SpriteEffects, and rotation 0, a zero
					// origin and scale 1 keep the result matching the unflipped call below.
					sp.Draw(_texture, _position, null, _colour, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
				}
				else
				{
					sp.Draw(_texture, _position, _colour);
				}
			}
		}
    }
}
