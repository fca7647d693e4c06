/*
 * Console helpers for writing at a given position, draining pending keystrokes, reading the cursor
 * position, and showing or hiding the cursor through kernel32 console functions.
 */
using System;
using System.Runtime.InteropServices;

namespace BRASATEC.Application.Console
{
    public static class ConsoleExtensions
    {
        /// <summary>
        /// Win32 identifier passed to GetStdHandle to obtain the standard output handle.
        /// </summary>
        private const int STD_OUTPUT_HANDLE = -11;

        /// <summary>
        /// Field order and types follow the native structure so it marshals correctly by reference.
        /// </summary>
        private struct CONSOLE_CURSOR_INFO
        {
            public uint dwSize;
            public uint bVisible;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetStdHandle(int nStdHandle);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetConsoleCursorInfo(IntPtr hConsoleOutput, ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetConsoleCursorInfo(IntPtr hConsoleOutput, ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);

        public static void Write(int x, int y, string strFormat, params object[] aoArgs)
        {
            System.Console.SetCursorPosition(x, y);
            System.Console.Write(strFormat, aoArgs);
        }

        public static void ClearKeyBuffer()
        {
            // ReadKey(true) consumes each key without echoing it; the loop ends once no key is
            // waiting.
            while (System.Console.KeyAvailable)
            {
                System.Console.ReadKey(true);
            }
        }

        public static void ShowCursor(bool show)
        {
            IntPtr consoleHandle = GetStdHandle(STD_OUTPUT_HANDLE);
            CONSOLE_CURSOR_INFO cursorInfo = new CONSOLE_CURSOR_INFO();
            // The current settings are read first so that dwSize keeps its value and only
            // visibility changes.
            GetConsoleCursorInfo(consoleHandle, ref cursorInfo);
            cursorInfo.bVisible = (uint)(show ? 1 : 0);
            SetConsoleCursorInfo(consoleHandle, ref cursorInfo);
        }

        /// <summary>
        /// The ref arguments receive the column and row respectively.
        /// </summary>
        public static void GetCursorPosition(ref int x, ref int y)
        {
            x = System.Console.CursorLeft;
            y = System.Console.CursorTop;
        }
    }
}
