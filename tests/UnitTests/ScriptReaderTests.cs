/*
 * Reads a three-line story script through a content manager whose Load always hands back the same
 * list. It reads under a German culture, twice in a row, and expects PlaySE at volume 0.8 and then
 * EndStory both times. Two more readers are then left for the garbage collector, and the shared
 * list must still hold three lines.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using FarmFury;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The story script reader over a content manager that caches one script, as XNA's does.
    /// </summary>
    public class ScriptReaderTests
    {
        class OneScript : ContentManager
        {
            /// <summary>
            /// Every Load returns this one list, so any change a reader makes to it shows up in the
            /// next run and in the final count.
            /// </summary>
            public List<string> Script = new List<string> { "[playse]", "hit,0.8", "[end]" };

            public OneScript() : base(new GameServiceContainer()) { }

            public override T Load<T>(string assetName)
            {
                return (T)(object)Script;
            }
        }

        /// <summary>
        /// NoInlining keeps both readers in this method's own frame, so once it returns they are
        /// unreachable and the collection below can finalize them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Forget(ContentManager content)
        {
            new ScriptReader();
            new ScriptReader().Load(content, "story");
        }

        [Fact]
        public void StoryReplaysAndReadsVolumesInAnyLocale()
        {
            OneScript content = new OneScript();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so 0.8 in "hit,0.8" only comes out as 0.8f if
            // the reader parses it independent of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The second run loads the same cached list again, which catches a reader that
                // consumed or changed it on the first pass.
                for (int run = 0; run < 2; ++run)
                {
                    ScriptReader reader = new ScriptReader();
                    reader.Load(content, "story");
                    ScriptReader.CommandData se = reader.ReadNext();
                    Assert.Equal(ScriptReader.CommandType.PlaySE, se.Type);
                    Assert.Equal(0.8f, se.Volume);
                    Assert.Equal(ScriptReader.CommandType.EndStory, reader.ReadNext().Type);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Forget(content);
            // Collect followed by WaitForPendingFinalizers runs any finalizer of the readers made
            // in Forget before the script is counted.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Assert.Equal(3, content.Script.Count);
        }
    }
}
