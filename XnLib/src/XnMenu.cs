using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace XnLib;

/// <summary>
/// Reusable menu class that supports moving through a list of items up/down or right/left as well as having a disabled state for menu items
/// </summary>
public class XnMenu
{
	public bool HasMoved;
	public bool IsKeyboardEnabled = true;

	protected List<PlayerIndex> m_controllers;
	protected List<MenuItem> m_menuItems;
	protected Texture2D m_icon;
	protected List<string> m_menuText;
	protected List<Vector2> m_textPosition;

	protected Color m_selectedColour;
	protected Color m_unSelectedColour;
	protected Color m_disabledColour = Color.Black;

	protected int m_currentMenuItem;
	protected int m_previousMenuItem = 0;
	protected bool m_selected;
	protected bool m_isUpDown;
	protected bool m_canMove;

	/// <summary>
	/// Number is a lookup value separate from the list index; it defaults to the insertion index
	/// unless given.
	/// </summary>
	protected class MenuItem
	{
		public Vector2 Position = Vector2.Zero;
		public string Text = "";
		public float Scale = 1;
		public bool Enabled = true;
		public int Number = -1;

		public MenuItem(string text, Vector2 pos, bool enabled, int number, float scale)
		{
			Position = pos;
			Text = text;
			Enabled = enabled;
			Number = number;
			Scale = scale;
		}
	}

	/// <summary>
	/// Sets the colour of disabled menu items
	/// </summary>
	/// <param name="colour"></param>
	public void SetDisableColour(Color colour)
	{
		m_disabledColour = colour;
	}

	/// <summary>
	/// Default constructor. Is up-down and can move.
	/// </summary>
	public XnMenu(Texture2D icon, Color selectedColour, Color unSelectedColour)
	{
		m_controllers = new List<PlayerIndex>();

		m_menuItems = new List<MenuItem>();

		m_icon = icon;
		m_menuText = new List<string>();
		m_textPosition = new List<Vector2>();

		m_selectedColour = selectedColour;
		m_unSelectedColour = unSelectedColour;

		m_currentMenuItem = 0;
		m_selected = false;
		m_isUpDown = true;

		m_canMove = true;
	}
	/// <summary>
	/// Constructor with bool to set up down or right left. Can move.
	/// </summary>
	public XnMenu(Texture2D icon, Color selectedColour, Color unSelectedColour, bool isUpDown)
	{
		m_controllers = new List<PlayerIndex>();

		m_menuItems = new List<MenuItem>();

		m_icon = icon;
		m_menuText = new List<string>();
		m_textPosition = new List<Vector2>();

		m_selectedColour = selectedColour;
		m_unSelectedColour = unSelectedColour;

		m_currentMenuItem = 0;
		m_selected = false;
		m_isUpDown = isUpDown;

		m_canMove = true;
	}
	/// <summary>
	/// The most specific constructor with bool to set up down or right left and always in the menu.
	/// </summary>
	public XnMenu(Texture2D icon, Color selectedColour, Color unSelectedColour, bool isUpDown, bool canMove)
	{
		m_controllers = new List<PlayerIndex>();

		m_menuItems = new List<MenuItem>();

		m_icon = icon;
		m_menuText = new List<string>();
		m_textPosition = new List<Vector2>();

		m_selectedColour = selectedColour;
		m_unSelectedColour = unSelectedColour;

		m_currentMenuItem = 0;
		m_selected = false;
		m_isUpDown = isUpDown;

		m_canMove = canMove;
	}

	/// <summary>
	/// The current index in the list of menu items. Can pass in a different index.
	/// </summary>
	public int CurrentIndex
	{
		get { return m_currentMenuItem; }
		set { m_currentMenuItem = value; }
	}
	/// <summary>
	/// Gets the index before the current index.
	/// </summary>
	public int PreviousIndex
	{
		get { return m_previousMenuItem; }
	}
	/// <summary>
	/// Returns the text of the menu item selected.
	/// </summary>
	public string SelectedItem
	{
		// Like the other current-item accessors, this throws when the menu has no items.
		get { return m_menuItems[m_currentMenuItem].Text; }
	}
	/// <summary>
	/// The icon texture used for drawing in the menu.
	/// </summary>
	protected Texture2D Texture
	{
		get { return m_icon; }
	}
	/// <summary>
	/// Gets if a menu item has been selected. Can also set if a menu item has been selected.
	/// </summary>
	public bool IsSelected
	{
		get { return m_selected; }
		set { m_selected = value; }
	}
	/// <summary>
	/// The number of items in the menu.
	/// </summary>
	public int ItemCount
	{
		get { return m_menuItems.Count; }
	}
	/// <summary>
	/// Returns the current position where the menu icon should go.
	/// </summary>
	public Vector2 IconPosition
	{
		get
		{
			return m_menuItems[m_currentMenuItem].Position;
		}
	}

