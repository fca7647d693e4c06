/*
 * Wraps System.Console for text input and output, and adds Win32 console and C runtime calls to
 * clear the screen, move and reshape the cursor, write text at a given cell and read single keys.
 * The pass-through members forward straight to System.Console on every call, so a reader or writer
 * installed with SetIn, SetOut or SetError takes effect for them at once. Each native helper asks
 * GetStdHandle for the standard output handle on every call. It then reads or writes console data
 * through private structs that mirror the Win32 layouts. The key helpers use _getch and _kbhit
 * from msvcrt.dll, which read the keyboard directly rather than through In, and the class keeps no
 * state between calls.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BRASATEC.Application.Console
{
    //===============================================================================

    public enum CursorType
    {
        /// <summary>
        /// SetCursor turns Normal into a visible quarter-height cursor and Full into a visible
        /// cursor that fills the whole cell, and Blank hides the cursor while keeping its current
        /// height.
        /// </summary>
        Normal,
        Full,
        Blank
    }

    //===============================================================================

    public static class ConsoleEx
    {
        /// <summary>
        /// These are the standard device identifiers that GetStdHandle maps to the process's input,
        /// output and error handles.
        /// </summary>
        private const int STD_INPUT_HANDLE  = -10;
        private const int STD_OUTPUT_HANDLE = -11;
        private const int STD_ERROR_HANDLE  = -12;

        //Console size using the default of 80x25
        private const int Lines   = 25;
        private const int Columns = 80;

        /// <summary>
        /// This is the ASCII code of the space character, which ClearScreen writes into every cell
        /// of the buffer.
        /// </summary>
        private const byte Blank  = 32;

        //===============================================================================

        private struct COORD
        {
            /// <summary>
            /// These are the column and row, zero-based in screen-buffer cells; because they are
            /// shorts, Write and SetCursorPosition must narrow their int arguments to fit them.
            /// </summary>
            public short x;
            public short y;
        }

        //-------------------------------------------------------------------------------

        private struct CONSOLE_CURSOR_INFO
        {
            /// <summary>
            /// dwSize is the percentage of the character cell the cursor fills, from 1 to 100, and
            /// bVisible is nonzero when the cursor is shown.
            /// </summary>
            public uint dwSize;
            public uint bVisible;
        }

        //-------------------------------------------------------------------------------

        private struct SMALL_RECT
        {
            public short Left;
            public short Top;
            public short Right;
            public short Bottom;
        }

        //-------------------------------------------------------------------------------

        private struct CONSOLE_SCREEN_BUFFER_INFO
        {
            /// <summary>
            /// Struct fields are laid out in declaration order by default, so this order must stay
            /// as it is for the native call to fill the right fields. ClearScreen reads dwSize to
            /// count cells and GetCursorPosition reads dwCursorPosition.
            /// </summary>
            public COORD dwSize;
            public COORD dwCursorPosition;
            public int wAttributes;
            public SMALL_RECT srWindow;
            public COORD dwMaximumWindowSize;
        }

        //-------------------------------------------------------------------------------

        private struct INPUT_RECORD
        {
            public ushort EventType;
            public uint   bKeyDown;
            public ushort wRepeatCount;
            public ushort wVirtualKeyCode;
            public ushort wVirtualScanCode;
            public char UnicodeChar;
            public uint dwControlKeyState;
        }

        //===============================================================================

        [DllImport("kernel32.dll",
                                 EntryPoint            = "GetStdHandle",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern IntPtr GetStdHandle(int nStdHandle);

        //-------------------------------------------------------------------------------

        [DllImport("kernel32.dll",
                                 EntryPoint            = "FillConsoleOutputCharacter",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern int FillConsoleOutputCharacter(IntPtr hConsoleOutput,
                                                     byte cCharacter,
                                                     int nLength,
                                                     COORD dwWriteCoord,
                                                     ref int lpNumberOfCharsWritten);

        //-------------------------------------------------------------------------------

        [DllImport("kernel32.dll",
                                 EntryPoint            = "GetConsoleScreenBufferInfo",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern int GetConsoleScreenBufferInfo(IntPtr hConsoleOutput,
                                                     ref CONSOLE_SCREEN_BUFFER_INFO lpConsoleScreenBufferInfo);

        //-------------------------------------------------------------------------------

        [DllImport("kernel32.dll",
                                 EntryPoint            = "SetConsoleCursorPosition",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern int SetConsoleCursorPosition(IntPtr hConsoleOutput, COORD dwCursorPosition);

        //-------------------------------------------------------------------------------

        [DllImport("kernel32.dll",
                                 EntryPoint            = "GetConsoleCursorInfo",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern int GetConsoleCursorInfo(IntPtr hConsoleOutput,
                                               ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);

        //-------------------------------------------------------------------------------

        [DllImport("kernel32.dll",
                                 EntryPoint            = "SetConsoleCursorInfo",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.StdCall)]
        static extern int SetConsoleCursorInfo(IntPtr hConsoleOutput,
                                               ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);

        //-------------------------------------------------------------------------------

        [DllImport("msvcrt.dll",
                                 EntryPoint            = "_getch",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.Cdecl)]
        static extern int getch();

        //-------------------------------------------------------------------------------

        [DllImport("msvcrt.dll",
                                 EntryPoint            = "_kbhit",
                                 SetLastError          = true,
                                 CharSet               = CharSet.Auto,
                                 CallingConvention     = CallingConvention.Cdecl)]
        static extern int kbhit();

        //===============================================================================

        public static TextWriter Error
        {
            // This property and the other members up to the last WriteLine overload only forward
            // to System.Console. Each call reads the current System.Console state rather than
            // caching it.
            get { return System.Console.Error; }
        }

        //-------------------------------------------------------------------------------

        public static TextReader In
        {
            get { return System.Console.In; }
        }

        //-------------------------------------------------------------------------------

        public static TextWriter Out
        {
            get { return System.Console.Out; }
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardError()
        {
            return System.Console.OpenStandardError();
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardError(int bufferSize)
        {
            // bufferSize is passed through unchanged, and System.Console rejects a negative value
            // with ArgumentOutOfRangeException.
            return System.Console.OpenStandardError(bufferSize);
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardInput()
        {
            return System.Console.OpenStandardInput();
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardInput(int bufferSize)
        {
            return System.Console.OpenStandardInput(bufferSize);
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardOutput()
        {
            return System.Console.OpenStandardOutput();
        }

        //-------------------------------------------------------------------------------

        public static Stream OpenStandardOutput(int bufferSize)
        {
            return System.Console.OpenStandardOutput(bufferSize);
        }

        //-------------------------------------------------------------------------------

        public static int Read()
        {
            // This blocks until input is available and returns the next character as an int, or -1
            // once standard input has no more characters.
            return System.Console.Read();
        }

        //-------------------------------------------------------------------------------

        public static string ReadLine()
        {
            // This returns null rather than an empty string when standard input is at its end.
            return System.Console.ReadLine();
        }

        //-------------------------------------------------------------------------------

        public static void SetError(TextWriter newError)
        {
            System.Console.SetError(newError);
        }

        //-------------------------------------------------------------------------------

        public static void SetIn(TextReader newIn)
        {
            System.Console.SetIn(newIn);
        }

        //-------------------------------------------------------------------------------

        public static void SetOut(TextWriter newOut)
        {
            // Because the Write and WriteLine wrappers call System.Console each time, every later
            // call goes to the writer set here, for example a StringWriter in a test.
            System.Console.SetOut(newOut);
        }

        //-------------------------------------------------------------------------------

        public static void Write(bool bValue)
        {
            System.Console.Write(bValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(char chValue)
        {
            System.Console.Write(chValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(char[] buffer)
        {
            System.Console.Write(buffer);
        }

        //-------------------------------------------------------------------------------

        public static void Write(decimal dValue)
        {
            System.Console.Write(dValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(double dValue)
        {
            System.Console.Write(dValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(int iValue)
        {
            System.Console.Write(iValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(long lValue)
        {
            System.Console.Write(lValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(object oValue)
        {
            System.Console.Write(oValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(float fValue)
        {
            System.Console.Write(fValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(uint uiValue)
        {
            System.Console.Write(uiValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(ulong ulValue)
        {
            System.Console.Write(ulValue);
        }

        //-------------------------------------------------------------------------------

        public static void Write(string format, params object[] args)
        {
            // This uses composite formatting: format "{0} of {1}" with args 3 and 5 prints "3 of
            // 5", and a placeholder index beyond args throws FormatException.
            System.Console.Write(format, args);
        }

        //-------------------------------------------------------------------------------

        public static void Write(char[] buffer, int index, int count)
        {
            // This writes count characters starting at buffer[index]; for buffer "abcdef" with
            // index 2 and count 3 it prints "cde".
            System.Console.Write(buffer, index, count);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine()
        {
            System.Console.WriteLine();
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(bool bValue)
        {
            System.Console.WriteLine(bValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(char chValue)
        {
            System.Console.WriteLine(chValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(char[] buffer)
        {
            System.Console.WriteLine(buffer);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(decimal dValue)
        {
            System.Console.WriteLine(dValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(double dValue)
        {
            System.Console.WriteLine(dValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(int iValue)
        {
            System.Console.WriteLine(iValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(long lValue)
        {
            System.Console.WriteLine(lValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(object oValue)
        {
            System.Console.WriteLine(oValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(float fValue)
        {
            System.Console.WriteLine(fValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(uint uiValue)
        {
            System.Console.WriteLine(uiValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(ulong ulValue)
        {
            System.Console.WriteLine(ulValue);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(string format, params object[] args)
        {
            // The formatting is the same as the formatted Write, followed by the current line
            // terminator.
            System.Console.WriteLine(format, args);
        }

        //-------------------------------------------------------------------------------

        public static void WriteLine(char[] buffer, int index, int count)
        {
            System.Console.WriteLine(buffer, index, count);
        }

        //-------------------------------------------------------------------------------

        [Obsolete("This method is obsolete.  Use System.Console.Clear().")]
        public static void ClearScreen()
        {
            // The handle is looked up fresh on each call, so ClearScreen acts on whatever buffer
            // is currently attached as standard output.
            IntPtr hStdOut = GetStdHandle(STD_OUTPUT_HANDLE);

            int iResult = 0;
            CONSOLE_SCREEN_BUFFER_INFO csbi = new CONSOLE_SCREEN_BUFFER_INFO();
            COORD coordScreen;

            coordScreen.x = 0;
            coordScreen.y = 0;

            // The buffer size, not the visible window size, gives the cell count, so rows that
            // have scrolled out of view are cleared too.
            GetConsoleScreenBufferInfo(hStdOut, ref csbi);

            // The fill starts at (0,0) and covers width times height cells, so an 80-by-300 buffer
            // receives 24000 spaces. The two shorts are promoted to int before they are
            // multiplied.
            FillConsoleOutputCharacter(hStdOut, Blank, (csbi.dwSize.x * csbi.dwSize.y), coordScreen, ref iResult);

            // The cursor is moved home only after the fill, so the next output starts at the
            // top-left cell of the cleared buffer.
            SetConsoleCursorPosition(hStdOut, coordScreen);
        }

        //-------------------------------------------------------------------------------

        public static void Write(int x, int y, string strFormat, params object[] aoArgs)
        {
            // Text goes through System.Console.Write after the native cursor move, so it starts at
            // the cell chosen here.
            IntPtr hStdOut = GetStdHandle(STD_OUTPUT_HANDLE);

            COORD coordCursor;

            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767, for
            // example x = 40000, and in that case the cursor is not moved and nothing is written.
            coordCursor.x = Convert.ToInt16(x);
            coordCursor.y = Convert.ToInt16(y);

            // x is the zero-based column and y the zero-based row in buffer coordinates, so
            // Write(10, 2, "Hi") places "Hi" on the third row starting at the eleventh column.
            SetConsoleCursorPosition(hStdOut, coordCursor);

            System.Console.Write(strFormat, aoArgs);
        }

        //-------------------------------------------------------------------------------

        public static int GetChar()
        {
            // _getch blocks until a key is pressed and returns it without echoing it. Extended
            // keys such as the arrow keys arrive as two codes, so two calls are needed to read one
            // of them.
            return getch();
        }

        //-------------------------------------------------------------------------------

        public static bool KeyStruck()
        {
            // _kbhit returns at once, nonzero when a keystroke is waiting, so KeyStruck can be
            // polled in a loop without blocking before GetChar is called.
            return kbhit() > 0;
        }

        //-------------------------------------------------------------------------------

        public static void ClearKeyBuffer()
        {
            // The loop keeps reading while keystrokes remain, which also drains the second code of
            // an extended key, and it returns as soon as the queue is empty.
            while (kbhit() > 0)
                getch();
        }

        //-------------------------------------------------------------------------------

        public static void SetCursor(CursorType cursor)
        {
            IntPtr hStdOut = GetStdHandle(STD_OUTPUT_HANDLE);

            CONSOLE_CURSOR_INFO cciCursor = new CONSOLE_CURSOR_INFO();

            // The current settings are read first so that Blank can hide the cursor without
            // changing its height, and a later Normal or Full sets the height again.
            GetConsoleCursorInfo(hStdOut, ref cciCursor);

            switch (cursor)
            {
                case CursorType.Normal:
                    // A size of 25 makes the cursor fill a quarter of the character cell.
                    cciCursor.bVisible = 1;
                    cciCursor.dwSize = 25;
                    break;

                case CursorType.Blank:
                    // Only visibility is changed here, so dwSize keeps the value that
                    // GetConsoleCursorInfo returned.
                    cciCursor.bVisible = 0;
                    break;

                case CursorType.Full:
                    cciCursor.bVisible = 1;
                    // A size of 100 makes the cursor a solid block that fills the whole cell.
                    cciCursor.dwSize = 100;
                    break;
            }

            // The struct is written back in full, so any CursorType value outside the three cases
            // leaves the settings as they were read.
            SetConsoleCursorInfo(hStdOut, ref cciCursor);
        }

        //-------------------------------------------------------------------------------

        public static void GetCursorPosition(ref int x, ref int y)
        {
            IntPtr hStdOut = GetStdHandle(STD_OUTPUT_HANDLE);

            CONSOLE_SCREEN_BUFFER_INFO csbi = new CONSOLE_SCREEN_BUFFER_INFO();

            // The position is read from the screen buffer, so it is measured from the top of the
            // buffer rather than from the top of the visible window.
            GetConsoleScreenBufferInfo(hStdOut, ref csbi);

            // The short coordinates widen to int without loss and are returned through the ref
            // parameters, since the method itself returns nothing.
            x = csbi.dwCursorPosition.x;
            y = csbi.dwCursorPosition.y;
        }

        //-------------------------------------------------------------------------------

        [Obsolete("This method is obsolete.  Use System.Console.SetCursorPosition().")]
        public static void SetCursorPosition(int x, int y)
        {
            IntPtr hStdOut = GetStdHandle(STD_OUTPUT_HANDLE);

            COORD coord;

            // As in the positioned Write, values outside the short range throw OverflowException
            // before the cursor moves.
            coord.x = Convert.ToInt16(x);
            coord.y = Convert.ToInt16(y);

            SetConsoleCursorPosition(hStdOut, coord);
        }
    }

    //-------------------------------------------------------------------------------
}
