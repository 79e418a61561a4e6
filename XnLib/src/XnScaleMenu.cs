using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace XnLib;

/// <summary>
/// This menu class is used to uniformly scale each menu item from a min value to a max value.
/// The nearest menu item to the cursor will be larger than the rest of the items.
/// </summary>
public class XnScaleMenu : XnMenu
{
	/// <summary>
	/// Half of this times the scale is shifted up and left when drawing, so an item grows roughly
	/// around its point; at scale 1.5 the shift is 16.5 pixels.
	/// </summary>
	protected const float _POSITION_ADJUSTMENT = 22f;

	/// <summary>
	/// MinScale and MaxScale are read/write. MinScale and MaxScale will be update for the standard/most used startup menus.
	/// </summary>
	public float MaxScale { get; set; }
	public float MinScale { get; set; }

	/// <summary>
	/// Holds one scale per item, kept parallel to m_menuItems only through the two overridden
	/// AddMenuItem overloads; other overloads leave it shorter.
	/// </summary>
	protected List<float> m_scales;

	public XnScaleMenu(Texture2D icon, Color selectedColour, Color unSelectedColour) : base(icon, selectedColour, unSelectedColour)
	{
		m_scales = new List<float>();
		MaxScale = 1.5f;
		MinScale = 1f;
	}
	public XnScaleMenu(Texture2D icon, Color selectedColour, Color unSelectedColour, float minScale, float maxScale) : base(icon, selectedColour,
		unSelectedColour)
	{
		m_scales = new List<float>();
		MaxScale = maxScale;
		MinScale = minScale;
	}

	public override void AddMenuItem(string name, Vector2 position)
	{
		base.AddMenuItem(name, position);
		m_scales.Add(MinScale);
	}

	public override void AddMenuItem(string name, Vector2 position, bool enabled, int number)
	{
		base.AddMenuItem(name, position, enabled, number);
		m_scales.Add(MinScale);
	}

	public override Vector2 GetCurrentPosition()
	{
		Vector2 pos = m_menuItems[m_currentMenuItem].Position;
		// Matches the horizontal shift used in Draw so the reported position follows the scaled
		// text.
		pos.X -= (_POSITION_ADJUSTMENT * m_scales[m_currentMenuItem]) / 2f;
		return pos;
	}

	public override Vector2 GetCurrentEndPosition(SpriteFont font)
	{
		Vector2 pos = GetCurrentPosition();
		float size = font.MeasureString(m_menuItems[m_currentMenuItem].Text).X * m_scales[m_currentMenuItem];
		return new Vector2(pos.X + size, pos.Y);
	}

	/// <summary>
	/// Resets the menu items back to minimum scale
	/// </summary>
	public void ResetScales()
	{
		for (int i = 0, count = m_scales.Count; i < count; i++)
		{
			m_scales[i] = MinScale;
		}
	}

	public override void Update(float delta)
	{
		base.Update(delta);

		for (int i = 0; i < m_scales.Count; i++)
		{
			if (i == CurrentIndex)
			{
				if (m_scales[i] < MaxScale)
				{
					// Grows at 1.5 per second and may overshoot MaxScale by up to one frame's
					// step, since the value is not clamped.
					m_scales[i] += delta * 1.5f;
				}
			}
			else
			{
				if (m_scales[i] > MinScale)
				{
					// Shrinks at the same rate and may undershoot MinScale by one frame's step.
					m_scales[i] -= delta * 1.5f;
				}
			}
		}
	}

	public override void Draw(SpriteBatch spriteBatch, SpriteFont font, bool drawIcon)
	{
		int offSet = 20;

		if (m_menuItems.Count > 0 && m_icon != null)
		{
			if (drawIcon)
			{
				spriteBatch.Draw(m_icon, new Rectangle((int)m_menuItems[m_currentMenuItem].Position.X - offSet - 10,
					(int)m_menuItems[m_currentMenuItem].Position.Y, offSet, offSet), Color.White);
			}
		}

		// Iterates the scale list, so items added through overloads that skip m_scales are not
		// drawn and disabled items get no disabled colour.
		for (int i = 0; i < m_scales.Count; i++)
		{
			Vector2 pos = m_menuItems[i].Position;
			pos.Y -= (_POSITION_ADJUSTMENT * m_scales[i]) / 2f;
			pos.X -= (_POSITION_ADJUSTMENT * m_scales[i]) / 2f;

			if (i == CurrentIndex)
			{
				spriteBatch.DrawString(font, m_menuItems[i].Text, pos, m_selectedColour, 0, Vector2.Zero, m_scales[i], SpriteEffects.None, 0);
			}
			else
			{
				spriteBatch.DrawString(font, m_menuItems[i].Text, pos, m_unSelectedColour, 0, Vector2.Zero, m_scales[i], SpriteEffects.None, 0);
			}
		}
	}
}