	/// <summary>
	/// Adds a menu item
	/// </summary>
	/// <param name="name">Name of the menu item</param>
	/// <param name="position">Position of the menu item on screen</param>
	public virtual void AddMenuItem(string name, Vector2 position)
	{
		// The item number is the count before adding, so with this overload numbers run 0, 1, 2 in
		// insertion order.
		m_menuItems.Add(new MenuItem(name, position, true, m_menuItems.Count, 1));
	}

	/// <summary>
	/// Adds a menu item with a different starting scale than the regular 1f
	/// </summary>
	public virtual void AddMenuItem(string name, Vector2 position, float scale)
	{
		m_menuItems.Add(new MenuItem(name, position, true, m_menuItems.Count, scale));
	}

	/// <summary>
	/// Adds an item and sets if the item is disabled.
	/// </summary>
	public virtual void AddMenuItem(string name, Vector2 position, bool enabled)
	{
		m_menuItems.Add(new MenuItem(name, position, enabled, m_menuItems.Count, 1));
	}
	/// <summary>
	/// Adds an item that can now be looked up by a number
	/// </summary>
	public virtual void AddMenuItem(string name, Vector2 position, bool enabled, int number)
	{
		// The number is caller supplied and may repeat or skip values; nothing enforces
		// uniqueness.
		m_menuItems.Add(new MenuItem(name, position, enabled, number, 1));
	}
	/// <summary>
	/// Most specific way to add an menu item
	/// </summary>
	public virtual void AddMenuItem(string name, Vector2 position, bool enabled, int number, float scale)
	{
		m_menuItems.Add(new MenuItem(name, position, enabled, number, scale));
	}
	/// <summary>
	/// Adds a menu text (non-selectable) items
	/// </summary>
	/// <param name="text">the text for the item</param>
	/// <param name="position">the position of the item</param>
	public void AddMenuText(string text, Vector2 position)
	{
		m_menuText.Add(text);
		m_textPosition.Add(position);
	}

	/// <summary>
	/// Adds a controller that this menu will moniter.
	/// </summary>
	/// <param name="controller">The index of the controller in the XnInput static class</param>
	public void AddController(PlayerIndex controller)
	{
		m_controllers.Add(controller);
	}
	/// <summary>
	/// Resets the list of controllers monitering the menu.
	/// </summary>
	public void ClearControllers()
	{
		m_controllers.Clear();
	}

	public virtual void SelectTop()
	{
		m_currentMenuItem = 0;
	}

	/// <summary>
	/// Disabling the current item does not move the selection; the next Update steps past it.
	/// </summary>
	public virtual void EnableItem(bool enable, int index)
	{
		m_menuItems[index].Enabled = enable;
	}

	/// <summary>
	/// Gets the item number of a specific index in the menuItem lsit 
	/// </summary>
	public int GetItemValue(int index)
	{
		return m_menuItems[index].Number;
	}
	/// <summary>
	/// Returns the value of the menu item
	/// </summary>
	/// <returns>int</returns>
	public int GetCurrentItemValue()
	{
		return m_menuItems[m_currentMenuItem].Number;
	}

	/// <summary>
	/// Gets the text of a menu item at the specific index
	/// </summary>
	/// <returns>the text of the menu item as a string</returns>
	public string GetItemText(int index)
	{
		return m_menuItems[index].Text;
	}
	/// <summary>
	/// Returns the text of the menu item that is selected
	/// </summary>
	/// <returns>the text of the selected item as a string</returns>
	public string GetCurrentItemText()
	{
		return m_menuItems[m_currentMenuItem].Text;
	}

