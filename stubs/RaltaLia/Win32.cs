// Stand-in for the Win32 window calls (user32) that src/ makes to tie its window to the host's
// window and to bring it to the front. There is no user32 under Mono, so every call here does
// nothing and returns 0 (or IntPtr.Zero).
namespace RaltaLia
{
    using System;

    public static class Win32
    {
        /// <summary>SetWindowLong index of the owner window.</summary>
        public const int GWW_HWNDPARENT = -8;
        public const int HWND_TOPMOST = -1;
        public const int HWND_NOTOPMOST = -2;

        public static IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr newLong)
        {
            return IntPtr.Zero;
        }

        public static int SetWindowPos(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return 0;
        }

        public static int SetActiveWindow(int hWnd)
        {
            return 0;
        }

        public static int SetFocus(int hWnd)
        {
            return 0;
        }
    }
}
