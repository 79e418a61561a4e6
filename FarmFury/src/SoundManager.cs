/*
 * Holds the game's loaded sound effects and background songs in dictionaries keyed by enum or by
 * name, and plays them through SoundEffect and the MediaPlayer. Initialize must run before any
 * Play call for the built-in keys, because every lookup uses the dictionary indexer, which throws
 * KeyNotFoundException for a key that was never added.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace FarmFury
{
    static class SoundManager
    {
        #region field
        /// <summary>
        /// Mirrors the last volume given to MediaPlayer through PlayBGM or ChangeVolume. It is not
        /// applied to sound effects.
        /// </summary>
        public static float Volume = 1.0f;
        private static Dictionary<SEType, SoundEffect> _soundEffects = new Dictionary<SEType, SoundEffect>();
        private static Dictionary<BGMType, Song> _bgm = new Dictionary<BGMType, Song>();
        public static Dictionary<string, SoundEffect> ArcadeSE = new Dictionary<string, SoundEffect>();
        public static Dictionary<string, Song> ArcadeBGM = new Dictionary<string, Song>();

        /// <summary>
        /// Name of the last effect started by PlayArcadeSE, read by SetArcadeSEToEnd.
        /// </summary>
        private static string currentSE = "";
        
        #endregion
        #region method
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that is already present, so a second
        /// call fails.
        /// </summary>
        public static void Initialize(Game game)
        {
            _soundEffects.Add(SEType.UnitExplosion, game.Content.Load<SoundEffect>("Sound/unitExp"));
            _soundEffects.Add(SEType.UnitDeath, game.Content.Load<SoundEffect>("Sound/unitDeath"));
            _soundEffects.Add(SEType.Select, game.Content.Load<SoundEffect>("Sound/select"));
            _soundEffects.Add(SEType.OfficeExplosion, game.Content.Load<SoundEffect>("Sound/officeExp"));
            // Shares the unitExp asset with UnitExplosion.
            _soundEffects.Add(SEType.FactoryExplosion, game.Content.Load<SoundEffect>("Sound/unitExp"));
            _soundEffects.Add(SEType.Upgrade, game.Content.Load<SoundEffect>("Sound/upgrade"));
            _soundEffects.Add(SEType.Build, game.Content.Load<SoundEffect>("Sound/build"));
            _soundEffects.Add(SEType.CountDown, game.Content.Load<SoundEffect>("Sound/countDown"));
            _soundEffects.Add(SEType.Go, game.Content.Load<SoundEffect>("Sound/Go"));
            _soundEffects.Add(SEType.Beep, game.Content.Load<SoundEffect>("Sound/beep"));
            _soundEffects.Add(SEType.MenuMove, game.Content.Load<SoundEffect>("Sound/MenuMove"));
            _soundEffects.Add(SEType.MenuSelect, game.Content.Load<SoundEffect>("Sound/MenuSelect"));
            _soundEffects.Add(SEType.MenuCancel, game.Content.Load<SoundEffect>("Sound/menuCancel"));

            _bgm.Add(BGMType.InGame1, game.Content.Load<Song>("Sound/inGamebgm"));
            // Songs loop by default until a PlayBGM overload sets IsRepeating otherwise.
            MediaPlayer.IsRepeating = true;
        }

        /// <summary>
        /// Add throws if the type is already registered, while the Remove methods below ignore
        /// missing keys.
        /// </summary>
        public static void AddBGM(BGMType type, Song bgm)
        {
            _bgm.Add(type, bgm);
        }

        public static void RemoveBGM(BGMType bgm)
        {
            _bgm.Remove(bgm);
        }

        public static void AddSE(SEType type, SoundEffect sound)
        {
            _soundEffects.Add(type, sound);
        }

        public static void RemoveSE(SEType type)
        {
            _soundEffects.Remove(type);
        }

        /// <summary>
        /// Plays the music on a loop.
        /// </summary>
        public static void PlayBGM(BGMType bgm)
        {
            PlayBGM(bgm, true);
        }

        /// <summary>
        /// Leaves MediaPlayer.Volume as it is. Only the three-argument overload changes the volume.
        /// </summary>
        public static void PlayBGM(BGMType bgm, bool isLoop)
        {
            MediaPlayer.IsRepeating = isLoop;
            MediaPlayer.Play(_bgm[bgm]);
        }

        public static void PlayBGM(BGMType bgm, bool isLoop, float volume)
        {
            Volume = volume;
            MediaPlayer.Volume = volume;
            MediaPlayer.IsRepeating = isLoop;
            MediaPlayer.Play(_bgm[bgm]);
        }

        public static void ChangeVolume(float volume)
        {
            Volume = volume;
            MediaPlayer.Volume = volume;
        }

        public static void StopBGM()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Plays the effect once at half volume.
        /// </summary>
        public static void PlaySE(SEType sound)
        {
            PlaySE(sound, false);
        }

        /// <summary>
        /// Plays once at a fixed 0.5 volume, with pitch and pan at 0, their neutral values.
        /// </summary>
        public static void PlaySE(SEType sound, bool loop)
        {
            _soundEffects[sound].Play(0.5f, 0.0f, 0.0f);
        }

        /// <summary>
        /// volume goes straight to SoundEffect.Play, which takes values from 0 to 1.
        /// </summary>
        public static void PlaySE(SEType sound, float volume, bool loop)
        {
            _soundEffects[sound].Play(volume, 0.0f, 0.0f);
        }

        /// <summary>
        /// Records the name so SetArcadeSEToEnd knows which effect to replay.
        /// </summary>
        public static void PlayArcadeSE(string sound, float volume)
        {
            ArcadeSE[sound].Play(volume, 0.0f, 0.0f);
            currentSE = sound;
        }

        /// <summary>
        /// Plays the recorded arcade effect again at zero volume and clears the recorded name.
        /// PlayArcadeSE has to have run since the last call, because the lookup uses that name.
        /// </summary>
        public static void SetArcadeSEToEnd()
        {
            ArcadeSE[currentSE].Play(0.0f, 0.0f, 0.0f);
            currentSE = "";
        }
        
        #endregion
    }
}
