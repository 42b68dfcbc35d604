using System;

namespace SP3connector
{
    /// <summary>
    /// Moves the system pointer and presses its buttons (mouse-hook mode).
    /// </summary>
    public static class eMouse
    {
        public static void SetCursorPos(int x, int y)
        {
            Win32Api.SetCursorPos(x, y);
        }

        public static void LeftDown()
        {
            Win32Api.mouse_event(Win32Api.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, UIntPtr.Zero);
        }

        public static void LeftUp()
        {
            Win32Api.mouse_event(Win32Api.MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// Right press followed by right release.
        /// </summary>
        public static void RightClick()
        {
            Win32Api.mouse_event(Win32Api.MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, UIntPtr.Zero);
            Win32Api.mouse_event(Win32Api.MOUSEEVENTF_RIGHTUP, 0, 0, 0, UIntPtr.Zero);
        }

        public static void RightUp()
        {
            Win32Api.mouse_event(Win32Api.MOUSEEVENTF_RIGHTUP, 0, 0, 0, UIntPtr.Zero);
        }
    }
}
