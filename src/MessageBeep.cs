/*
 * Plays a system sound through the user32 MessageBeep function, with the parameterless Beep using
 * the MB_OK tone.
 */
using System.Runtime.InteropServices;

namespace BRASATEC.Application
{
    public class MessageBeep
    {
        /// <summary>
        /// Each value is passed unchanged to the native call as its sound type.
        /// </summary>
        public enum Tones : int
        {
            MB_OK = 0x0,
            MB_ICONHAND = 0x10,
            MB_ICONQUESTION = 0x20,
            MB_ICONEXCLAMATION = 0x30,
            MB_ICONASTERISK = 0x40
        }

        [DllImport("user32.dll", EntryPoint = "MessageBeep")]
        static extern void Win32Beep(Tones tone);

        public static void Beep()
        {
            Beep(Tones.MB_OK);
        }

        public static void Beep(Tones tone)
        {
            Win32Beep(tone);
        }
    }
}
