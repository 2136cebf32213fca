/*
 * Installs a set of OpenType fonts on Windows. Each installFont call copies a file from the
 * current directory into the fonts folder if it is absent, loads it into the session with
 * AddFontResource, and records it under the "fonts" profile section; Main then broadcasts a
 * font-change message.
 */
using System;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            // installFont appends " (OpenType)" to each display name. Main ignores its result, so
            // one failed font does not stop the others.
            installFont("NotoSansHans-Regular.otf", "Noto Sans S Chinese Regular");
            installFont("NotoSansHans-Black.otf", "Noto Sans S Chinese Black Bold");
            installFont("NotoSansHans-Bold.otf", "Noto Sans S Chinese Bold Bold");
            installFont("NotoSansHans-DemiLight.otf", "Noto Sans S Chinese DemiLight");
            installFont("NotoSansHans-Light.otf", "Noto Sans S Chinese Light");
            installFont("NotoSansHans-Medium.otf", "Noto Sans S Chinese Medium");
            installFont("NotoSansHans-Thin-Windows.otf", "Noto Sans S Chinese Thin");
            // WM_FONTCHANGE to every top-level window (HWND_BROADCAST), so running programs see the new fonts.
            SendMessage(0xffff, 0x001D, 0, 0);
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        static extern int WriteProfileString(string lpszSection, string lpszKeyName, string lpszString);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);
        [System.Runtime.InteropServices.DllImport("gdi32")]
        public static extern int AddFontResource(string lpFileName);

        public static bool installFont(string FontFileName, string FontName)
        {
            // For example, with WINDIR set to C:\Windows this gives
            // C:\Windows\fonts\NotoSansHans-Light.otf.
            string fontPath = Environment.GetEnvironmentVariable("WINDIR") + @"\fonts" + @"\" + FontFileName;
            try
            {
                if (!System.IO.File.Exists(fontPath))
                {
                    // An existing file of that name is kept, not overwritten; a missing source
                    // file throws, and installFont returns false.
                    System.IO.File.Copy(Environment.CurrentDirectory + @"\" + FontFileName, fontPath);
                }
                AddFontResource(fontPath);
                WriteProfileString("fonts", FontName + " (OpenType)", FontFileName);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
