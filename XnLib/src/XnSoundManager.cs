/*
 * Static helpers that start or stop background music through the XNA MediaPlayer and play sound
 * effects, either passed in directly or looked up by name in XnResource.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace XnLib
{
	public static class XnSoundManager
	{
		/// <summary>
		/// IsRepeating is a MediaPlayer-wide setting, set here after Play, so the loop flag applies
		/// to whatever song is now playing.
		/// </summary>
		public static void PlayBGM(Song song, bool loop)
		{
			MediaPlayer.Play(song);
			MediaPlayer.IsRepeating = loop;
		}

		public static void PlayBGM(string name, bool loop)
		{
			MediaPlayer.Play(XnResource.GetSong(name));
			MediaPlayer.IsRepeating = loop;
		}

		public static void StopBGM()
		{
			MediaPlayer.Stop();
		}

		public static void PlaySE(SoundEffect se)
		{
			se.Play();
		}

		public static void PlaySE(SoundEffect se, float volume, float pitch, float pan)
		{
			se.Play(volume, pitch, pan);
		}

		public static void PlaySE(string name)
		{
			XnResource.GetSE(name).Play();
		}

		public static void PlaySE(string name, float volume, float pitch, float pan)
		{
			XnResource.GetSE(name).Play(volume, pitch, pan);
		}
	}
}
