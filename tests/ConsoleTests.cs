/*
 * Exercises the console helpers on the real console. Cursor placement is checked by reading the
 * position back. The other calls only have to return without blocking or throwing when no key is
 * pending.
 */
using BRASATEC.Application.Console;
using Xunit;

namespace BRASATEC.Application.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void ConsoleExPlacesAndReadsBackTheCursor()
        {
            int x = -1, y = -1;
#pragma warning disable 618
            ConsoleEx.SetCursorPosition(7, 3);
#pragma warning restore 618
            ConsoleEx.GetCursorPosition(ref x, ref y);
            Assert.Equal(new[] { 7, 3 }, new[] { x, y });

            // Writing an empty string still has to move the cursor to the given column and row.
            ConsoleEx.Write(12, 5, "");
            ConsoleEx.GetCursorPosition(ref x, ref y);
            Assert.Equal(new[] { 12, 5 }, new[] { x, y });
        }

        [Fact]
        public void ConsoleCallsReturnWithNoKeyWaiting()
        {
            Assert.False(ConsoleEx.KeyStruck());
            ConsoleEx.ClearKeyBuffer();
            ConsoleEx.SetCursor(CursorType.Blank);
            ConsoleEx.SetCursor(CursorType.Normal);
            ConsoleExtensions.ShowCursor(false);
            ConsoleExtensions.ShowCursor(true);
#pragma warning disable 618
            ConsoleEx.ClearScreen();
#pragma warning restore 618
            MessageBeep.Beep();
        }
    }
}
