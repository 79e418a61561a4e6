using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace XnLib;

/// <summary>
/// A resource manager which manages game resource files
/// </summary>
public static class XnResource
{
	private static Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();
	private static Dictionary<string, SpriteFont> m_fonts = new Dictionary<string, SpriteFont>();
	private static Dictionary<string, SoundEffect> m_soundEffects = new Dictionary<string, SoundEffect>();
	private static Dictionary<string, Song> m_songs = new Dictionary<string, Song>();
	private static Dictionary<string, SpriteBatch> m_spriteBatches = new Dictionary<string, SpriteBatch>();

	private static Game m_game;

	/// <summary>
	/// Copied from the content manager at Initialize; later changes to Content.RootDirectory are
	/// not reflected.
	/// </summary>
	public static string ContentPath;

	/// <summary>
	/// Initializes the resource manager with a game and stores the root direcory
	/// </summary>
	/// <param name="game"></param>
	public static void Initialize(Game game)
	{
		// Must run before any Load or Clear call, since they use m_game without checking it.
		m_game = game;
		ContentPath = game.Content.RootDirectory;
	}

	/// <summary>
	/// Removes all textures, fonts, sound effects
	/// and songs from the resource manager, and unloads the game's content manager, which
	/// disposes everything loaded through it.
	/// </summary>
	public static void Clear()
	{
		// Fonts are only removed, not disposed, as SpriteFont is not IDisposable in XNA 4.0.
		foreach (KeyValuePair<string, Texture2D> texture in m_textures)
		{
			// Content loaded through the ContentManager is cached there too, so Content is unloaded
			// below and loading the same path again reads it afresh.
			texture.Value.Dispose();
		}

		foreach (KeyValuePair<string, SoundEffect> sound in m_soundEffects)
		{
			sound.Value.Dispose();
		}

		foreach (KeyValuePair<string, Song> song in m_songs)
		{
			song.Value.Dispose();
		}

		foreach (KeyValuePair<string, SpriteBatch> spriteBatch in m_spriteBatches)
		{
			spriteBatch.Value.Dispose();
		}

		m_game.Content.Unload();

		m_textures.Clear();
		m_fonts.Clear();
		m_soundEffects.Clear();
		m_songs.Clear();
		m_spriteBatches.Clear();
	}

	/// <summary>
	/// Loads an effect
	/// </summary>
	/// <param name="path">The file name of the effect</param>
	/// <returns>The effects</returns>
	public static Effect LoadEffect(string path)
	{
		return m_game.Content.Load<Effect>(path);
	}

	/// <summary>
	/// Loads a texture
	/// </summary>
	/// <param name="path">The path of the texture</param>
	/// <param name="key">The key for the texture</param>
	/// <returns>The texture</returns>
	public static Texture2D LoadTexture(string path, string key)
	{
		Texture2D texture = m_game.Content.Load<Texture2D>(path);
		// The black-to-transparent rewrite goes into a copy, so the texture held in the
		// ContentManager cache stays as loaded for later loads of this path.
		texture = SetAlpha(texture);
		// Dictionary.Add throws on a duplicate key, and this happens after the copy has already
		// been made.
		m_textures.Add(key, texture);
		return texture;
	}

	/// <summary>
	/// Overloaded LoadTexture so that a texture can be loaded with being changed if it needs no alpha channel.
	/// </summary>
	/// <param name="path">The path of the texture</param>
	/// <param name="key">The key for the texture</param>
	/// <param name="noAlpha">Whether black pixels are kept instead of made transparent</param>
	/// <returns>The texture</returns>
	public static Texture2D LoadTexture(string path, string key, bool noAlpha)
	{
		Texture2D texture = m_game.Content.Load<Texture2D>(path);
		if (!noAlpha)
		{
			texture = SetAlpha(texture);
		}
		// A duplicate key throws here too, whichever alpha choice was made.
		m_textures.Add(key, texture);
		return texture;
	}

	/// <summary>
	/// Loads a sprite font
	/// </summary>
	/// <param name="path">The path of the font</param>
	/// <param name="key">The key for the font</param>
	/// <returns>The font</returns>
	public static SpriteFont LoadFont(string path, string key)
	{
		SpriteFont font = m_game.Content.Load<SpriteFont>(path);
		m_fonts.Add(key, font);
		return font;
	}

	/// <summary>
	/// Loads a sound effect
	/// </summary>
	/// <param name="path">The path of the sound effect</param>
	/// <param name="key">The key for the sound effect</param>
	/// <returns>The sound effect</returns>
	public static SoundEffect LoadSE(string path, string key)
	{
		SoundEffect se = m_game.Content.Load<SoundEffect>(path);
		m_soundEffects.Add(key, se);
		return se;
	}

