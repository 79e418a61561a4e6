/*
 * Moves an on-screen cursor from gamepad or keyboard input and keeps it inside its owner's half of
 * the play area. Player one's half ends at x = 640 and player two's begins there; the top bar and
 * the bottom of GameBounds limit both. ChangeSpeed lowers Speed, and UpdateSlowdown counts the
 * slowdown down each frame. While the slowdown lasts it draws a ring of particles around the
 * cursor, and it restores the default speed when the period ends.
 */
using System;
using XnLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FarmFury
{
    class Cursor : UIElement
    {
        /// <summary>
        /// Floor for ChangeSpeed, so repeated slowdowns cannot stop the cursor.
        /// </summary>
        public const float _MIN_SPEED = 75.0f;

        /// <summary>
        /// When false, the cursor neither moves nor draws and emits no slowdown particles, though
        /// the slowdown timer still runs.
        /// </summary>
        public bool active;

        /// <summary>
        /// When false, Update returns at once, which also freezes the slowdown timer.
        /// </summary>
        public bool m_isControllerable = true;

        /// <summary>
        /// The constructor replaces this with GameData's CursorSpeed.
        /// </summary>
        protected float Speed = 300.0f;

        /// <summary>
        /// Speed as loaded at construction, restored when a slowdown ends.
        /// </summary>
        protected float defaultSpeed;
        public bool m_isSlow;
        public float m_slowDownPeriod = 5.0f;
        public float m_timer;
        /// <summary>
        /// Applies to gamepad movement while the right trigger is held; keyboard movement ignores
        /// it.
        /// </summary>
        public float m_fastMoveMultiplyer = 2.0f;
        /// <summary>
        /// Index of controller that controlls this cursor
        /// </summary>
        public PlayerIndex Controller;
        public Cursor(Texture2D tex, Vector2 position, int owner, PlayerIndex controller)
            : base(position, owner, tex)
        {
            active = true;

            // Re-centres the origin that UIElement set to zero; EmitSlowdownEffect uses it as the
            // offset from Position to the sprite centre.
            Origin.X = tex.Width * 0.5f;
            Origin.Y = tex.Height * 0.5f;
            Speed = GameDataLib.GameData.GetInstance().CursorSpeed;
            defaultSpeed = Speed;
            Controller = controller; 
        }

        /// <summary>
        /// Each call restarts the timer and scales the current speed, so slowdowns stack. From 300,
        /// two calls with 0.5 give 150 and then 75, and a third call stays at 75.
        /// </summary>
        public void ChangeSpeed(float multiplyer)
        {
            m_isSlow = true;
            m_timer = 0.0f;
            Speed = Math.Max(Speed * multiplyer, _MIN_SPEED);
        }
        public Rectangle GetBounds()
        {
            // Treats Position as the top-left corner, matching PlayerCursor's zero-origin draw;
            // scale is ignored.
            return new Rectangle((int)Position.X, (int)Position.Y, m_texture.Width, m_texture.Height);
        }

        public override void Update(float time)
        {
            // if cursor is controllerable
            if (!m_isControllerable)
                return;

            KeyboardState key = Keyboard.GetState();
            UpdateSlowdown (time);

            if (active)
            {
                // Stick Y is positive upward, which is why it is subtracted from Position.Y below.
                // The D-pad is read only when the stick is centred and uses the same sign.
                Vector2 dir = XnInput.GetLeftThumbStick(Controller);
                
                if (dir == Vector2.Zero)
                {
                    if (XnInput.IsDown(Controller, Buttons.DPadDown))
                        dir.Y = -1;
                    else if (XnInput.IsDown(Controller, Buttons.DPadUp))
                        dir.Y = 1;

                    if (XnInput.IsDown(Controller, Buttons.DPadLeft))
                        dir.X = -1;
                    else if (XnInput.IsDown(Controller, Buttons.DPadRight))
                        dir.X = 1;
                }

                if (XnInput.IsDown(Controller, Buttons.RightTrigger))
                {
                    Position.X += dir.X * (Speed * m_fastMoveMultiplyer) * time;
                    Position.Y -= dir.Y * (Speed * m_fastMoveMultiplyer) * time;
                }
                else
                {
                    Position.X += dir.X * Speed * time;
                    Position.Y -= dir.Y * Speed * time;
                }

                // Keyboard movement adds to any gamepad movement in the same frame.
                if (Owner == 1)
                {
                    if (key.IsKeyDown(Keys.W))
                    {
                        Position.Y -= Speed * time;
                    }
                    if (key.IsKeyDown(Keys.S))
                    {
                        Position.Y += Speed * time;
                    }
                    if (key.IsKeyDown(Keys.A))
                    {
                        Position.X -= Speed * time;
                    }
                    if (key.IsKeyDown(Keys.D))
                    {
                        Position.X += Speed * time;
                    }
                }
                if (Owner == 2)
                {
                    if (key.IsKeyDown(Keys.Up))
                    {
                        Position.Y -= Speed * time;
                    }
                    if (key.IsKeyDown(Keys.Down))
                    {
                        Position.Y += Speed * time;
                    }
                    if (key.IsKeyDown(Keys.Left))
                    {
                        Position.X -= Speed * time;
                    }
                    if (key.IsKeyDown(Keys.Right))
                    {
                        Position.X += Speed * time;
                    }
                }

                base.Update(time);
                // Clamps after all movement, so neither input source can push the cursor out of
                // its half.
                RestrictToScreen();
            }
        }

        /// <summary>
        /// Adds delta to m_timer while the cursor is slowed. Once the timer reaches
        /// m_slowDownPeriod, the slowdown ends and defaultSpeed returns. Example: with a period of
        /// 5 and delta 0.016, it ends on about frame 313.
        /// </summary>
        protected void UpdateSlowdown(float delta)
        {
            if (m_isSlow)
            {
                m_timer += delta;
                if (m_timer >= m_slowDownPeriod)
                {
                    m_timer = 0.0f;
                    m_isSlow = false;
                    Speed = defaultSpeed;
                }
                else
                {
                    if (active)
                    {
                        EmitSlowdownEffect();
                    }
                }
            }
        }

        /// <summary>
        /// Places 24 particles on a circle 10 units wider than half the sprite width, centred on
        /// Position + Origin, one every 15 degrees.
        /// </summary>
        protected virtual void EmitSlowdownEffect()
        {
            int numToEmit = 24;
            // An even ring: a full turn in radians, shared out over the particles.
            double rotationStep = MathHelper.TwoPi / numToEmit;
            float radius = Origin.X + 10.0f;
            double currentRad = 0.0;
            for (int i = 0; i < numToEmit; ++i)
            {
                Vector2 offset = new Vector2((float)Math.Cos(currentRad) * radius, (float)Math.Sin(currentRad) * radius);
                GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 4, Color.Silver, Position + Origin + offset, 300.0f, 0.1f,0.0f, MathHelper.TwoPi, 0.2f);
                
                currentRad += rotationStep;
            }
        }

        /// <summary>
        /// Clamps Position as the sprite's top-left. Player one's x stays between the left of
        /// GameBounds and 640; player two's stays between 640 and the right edge less the texture
        /// width. Y keeps the whole sprite between the top bar and the bottom of GameBounds.
        /// </summary>
        protected virtual void RestrictToScreen()
        {
            if (Owner == 1)
            {
                if(Position.X > 640)
                {
                    Position.X = 640;
                }
                if(Position.X < GameManager.GameBounds.X)
                {
                    Position.X = GameManager.GameBounds.X;
                }
            }

            if (Owner == 2)
            {
                int right = GameManager.GameBounds.Right - m_texture.Width;
                if(Position.X > right)
                {
                    Position.X = right;
                }
                int left = 640;
                if(Position.X < left)
                {
                    Position.X = left;
                }
            }

            if(Position.Y +m_texture.Height > GameManager.GameBounds.Bottom)
            {
                Position.Y = GameManager.GameBounds.Bottom - m_texture.Height;
            }

            //we don't allow it past the bottom bar
            int top = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height;
            if(Position.Y < top)
            {
                Position.Y = top;
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            if(active) 
                base.Draw(sp);
        }
    }
}