	/// <summary>
	/// Gets the current top left position of the current menu item
	/// </summary>
	/// <returns>the position of the item</returns>
	public virtual Vector2 GetCurrentPosition()
	{
		return m_menuItems[m_currentMenuItem].Position;
	}

	/// <summary>
	/// Gets the current position of the right end of the menu item's text
	/// </summary>
	/// <param name="font">Sprite font for the item</param>
	/// <returns>The position of the end, returns it as a Vector2 with Y being the position of the item</returns>
	public virtual Vector2 GetCurrentEndPosition(SpriteFont font)
	{
		Vector2 pos = m_menuItems[m_currentMenuItem].Position;
		float size = font.MeasureString(m_menuItems[m_currentMenuItem].Text).X;
		return new Vector2(pos.X + size, pos.Y);
	}

	/// <summary>
	/// Moves to the next menu item
	/// </summary>
	public virtual void SelectNext()
	{
		HasMoved = true;
		m_previousMenuItem = m_currentMenuItem;
		if (m_currentMenuItem < m_menuItems.Count - 1)
		{
			m_currentMenuItem++;
		}
		else
		{
			m_currentMenuItem = 0;
		}

		// If every item is disabled this loop never ends; at least one item must stay enabled.
		while (!m_menuItems[m_currentMenuItem].Enabled)
		{
			m_currentMenuItem++;
			if (m_currentMenuItem >= m_menuItems.Count)
			{
				m_currentMenuItem = 0;
			}
		}
	}

	/// <summary>
	/// Moves forwards by integers and can make a menu stop when it reaches the end of the menu, good for displaing a list
	/// </summary>
	/// <param name="moveAmount">how many spots to move</param>
	/// <param name="isLoop">whether the menu loops or stop</param>
	public virtual void SelectNext(int moveAmount, bool isLoop)
	{
		HasMoved = true;
		m_previousMenuItem = m_currentMenuItem;
		// Example: with 5 items at index 3 and moveAmount 4, target 7 becomes 4 when not looping,
		// or level 3 gives index 2 when looping.
		int target = m_currentMenuItem + moveAmount;

		if (target >= m_menuItems.Count)
		{
			if (!isLoop)
				target = m_menuItems.Count - 1;
			else
			{
				int level = target - (m_menuItems.Count - 1);
				target = System.Math.Max(0, level - 1);
			}
		}

		// A disabled target is skipped forwards with wrap-around, and all items disabled would
		// loop forever.
		while (!m_menuItems[target].Enabled)
		{
			target++;
			if (target >= m_menuItems.Count)
			{
				target = 0;
			}
		}

		m_currentMenuItem = target;
	}

	/// <summary>
	/// Moves to the previous menu item
	/// </summary>
	public virtual void SelectPrevious()
	{
		HasMoved = true;
		m_previousMenuItem = m_currentMenuItem;
		if (m_currentMenuItem > 0)
		{
			m_currentMenuItem--;
		}
		else
		{
			// Wrapping below zero jumps to the last item, so an empty menu yields index -1 and the
			// loop below then throws.
			m_currentMenuItem = m_menuItems.Count - 1;
		}

		while (!m_menuItems[m_currentMenuItem].Enabled)
		{
			m_currentMenuItem--;
			if (m_currentMenuItem < 0)
			{
				m_currentMenuItem = m_menuItems.Count - 1;
			}
		}
	}

