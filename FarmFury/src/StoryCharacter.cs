/*
 * Holds one story-mode character's body texture and three face textures, loaded by a naming
 * convention from the character type. It draws the selected face with the body directly beneath
 * it. LoadTextures must run before Draw, since Draw indexes the face list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
	/// <summary>
	/// Represent the characters used in the story mode.
	/// </summary>
	class StoryCharacter
	{
		const int _NUM_FACE_TYPES = 3;
		const string _TEXTURE_DIR = "Arcade/Chara/";

		Texture2D m_bodyTexture;
		List<Texture2D> m_faceTextures;
		Vector2 m_position;
		int m_currentFaceIndex;
		bool m_isActive;

		public StoryCharacter(Vector2 position)
		{
			m_currentFaceIndex = 0;
			m_position = position;
			m_isActive = true;
			m_faceTextures = new List<Texture2D>(_NUM_FACE_TYPES);
		}

		~StoryCharacter()
		{
			m_faceTextures.Clear();
			m_faceTextures = null;
			m_bodyTexture = null;
		}

		public bool IsActive
		{
			get { return m_isActive; }
			set { m_isActive = value; }
		}

		public void SetPosition(Vector2 position)
		{
			m_position = position;
		}

		public void LoadTextures(ContentManager content, CharacterType chara)
		{
			// The list is cleared first so that a second load replaces the faces instead of
			// appending to them.
			m_faceTextures.Clear();

			// Type values are zero-based and file names are one-based, so value 0 loads Chara1Body
			// and Chara1Face1 to Chara1Face3 under Arcade/Chara/.
			string type = "Chara" + ((int)chara + 1).ToString();
			m_bodyTexture = content.Load<Texture2D>(_TEXTURE_DIR + type + "Body");

			for (int i = 0; i < _NUM_FACE_TYPES; i++)
			{
				Texture2D tex = content.Load<Texture2D>(_TEXTURE_DIR + type + "Face" + (i + 1).ToString());
				m_faceTextures.Add(tex);
			}
		}

		public bool ChangeFaceIcon(int index)
		{
			// Before LoadTextures the list is empty, so every index is rejected and the current
			// face stays.
			if (index >= m_faceTextures.Count)
			{
				return false;
			}

			m_currentFaceIndex = index;

			return true;
		}

		public void Draw(SpriteBatch sp)
		{
			if (m_isActive)
			{
				//draw face
				sp.Draw(m_faceTextures[m_currentFaceIndex], m_position, Color.White);

				//draw body
				Vector2 bodyPosition = new Vector2(m_position.X, m_position.Y + m_faceTextures[m_currentFaceIndex].Height);
				// The body's top is offset by the current face texture's height, so faces of
				// different heights move the body.
				sp.Draw(m_bodyTexture, bodyPosition, Color.White);
			}
		}
	}
}
