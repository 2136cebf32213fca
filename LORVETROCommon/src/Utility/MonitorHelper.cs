/*
 * Reads screen metrics through the desktop device context. GetCaps borrows the screen DC, reads
 * one width and one height capability, and always releases the DC.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LORVETRO.Common.Utility
{
    public static class MonitorHelper
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);

        private static Size GetCaps(int widthIndex, int heightIndex)
        {
            // A null window handle returns the DC for the whole screen.
            IntPtr hdc = GetDC(IntPtr.Zero);
            try
            {
                return new Size(GetDeviceCaps(hdc, widthIndex), GetDeviceCaps(hdc, heightIndex));
            }
            finally
            {
                // Released in finally, so an exception cannot leak the DC. It is released with the
                // same null handle used to obtain it.
                ReleaseDC(IntPtr.Zero, hdc);
            }
        }

        /// <summary>
        /// 当前分辨率（缩放后的逻辑像素，HORZRES/VERTRES）。
        /// </summary>
        public static Size GetResolution()
        {
            return GetCaps(8, 10);
        }

        /// <summary>
        /// 屏幕物理像素（DESKTOPHORZRES/DESKTOPVERTRES）。
        /// </summary>
        public static Size GetScreenPixel()
        {
            // The first argument is the width index, so 118 comes before 117. Comparing the result
            // with GetResolution gives the scaling; for example, 1920 physical against 1280
            // logical pixels means 150%.
            return GetCaps(118, 117);
        }
    }
}
