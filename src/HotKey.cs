using System;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// System-wide hot keys; the window gets WM_HOTKEY with the id.
    /// </summary>
    public static class HotKey
    {
        public static bool RegKey(IntPtr hWnd, int id, uint fsModifiers, Keys vk)
        {
            return Win32Api.RegisterHotKey(hWnd, id, fsModifiers, (uint)vk);
        }

        public static bool UnRegKey(IntPtr hWnd, int id)
        {
            return Win32Api.UnregisterHotKey(hWnd, id);
        }
    }
}
