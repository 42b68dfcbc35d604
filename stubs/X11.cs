// Stand-in for the Windows user32 pointer, mouse-button and hot-key calls (SetCursorPos,
// mouse_event, RegisterHotKey/UnregisterHotKey): Xlib and XTest on the X display $DISPLAY.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// Pointer and buttons on one lazily opened X connection; hot keys grabbed on a second one,
    /// whose watcher thread delivers WM_HOTKEY to the registering window.
    /// </summary>
    internal static class X11
    {
        private const string Xlib = "libX11.so.6", Xtst = "libXtst.so.6";
        private const uint ShiftMask = 1, LockMask = 2, ControlMask = 4, Mod1Mask = 8, Mod2Mask = 16, Mod4Mask = 64;
        private const int KeyPress = 2, GrabModeAsync = 1;

        [DllImport(Xlib)] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport(Xlib)] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(Xlib)] private static extern int XWarpPointer(IntPtr display, IntPtr src, IntPtr dest, int srcX, int srcY, uint srcWidth, uint srcHeight, int destX, int destY);
        [DllImport(Xlib)] private static extern int XFlush(IntPtr display);
        [DllImport(Xlib)] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport(Xlib)] private static extern int XGrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode);
        [DllImport(Xlib)] private static extern int XUngrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window);
        [DllImport(Xlib)] private static extern int XPending(IntPtr display);
        [DllImport(Xlib)] private static extern int XNextEvent(IntPtr display, IntPtr xevent);
        [DllImport(Xtst)] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, IntPtr delay);

        private class HotKey
        {
            public IntPtr Window;
            public int Id, Keycode;
            public uint Mods, Vk, Mask;
        }

        private static readonly object pointerSync = new object(), keySync = new object();
        private static IntPtr pointerDisplay, keyDisplay;
        private static bool pointerOpened, keyOpened;
        private static readonly List<HotKey> hotKeys = new List<HotKey>();
        /// <summary>Each grab is repeated with these added, so CapsLock/NumLock don't block it.</summary>
        private static readonly uint[] lockMasks = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

        private static IntPtr PointerDisplay()
        {
            if (!pointerOpened)
            {
                pointerOpened = true;
                pointerDisplay = XOpenDisplay(IntPtr.Zero);
            }
            return pointerDisplay;
        }

        public static void Warp(int x, int y)
        {
            lock (pointerSync)
            {
                IntPtr d = PointerDisplay();
                if (d != IntPtr.Zero)
                {
                    XWarpPointer(d, IntPtr.Zero, XDefaultRootWindow(d), 0, 0, 0, 0, x, y);
                    XFlush(d);
                }
            }
        }

        /// <summary>Presses or releases X button 1 (left) or 3 (right) and logs what.</summary>
        public static void Button(uint button, bool press, string what)
        {
            lock (pointerSync)
            {
                IntPtr d = PointerDisplay();
                if (d != IntPtr.Zero)
                {
                    XTestFakeButtonEvent(d, button, press, IntPtr.Zero);
                    XFlush(d);
                }
            }
            Dongle.Log(what);
        }

        public static bool RegisterHotKey(IntPtr hWnd, int id, uint mods, uint vk)
        {
            Dongle.Log("hotkey register " + id + " " + mods + " " + vk);
            lock (keySync)
            {
                if (!keyOpened)
                {
                    keyOpened = true;
                    keyDisplay = XOpenDisplay(IntPtr.Zero);
                    if (keyDisplay != IntPtr.Zero)
                    {
                        new Thread(Watch) { IsBackground = true }.Start();
                    }
                }
                if (keyDisplay == IntPtr.Zero)
                {
                    // With no X display nothing is grabbed, yet the call still reports success;
                    // user32 RegisterHotKey returns false when it cannot register the key.
                    return true;
                }
                HotKey k = new HotKey { Window = hWnd, Id = id, Mods = mods, Vk = vk };
                k.Keycode = XKeysymToKeycode(keyDisplay, new IntPtr(Keysym(vk)));
                k.Mask = ((mods & 1) != 0 ? Mod1Mask : 0) | ((mods & Win32Api.MOD_CONTROL) != 0 ? ControlMask : 0) | ((mods & 4) != 0 ? ShiftMask : 0) | ((mods & 8) != 0 ? Mod4Mask : 0);
                foreach (uint extra in lockMasks)
                {
                    XGrabKey(keyDisplay, k.Keycode, k.Mask | extra, XDefaultRootWindow(keyDisplay), false, GrabModeAsync, GrabModeAsync);
                }
                XFlush(keyDisplay);
                hotKeys.Add(k);
            }
            return true;
        }

        public static bool UnregisterHotKey(IntPtr hWnd, int id)
        {
            Dongle.Log("hotkey unregister " + id);
            lock (keySync)
            {
                HotKey k = hotKeys.Find(h => h.Window == hWnd && h.Id == id);
                if (k != null)
                {
                    foreach (uint extra in lockMasks)
                    {
                        XUngrabKey(keyDisplay, k.Keycode, k.Mask | extra, XDefaultRootWindow(keyDisplay));
                    }
                    XFlush(keyDisplay);
                    hotKeys.Remove(k);
                }
            }
            // True is returned even when no hot key matched the window and id, whereas user32
            // UnregisterHotKey returns false for a hot key that is not registered.
            return true;
        }

        /// <summary>VK_F1..VK_F24, '0'..'9' and 'A'..'Z' to X keysyms.</summary>
        private static int Keysym(uint vk)
        {
            if (vk >= 0x70 && vk <= 0x87) return 0xFFBE + (int)(vk - 0x70);
            if (vk >= 0x41 && vk <= 0x5A) return (int)vk + 0x20;
            return (int)vk;
        }

        /// <summary>Polls the hot-key connection for key presses of registered keys.</summary>
        private static void Watch()
        {
            IntPtr ev = Marshal.AllocHGlobal(256);
            int p = IntPtr.Size; // XKeyEvent: 8 pointer-sized fields, x, y, x_root, y_root, state, keycode
            while (true)
            {
                lock (keySync)
                {
                    while (XPending(keyDisplay) > 0)
                    {
                        XNextEvent(keyDisplay, ev);
                        if (Marshal.ReadInt32(ev) != KeyPress)
                        {
                            continue;
                        }
                        uint state = (uint)Marshal.ReadInt32(ev, 8 * p + 16) & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
                        int keycode = Marshal.ReadInt32(ev, 8 * p + 20);
                        foreach (HotKey k in hotKeys.FindAll(h => h.Keycode == keycode && h.Mask == state))
                        {
                            Deliver(k);
                        }
                    }
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>WM_HOTKEY to the window's WndProc on its UI thread.</summary>
        private static void Deliver(HotKey k)
        {
            Dongle.Log("hotkey " + k.Id);
            Control c = Control.FromHandle(k.Window);
            if (c == null)
            {
                return;
            }
            IntPtr lParam = new IntPtr((k.Vk << 16) | k.Mods);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            c.BeginInvoke((MethodInvoker)delegate
            {
                wndProc.Invoke(c, new object[] { Message.Create(k.Window, (int)Win32Api.WM_HOTKEY, new IntPtr(k.Id), lParam) });
            });
        }
    }
}
