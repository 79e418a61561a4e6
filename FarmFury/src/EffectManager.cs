/*
 * Creates, updates and draws particle effects of three kinds, one-shot bursts, persistent emitters
 * and trails, each kept in its own list. Setting Mode picks which loaded particle texture later
 * effects receive, and every create method passes that texture, the shared SpriteBatch and the
 * shared Random into the new effect, stores it and returns it to the caller. Update first removes
 * finished effects and then updates the rest, and Draw renders one-shots, then persistent effects,
 * then trails. The textures are loaded through the game's Content in the constructor, so content
 * must be loadable when the manager is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace FarmFury
{
	class EffectManager
	{
		//_[VARIABLES]________________________________________________________#

		List<OneShotParticleEffect> effects;
		List<PersistentParticleEffect> pEffects;
		List<TrailParticleEffect> tEffects;
		SpriteBatch batch;

		Texture2D texture;	//default dot
		Texture2D texture2; //bigger dot
		Texture2D sparkTex; //sparks
		Texture2D sparkTex2;// 90 degree sparks
		Texture2D texture3;	// no gradient
		Texture2D starTexture;

		/// <summary>
		/// Texture handed to each effect at creation; reassigning it through Mode does not change
		/// effects that already exist, since each received the reference when it was built.
		/// </summary>
		Texture2D texRef;

		Random rand;

		SpriteMode mode;

		public static Color GoodExplosionColor = new Color(0.95f, 0.27058823529411764705882352941176f, 0.039215686274509803921568627451f, 1);

		Game gRef;

		//_[PROPERTIES]_______________________________________________________#
		public SpriteMode Mode
		{
			get { return mode; }
			// Values not listed fall to default and keep the previous texture while still storing
			// the new mode.
			set
			{
				mode = value;
				switch (value)
				{
					case SpriteMode.SmallDot:
						texRef = texture;
						break;
					case SpriteMode.LargeDot:
						texRef = texture2;
						break;
					case SpriteMode.VerticalRectangle:
						texRef = sparkTex;
						break;
					case SpriteMode.HorizontalRectangle:
						texRef = sparkTex2;
						break;
					case SpriteMode.noGradientDot:
						texRef = texture3;
						break;
					case SpriteMode.Star:
						texRef = starTexture;
						break;
					default:
						break;
				}

			}
		}

		//_[CONSTRUCTOR]______________________________________________________#

		public EffectManager(SpriteBatch sBatch, Game game)
		{
			batch = sBatch;
			gRef = game;

			texture = gRef.Content.Load<Texture2D>("Particles/pointspr");
			texture2 = gRef.Content.Load<Texture2D>("Particles/pointspr2");
			sparkTex = gRef.Content.Load<Texture2D>("Particles/sparkspr");
			sparkTex2 = gRef.Content.Load<Texture2D>("Particles/sparkspr2");
			texture3 = gRef.Content.Load<Texture2D>("Particles/noGradDot");
			starTexture = gRef.Content.Load<Texture2D>("Particles/star");

			// Until Mode is set, new effects use the small default dot.
			texRef = texture;

			// These are only starting capacities; the lists grow past them if more effects are
			// created.
			effects = new List<OneShotParticleEffect>(150);
			pEffects = new List<PersistentParticleEffect>(50);
			tEffects = new List<TrailParticleEffect>(150);

			rand = new Random();
		}

		//_[FUNCTIONS_BASED]__________________________________________________#

		//Creates an "OneShotParticleEffect" in where all particles are spawned at once and then meh.
		//See the oneshot constructor in OneShotParticleEffect.cs to see what these parameters are.
		public OneShotParticleEffect CreateOneShot(OneShotEffects type, int amount, Color color, Vector2 location, float speed, float duration, float direction, float angleRange, float particleScale)
		{
			// The arguments are passed in the constructor's own order, with particleScale moved
			// ahead of speed and duration.
			OneShotParticleEffect effect = new OneShotParticleEffect(texRef, amount, color, location, particleScale, speed, duration, batch, rand, direction, angleRange, type);
			effects.Add(effect);
			return effect;
		}

		public PersistentParticleEffect CreatePersistant(PersistentEffects type, int amount, Color color, Vector2 location, float speed, float duration, float direction, float angleRange, float particleScale, float life)
		{
			PersistentParticleEffect effect = new PersistentParticleEffect(texRef, amount, color, location, particleScale, speed, duration, batch, rand, direction, angleRange, type, life);
			pEffects.Add(effect);
			return effect;
		}

		/// <summary>
		/// Follower variant: the GameObject focus and the offset vector go to the constructor
		/// overload that takes focus first.
		/// </summary>
		public PersistentParticleEffect CreateFollowerPersistant(PersistentEffects type, int amount, GameObject focus, Color color, Vector2 offset, float speed, float duration, float direction, float angleRange, float particleScale, float life)
		{
			PersistentParticleEffect effect = new PersistentParticleEffect(focus, texRef, amount, color, offset, particleScale, speed, duration, batch, rand, direction, angleRange, type, life);
			pEffects.Add(effect);
			return effect;
		}

		/// <summary>
		/// Unlike the follower trail, this one is given its own velocity as the last constructor
		/// argument.
		/// </summary>
		public TrailParticleEffect CreateMovingTrail(PersistentEffects type, int amount, Color color, Vector2 location, Vector2 velocity, float speed, float duration, float direction, float angleRange, float particleScale, float life)
		{
			TrailParticleEffect effect = new TrailParticleEffect(texRef, amount, color, location, particleScale, speed, duration, batch, rand, direction, angleRange, type, life, velocity);
			tEffects.Add(effect);
			return effect;
		}

		public TrailParticleEffect CreateFollowerTrail(PersistentEffects type, int amount, GameObject focus, Color color, Vector2 offset, float speed, float duration, float direction, float angleRange, float particleScale, float life)
		{
			TrailParticleEffect effect = new TrailParticleEffect(focus, texRef, amount, color, offset, particleScale, speed, duration, batch, rand, direction, angleRange, type, life);
			tEffects.Add(effect);
			return effect;
		}

		//_[FUNCTIONS_MISC]___________________________________________________#

		public void ClearEffects()
		{
			// Dropping the lists' references ends every effect at once; nothing is called on the
			// effects first.
			effects.Clear();
			pEffects.Clear();
			tEffects.Clear();
		}

		public void Draw()
		{
			int count = effects.Count;
			for (int i = 0; i < count; ++i)
			{
				effects[i].Draw();
			}
			count = pEffects.Count;
			for (int i = 0; i < count; ++i)
			{
				pEffects[i].Draw();
			}
			count = tEffects.Count;
			for (int i = 0; i < count; ++i)
			{
				tEffects[i].Draw();
			}
		}

        public static float FocalLength = 200;

		public void Update(float time)
		{
			// The index steps back after each removal so the effect that shifts into slot i is
			// checked too; one-shots go once effectDuration is below zero.
			for (int i = 0; i < effects.Count; ++i)
			{
				if (effects[i].effectDuration < 0)
				{
					effects.RemoveAt(i);
					--i;
				}
			}
			// Removal runs before updating, so an effect that finishes during this update stays in
			// its list, and is drawn, until the next call removes it.
			int count = effects.Count;
			for (int i = 0; i < count; ++i)
			{
				effects[i].Update(time);
			}
			// Persistent effects and trails are removed by their toDestroy flag rather than by a
			// duration.
			for (int i = 0; i < pEffects.Count; ++i)
			{
				if (pEffects[i].toDestroy == true)
				{
					pEffects.RemoveAt(i);
					--i;
				}
			}
			count = pEffects.Count;
			for (int i = 0; i < count; ++i)
			{
				pEffects[i].Update(time);
			}
			for (int i = 0; i < tEffects.Count; ++i)
			{
				if (tEffects[i].toDestroy == true)
				{
					tEffects.RemoveAt(i);
					--i;
				}
			}
			count = tEffects.Count;
			for (int i = 0; i < count; ++i)
			{
				tEffects[i].Update(time);
			}
		}
	}
}
