/*
 * Checks how TimedTextBox reveals text. At a 0.02 interval, three 1/60 s updates (0.05 s) leave
 * "Hello" unfinished, and one more second finishes it. New text restarts the reveal,
 * SetToEndOfText jumps to the end, and null text counts as ended. With a zero interval, each
 * Update(0) reveals one character, so "abc" ends on the third.
 */
using FarmFury;
using Microsoft.Xna.Framework;
using Xunit;

namespace UnitTests
{
    public class TimedTextBoxTests
    {
        [Fact]
        public void RevealsOverTimeAndRestartsOnNewText()
        {
            TimedTextBox box = new TimedTextBox(new Rectangle(0, 0, 100, 100), 0.02f);
            box.Text = "Hello";
            for (int i = 0; i < 3; ++i)
                box.Update(1 / 60f);
            Assert.False(box.IsEndOfText);
            box.Update(1f);
            Assert.True(box.IsEndOfText);

            box.Text = "Again";
            Assert.False(box.IsEndOfText);
            box.SetToEndOfText();
            Assert.True(box.IsEndOfText);

            box.Text = null;
            Assert.True(box.IsEndOfText);
        }

        [Fact]
        public void ZeroIntervalRevealsOneCharacterPerUpdate()
        {
            TimedTextBox box = new TimedTextBox(new Rectangle(0, 0, 100, 100), new Point(10, 10), 0f);
            box.Text = "abc";
            box.Update(0);
            box.Update(0);
            Assert.False(box.IsEndOfText);
            box.Update(0);
            Assert.True(box.IsEndOfText);
        }
    }
}
