using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace XnLib
{
	/// <summary>
	/// Class that records input via frame count and reads it from an xml file.
	/// </summary>
	public class XnKeyLogger
	{
		// current log
		private LogData m_logData;
		// log timer
		private uint m_frameCount;
		// is playback on or record
		private bool m_isActive;

		/// <summary>
		/// Constructor, doesn't start till Start() is called.
		/// </summary>
		public XnKeyLogger()
		{
			m_frameCount = 0;
			m_isActive = false;
			m_logData = new LogData();
		}

		/// <summary>
		/// Add a key log
		/// </summary>
		/// <param name="key"></param>
		public void AddLog(Keys key)
		{
			// Entries are appended only while active, and the frame counter only rises. Each list
			// therefore stays ordered by frame, and the lookups rely on that.
			if (m_isActive)
				m_logData.AddLog(key, m_frameCount);
		}

		/// <summary>
		/// add a button log
		/// </summary>
		/// <param name="index"></param>
		/// <param name="button"></param>
		public void AddLog(PlayerIndex index, Buttons button)
		{
			if (m_isActive)
				m_logData.AddLog(button, index, m_frameCount);
		}

		/// <summary>
		/// add a thumb stick log
		/// </summary>
		/// <param name="index"></param>
		/// <param name="thumbStick"></param>
		/// <param name="isLeftThumb"></param>
		public void AddLog(PlayerIndex index, Vector2 thumbStick, bool isLeftThumb)
		{
			if (m_isActive)
				m_logData.AddLog(index, thumbStick, m_frameCount, isLeftThumb);
		}

		/// <summary>
		/// start record
		/// </summary>
		public void Start()
		{
			m_isActive = true;
		}

		/// <summary>
		/// end current record
		/// </summary>
		public void Stop()
		{
			m_isActive = false;
		}

		public void Reset()
		{
			// The loaded or recorded log is kept. Only the frame counter and the active flag go
			// back.
			m_frameCount = 0;
			m_isActive = false;
		}

		/// <summary>
		/// update frame count
		/// </summary>
		public void Update()
		{
			// Frames are counted only while active, so a stopped logger also pauses playback time.
			if (m_isActive)
				m_frameCount++;
		}

		/// <summary>
		/// saves log to xml file
		/// </summary>
		public void SaveLog()
		{
			string name = Path.Combine(Directory.GetCurrentDirectory(), @"KeyLog.xml");

			XmlSerializer serializer = new XmlSerializer(typeof(LogData));
			using (FileStream stream = new FileStream(name, FileMode.Create))
			{
				serializer.Serialize(stream, m_logData);
			}
		}

		/// <summary>
		/// loads log from xml file
		/// </summary>
		public void LoadLog()
		{
			// current directory + file name
			string file = @"KeyLog.xml";
			// The path is relative to the working directory, and FileMode.Open throws if the file
			// is absent.
			string name = Path.Combine(Directory.GetCurrentDirectory(), file);

			XmlSerializer serializer = new XmlSerializer(typeof(LogData));
			// Both are disposed on leaving, also when deserialization throws.
			using FileStream stream = new FileStream(name, FileMode.Open);

			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are rejected and no resolver is set, so reading fetches no external entities.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using XmlReader reader = XmlReader.Create(stream, settings);

			// This replaces the whole log, including anything recorded before.
			m_logData = (LogData)serializer.Deserialize(reader);
		}

		public bool GetLog(uint frame, Keys key)
		{
			bool response = false;
			// Reads are destructive: entries before the requested frame are deleted. Frames must
			// be queried in non-decreasing order, and an earlier frame cannot be revisited.
			for (int i = 0; i < m_logData.m_keyLogs.Count; ++i)
			{
				if (m_logData.m_keyLogs[i].FrameCount < frame)
				{
					m_logData.m_keyLogs.RemoveAt(i);
					// Step back so the element shifted into slot i is not skipped.
					--i;
				}
				else if (m_logData.m_keyLogs[i].FrameCount == frame)
				{
					if (key == m_logData.m_keyLogs[i].Key)
						response = true;
				}
				else if (m_logData.m_keyLogs[i].FrameCount > frame)
				{
					// The list is ordered by frame, so nothing later can match.
					break;
				}
			}

			return response;
		}

		public Vector2 GetLog(uint frame, LogData.InputType type, PlayerIndex index)
		{
			Vector2 response = Vector2.Zero;
			// Thumbstick and button queries share m_padLogs, so either one drops earlier pad
			// entries for both. When several entries match, the last one wins. If none match, the
			// result is Vector2.Zero.
			for (int i = 0; i < m_logData.m_padLogs.Count; ++i)
			{
				if (m_logData.m_padLogs[i].FrameCount < frame)
				{
					m_logData.m_padLogs.RemoveAt(i);
					--i;
				}
				else if (m_logData.m_padLogs[i].FrameCount == frame)
				{
					if (type == m_logData.m_padLogs[i].Type && index == m_logData.m_padLogs[i].Index)
					{
						response = m_logData.m_padLogs[i].ThumbStick;
					}
				}
				else if (m_logData.m_padLogs[i].FrameCount > frame)
					break;
			}

			return response;
		}

		public bool GetLog(uint frame, Buttons button, PlayerIndex index)
		{
			bool response = false;
			for (int i = 0; i < m_logData.m_padLogs.Count; ++i)
			{
				if (m_logData.m_padLogs[i].FrameCount < frame)
				{
					m_logData.m_padLogs.RemoveAt(i);
					--i;
				}
				else if (m_logData.m_padLogs[i].FrameCount == frame)
				{
					if (button == m_logData.m_padLogs[i].Button && index == m_logData.m_padLogs[i].Index)
					{
						response = true;
					}
				}
				else if (m_logData.m_padLogs[i].FrameCount > frame)
					break;
			}

			return response;
		}

		/// <summary>
		/// Data class to represent log
		/// </summary>
		public class LogData
		{
			/// <summary>
			/// XmlSerializer uses the public fields and the parameterless constructor, and these
			/// field names become the XML element names.
			/// </summary>
			public List<PadData> m_padLogs;
			public List<KeyData> m_keyLogs;

			public LogData()
			{
				m_padLogs = new List<PadData>();
				m_keyLogs = new List<KeyData>();
			}

			public void AddLog(Keys key, uint time)
			{
				KeyData data;
				data.Key = key;
				data.FrameCount = time;

				m_keyLogs.Add(data);
			}

			public void AddLog(Buttons button, PlayerIndex index, uint time)
			{
				PadData data;
				data.Button = button;
				data.FrameCount = time;
				data.Index = index;
				data.Type = InputType.Button;
				data.ThumbStick = Vector2.Zero;

				m_padLogs.Add(data);
			}

			public void AddLog(PlayerIndex index, Vector2 thumbStick, uint time, bool isLeftThumb)
			{
				PadData data;
				// Every field of a local struct must be assigned before it is used, so the unused
				// button gets a filler value.
				data.Button = Buttons.BigButton;
				data.FrameCount = time;
				data.Index = index;
				data.ThumbStick = thumbStick;
				if (isLeftThumb)
					data.Type = InputType.LeftThumb;
				else
					data.Type = InputType.RightThumb;

				m_padLogs.Add(data);
			}

			public void Clear()
			{
				m_keyLogs.Clear();
				m_padLogs.Clear();
			}

			public enum InputType
			{
				Key,
				Button,
				LeftThumb,
				RightThumb
			}

			public struct KeyData
			{
				public uint FrameCount;
				public Keys Key;
			}

			public struct PadData
			{
				public uint FrameCount;
				public Buttons Button;
				public PlayerIndex Index;
				public Vector2 ThumbStick;
				public InputType Type;
			}
		}
	}
}
