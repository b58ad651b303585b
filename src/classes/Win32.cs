using System;
using System.Runtime.InteropServices;

namespace DralaRix.classes
{
    /// <summary>
    /// The user32 call that tells how long the user has been idle, for the screensaver check.
    /// </summary>
    internal static class Win32
    {
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Milliseconds since the last keyboard or mouse input. dwTime is on the TickCount clock,
        /// and the unsigned difference stays right when TickCount wraps.
        /// </summary>
        public static uint GetIdleTime()
        {
            LASTINPUTINFO lastInput = new LASTINPUTINFO();
            lastInput.cbSize = (uint) Marshal.SizeOf(lastInput);
            GetLastInputInfo(ref lastInput);
            return (uint) Environment.TickCount - lastInput.dwTime;
        }
    }
}
