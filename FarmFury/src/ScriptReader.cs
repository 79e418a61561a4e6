/*
 * Reads a story script one command at a time, where the script is loaded through the content
 * pipeline as a list of lines. Each ReadNext call consumes a tag line such as [text] and, for
 * every tag but [end], the argument line after it. It returns a CommandData with the fields for
 * that command filled in. A position index is the only read state: Load replaces the lines without
 * resetting it, while Clear resets it and empties the lines. Numeric ids in scripts are one-based
 * and become zero-based values here.
 */
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace FarmFury
{
	/// <summary>
	/// The reader for .fscr files.
	/// </summary>
	class ScriptReader
	{
		public enum CommandType
		{
			Message = 0,
			LoadCharacter,
			LoadBG,
			LoadScript,
			LoadSE,
			LoadBGM,
			LoadVoice,
			PlaySE,
			PlayBGM,
			PlayVoice,
			StopBGM,
			ChangeFaceIcon,
			ChangeShowCharacter,
			SetEnemy,
			EndStory,
			/// <summary>
			/// Size equals 15, the number of members above it.
			/// </summary>
			Size
		}

		/// <summary>
		/// Only the fields that belong to Type are filled, and the rest keep their default values.
		/// </summary>
		public struct CommandData
		{
			public CommandType Type;
			public string Text;
			public CharacterType CharacterType;
			public int NextFaceIcon;
			public bool ShowCharacter;
			public Vector2 Position;
			public CharacterType Enemy;
			public string ToLoad;
			public float Volume;
		}

		const string _SCRIPT_DIR = "Arcade/Story/";
		
		public const char _SCRIPT_COMMENT = '/';
		public const char _SCRIPT_START_COMMAND = '[';
		public const char _SCRIPT_END_COMMAND = ']';

		public const string _SCRIPT_TEXT = "[text]";
		public const string _SCRIPT_LOAD_CHARA = "[chara]";
		public const string _SCRIPT_LOAD_BG = "[bg]";
		public const string _SCRIPT_CHANGE_ICON = "[face]";
		public const string _SCRIPT_CHANGE_SHOW = "[show]";
		public const string _SCRIPT_SET_ENEMY = "[enemy]";
		public const string _SCRIPT_END = "[end]";

		public const string _SCRIPT_LOAD_BGM = "[loadbgm]";
		public const string _SCRIPT_LOAD_SE = "[loadse]";
		public const string _SCRIPT_LOAD_VOICE = "[loadvoice]";
		public const string _SCRIPT_PLAY_BGN = "[playbgm]";
		public const string _SCRIPT_PLAY_SE = "[playse]";
		public const string _SCRIPT_PLAY_VOICE = "[playvoice]";
		public const string _SCRIPT_STOP_BGM = "[stopbgm]";

		private List<string> m_scripts;
		private CommandType m_currentCommandType;
		private int m_currentCommandIndex;

		public ScriptReader()
		{
			m_currentCommandIndex = 0;
		}

		~ScriptReader()
		{
			// The null-conditional is needed because the finalizer can run on a reader whose Load
			// was never called.
			m_scripts?.Clear();
			m_scripts = null;
		}

		public void Load(ContentManager content, string fileName)
		{
			// A copy, so Clear and the finalizer never empty the list that the content manager caches.
			m_scripts = new List<string>(content.Load<List<string>>(_SCRIPT_DIR + fileName));
		}

		public void Clear()
		{
			m_currentCommandIndex = 0;
			// This throws if Load has not been called, since m_scripts is still null.
			m_scripts.Clear();
		}

		public CommandData ReadNext()
		{
			CommandData data = new CommandData();

			// Past the last line, and after [end] has emptied the list, every call returns
			// EndStory.
			if (m_currentCommandIndex >= m_scripts.Count)
			{
				m_currentCommandType = CommandType.EndStory;
				data.Type = CommandType.EndStory;
				return data;
			}

			string command = m_scripts[m_currentCommandIndex];
			// Each case that reads an argument expects it on the next line, so a tag on the last
			// line makes the list indexer throw ArgumentOutOfRangeException.
			m_currentCommandIndex++;

			switch (command)
			{
				case _SCRIPT_TEXT:
					data.Text = m_scripts[m_currentCommandIndex];
					data.Type = CommandType.Message;
					m_currentCommandIndex++;
					break;

				case _SCRIPT_LOAD_CHARA:
					data.Type = CommandType.LoadCharacter;
					var charaComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					// The argument is "id,x,y", so for example "2,100.5,40" gives CharacterType
					// value 1 at (100.5, 40). InvariantCulture makes "." the decimal point in any
					// locale.
					data.CharacterType = (CharacterType)(int.Parse(charaComponents[0]) - 1);
					data.Position = new Vector2(float.Parse(charaComponents[1], CultureInfo.InvariantCulture), float.Parse(charaComponents[2], CultureInfo.InvariantCulture));
					m_currentCommandIndex++;
					break;

				case _SCRIPT_LOAD_BG:
					data.Text = "Arcade/Background/" + m_scripts[m_currentCommandIndex];
					data.Type = CommandType.LoadBG;
					m_currentCommandIndex++;
					break;
				
				case _SCRIPT_CHANGE_ICON:
					var faceComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					data.Type = CommandType.ChangeFaceIcon;
					data.CharacterType = (CharacterType)(int.Parse(faceComponents[0]) - 1);
					// For example, "1,3" gives CharacterType value 0 and face index 2.
					data.NextFaceIcon = int.Parse(faceComponents[1]) - 1;
					m_currentCommandIndex++;
					break;

				case _SCRIPT_CHANGE_SHOW:
					var showComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					data.Type = CommandType.ChangeShowCharacter;
					data.CharacterType = (CharacterType)(int.Parse(showComponents[0]) - 1);
					// Any value above 0 shows the character, and 0 or a negative value hides it.
					data.ShowCharacter = int.Parse(showComponents[1]) > 0;
					m_currentCommandIndex++;
					break;

				case _SCRIPT_SET_ENEMY:
					data.Type = CommandType.SetEnemy;
					data.Enemy = (CharacterType)(int.Parse(m_scripts[m_currentCommandIndex]) - 1);
					m_currentCommandIndex++;
					break;

				case _SCRIPT_END:
					data.Type = CommandType.EndStory;
					// Only [end] consumes no argument line, and Clear resets the index and empties
					// the list.
					Clear();
					break;

				case _SCRIPT_LOAD_BGM:
					data.Type = CommandType.LoadBGM;
					data.Text = m_scripts[m_currentCommandIndex];
					// Text keeps the bare name and ToLoad holds the full content path.
					data.ToLoad = "Arcade/Sound/BGM/" + m_scripts[m_currentCommandIndex];
					m_currentCommandIndex++;
					break;

				case _SCRIPT_LOAD_SE:
					data.Type = CommandType.LoadSE;
					data.Text = m_scripts[m_currentCommandIndex];
					data.ToLoad = "Arcade/Sound/SE/" + m_scripts[m_currentCommandIndex];
					m_currentCommandIndex++;
					break;

				case _SCRIPT_LOAD_VOICE:
					data.Type = CommandType.LoadVoice;
					data.Text = m_scripts[m_currentCommandIndex];
					data.ToLoad = "Arcade/Sound/Voice/" + m_scripts[m_currentCommandIndex];
					m_currentCommandIndex++;
					break;


				case _SCRIPT_PLAY_SE:
					var seComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					data.Type = CommandType.PlaySE;
					data.Text = seComponents[0];
					// The argument is "name,volume", so for example "hit,0.5" gives Text "hit" and
					// Volume 0.5.
					data.Volume = float.Parse(seComponents[1], CultureInfo.InvariantCulture);
					m_currentCommandIndex++;
					break;
					
				case _SCRIPT_PLAY_BGN:
					var bgmComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					data.Type = CommandType.PlayBGM;
					data.Text = bgmComponents[0];
					data.Volume = float.Parse(bgmComponents[1], CultureInfo.InvariantCulture);
					m_currentCommandIndex++;
					break;

				case _SCRIPT_PLAY_VOICE:
					var voiceComponents = m_scripts[m_currentCommandIndex].Split(new char[] { ',' });
					data.Type = CommandType.PlayVoice;
					data.Text = voiceComponents[0];
					data.Volume = float.Parse(voiceComponents[1], CultureInfo.InvariantCulture);
					m_currentCommandIndex++;
					break;

				default:
					// An unrecognised line also skips the line after it, and the returned data
					// keeps the default Type, Message, with null Text.
					m_currentCommandIndex++;
					break;
			}

			return data;
		}
	}
}