	/// <summary>
	/// Update allows the menu to select the next/previous item if a controller moniterd has been pressed.
	/// </summary>
	public virtual void Update(float delta)
	{
		// HasMoved only reports movement made during this Update call, or by direct Select calls
		// made after it.
		HasMoved = false;

		// Moves forward off a disabled current item, wrapping from the last item to the first.
		while (!m_menuItems[m_currentMenuItem].Enabled)
		{
			m_currentMenuItem = (m_currentMenuItem + 1) % m_menuItems.Count;
		}

		// loop through the controllers to see if a controller is pressing up/down(left/right)
		if (m_canMove)
		{
			int numPlayers = m_controllers.Count;
			if (m_isUpDown)
			{
				for (int i = 0; i < numPlayers; i++)
				{
					// Each monitored controller is checked in turn, so two controllers pressing on
					// the same frame move the selection twice.
					if (XnInput.IsPressed(m_controllers[i], Buttons.DPadUp) || XnInput.IsPressed(m_controllers[i], Buttons.LeftThumbstickUp))
					{
						SelectPrevious();
					}
					else if (XnInput.IsPressed(m_controllers[i], Buttons.DPadDown) || XnInput.IsPressed(m_controllers[i], Buttons.LeftThumbstickDown))
					{
						SelectNext();
					}
				}

				if (IsKeyboardEnabled)
				{
					// The keyboard is checked after the controllers and can add another step in
					// the same frame.
					if (XnInput.IsPressed(Keys.Up))
					{
						SelectPrevious();
					}
					else if (XnInput.IsPressed(Keys.Down))
					{
						SelectNext();
					}
				}
			}
			else
			{
				for (int i = 0; i < numPlayers; i++)
				{
					if (XnInput.IsPressed(m_controllers[i], Buttons.DPadRight) || XnInput.IsPressed(m_controllers[i], Buttons.LeftThumbstickRight))
					{
						SelectNext();
					}
					else if (XnInput.IsPressed(m_controllers[i], Buttons.DPadLeft) || XnInput.IsPressed(m_controllers[i], Buttons.LeftThumbstickLeft))
					{
						SelectPrevious();
					}
				}

				if (IsKeyboardEnabled)
				{
					if (XnInput.IsPressed(Keys.Right))
					{
						SelectNext();
					}
					else if (XnInput.IsPressed(Keys.Left))
					{
						SelectPrevious();
					}
				}
			}
		}

		// loop through the controllers to see if a controller pressed the A button
		// m_selected is cleared first, so a selection lasts only one frame, even with no
		// controllers monitored.
		m_selected = false;
		int num = m_controllers.Count;
		for (int i = 0; i < num; i++)
		{
			// The loop stops at the first controller pressing A or Start.
			if (XnInput.IsPressed(m_controllers[i], Buttons.A) || XnInput.IsPressed(m_controllers[i], Buttons.Start))
			{
				m_selected = true;
				break;
			}
			else
			{
				m_selected = false;
			}
		}

		// also if player has pressed enter
		if (IsKeyboardEnabled && !m_selected && XnInput.IsPressed(Keys.Enter))
			m_selected = true;

	}

	/// <summary>
	/// Draws the current menu to the screen 
	/// </summary>
	/// <param name="sp">spritebatch for drawing textures</param>
	/// <param name="font">the font used to draw</param>
	/// <param name="drawIcon">whether or not to draw an icon</param>
	public virtual void Draw(SpriteBatch sp, SpriteFont font, bool drawIcon)
	{
		// The icon is a 20 by 20 square placed 30 pixels left of the current item, so its right
		// edge leaves a 10 pixel gap.
		int offSet = 20;

		if (m_menuItems.Count > 0 && m_icon != null)
		{
			if (drawIcon)
			{
				sp.Draw(m_icon, new Rectangle((int)m_menuItems[m_currentMenuItem].Position.X - offSet - 10,
					(int)m_menuItems[m_currentMenuItem].Position.Y, offSet, offSet), Color.White);
			}
		}

		for (int i = 0; i < m_menuItems.Count; i++)
		{
			// The current item is checked first, so a selected disabled item still draws in the
			// selected colour.
			if (i == m_currentMenuItem)
			{
				sp.DrawString(font, m_menuItems[i].Text, m_menuItems[i].Position, m_selectedColour);
			}
			else if (!m_menuItems[i].Enabled)
			{
				sp.DrawString(font, m_menuItems[i].Text, m_menuItems[i].Position, m_disabledColour);
			}
			else
			{
				sp.DrawString(font, m_menuItems[i].Text, m_menuItems[i].Position, m_unSelectedColour);
			}
		}

		for (int i = 0; i < m_menuText.Count; i++)
		{
			// Plain text always uses the unselected colour and never takes part in selection.
			sp.DrawString(font, m_menuText[i], m_textPosition[i], m_unSelectedColour);
		}
	}
}