	/// <summary>
	/// Loads a song
	/// </summary>
	/// <param name="path">The path of the song</param>
	/// <param name="key">The key for the song</param>
	/// <returns>The song</returns>
	public static Song LoadSong(string path, string key)
	{
		Song song = m_game.Content.Load<Song>(path);
		m_songs.Add(key, song);
		return song;
	}
	/// <summary>
	/// Returns the created sprite batch
	/// </summary>
	/// <param name="gd">Graphics Device object</param>
	/// <param name="key">string that will be the key in the dictionary</param>
	/// <returns>SpriteBatch</returns>
	public static SpriteBatch CreateSpriteBatch(GraphicsDevice gd, string key)
	{
		SpriteBatch sb = new SpriteBatch(gd);
		// The batch is created before the key is added, so a duplicate key throws and leaves the
		// new batch undisposed.
		m_spriteBatches.Add(key, sb);
		return sb;
	}

	/// <summary>
	/// Removes a texture
	/// </summary>
	/// <param name="key">Key of texture</param>
	/// <returns>Success/Failure of removal</returns>
	public static bool RemoveTexture(string key)
	{
		// Removal only drops the entry and does not dispose the resource.
		return m_textures.Remove(key);
	}

	/// <summary>
	/// Removes a font
	/// </summary>
	/// <param name="key">Key of font</param>
	/// <returns>Success/Failure of removal</returns>
	public static bool RemoveFonts(string key)
	{
		return m_fonts.Remove(key);
	}

	/// <summary>
	/// Removes a sound effect
	/// </summary>
	/// <param name="key">Key of sound effect</param>
	/// <returns>Success/Failure of removal</returns>
	public static bool RemoveSoundEffect(string key)
	{
		return m_soundEffects.Remove(key);
	}

	/// <summary>
	/// Removes a song
	/// </summary>
	/// <param name="key">Key of song</param>
	/// <returns>Success/Failure of removal</returns>
	public static bool RemoveSong(string key)
	{
		return m_songs.Remove(key);
	}

	/// <summary>
	/// Removes a sprite batch
	/// </summary>
	/// <param name="key">Key of sprite batch</param>
	/// <returns>Success/Failure of removal</returns>
	public static bool RemoveSpriteBatch(string key)
	{
		return m_spriteBatches.Remove(key);
	}

	/// <summary>
	/// Gets a reference to a texture if it can be found in the resource manager
	/// </summary>
	/// <param name="key">Key of texture</param>
	/// <returns>Texture</returns>
	public static Texture2D GetTexture(string key)
	{
		Texture2D tex = null;
		// TryGetValue leaves the result null for an unknown key, so getters return null rather
		// than throwing.
		m_textures.TryGetValue(key, out tex);
		return tex;
	}

	/// <summary>
	/// Gets a reference to a font if it can be found in the resource manager
	/// </summary>
	/// <param name="key">Key of font</param>
	/// <returns>Font</returns>
	public static SpriteFont GetFont(string key)
	{
		SpriteFont font = null;
		m_fonts.TryGetValue(key, out font);
		return font;
	}

	/// <summary>
	/// Gets a reference to a sound effect if it can be found in the resource manager
	/// </summary>
	/// <param name="key">Key of sound effect</param>
	/// <returns>Sound effect</returns>
	public static SoundEffect GetSE(string key)
	{
		SoundEffect se = null;
		m_soundEffects.TryGetValue(key, out se);
		return se;
	}

	/// <summary>
	/// Gets a reference to a song if it can be found in the resource manager
	/// </summary>
	/// <param name="key">Key of song</param>
	/// <returns>Song</returns>
	public static Song GetSong(string key)
	{
		Song song = null;
		m_songs.TryGetValue(key, out song);
		return song;
	}

	/// <summary>
	/// Gets a reference to a sprite batch if it can be found in the resource manager
	/// </summary>
	/// <param name="key">Key of sprite batch</param>
	/// <returns>Sprite batch</returns>
	public static SpriteBatch GetSpriteBatch(string key)
	{
		SpriteBatch sb = null;
		m_spriteBatches.TryGetValue(key, out sb);
		return sb;
	}

	/// <summary>
	/// Changes pixels with black values to transparent pixels
	/// </summary>
	/// <param name="tex">Texture to be read, which is left unchanged</param>
	/// <returns>A copy of the texture with black pixels made transparent</returns>
	private static Texture2D SetAlpha(Texture2D tex)
	{
		// GetData into a Color array requires a Color surface format; other formats throw here.
		Color[] data = new Color[tex.Width * tex.Height];
		tex.GetData(data);

		Color[] transparentData = new Color[tex.Height * tex.Width];

		for (int i = 0; i < transparentData.Length; i++)
		{
			// Only opaque pure black (0,0,0,255) matches; near-black or semi-transparent black
			// pixels are kept.
			if (data[i] == Color.Black)
			{
				// Color.Transparent is all zeros, which suits premultiplied-alpha blending.
				transparentData[i] = Color.Transparent;
			}
			else
			{
				transparentData[i] = data[i];
			}
		}

		Texture2D copy = new Texture2D(tex.GraphicsDevice, tex.Width, tex.Height);
		copy.SetData(transparentData);
		return copy;
	}
}
