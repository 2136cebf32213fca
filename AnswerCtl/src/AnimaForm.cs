/*
 * Wraps the Win32 window-animation call and plays one of five Windows system sounds chosen by a
 * small integer index.
 */
using System;
using System.Media;
using System.Runtime.InteropServices;

namespace AnswerCtl
{
    /// <summary>
    /// 窗体动画与提示音。
    /// </summary>
    internal static class AnimaForm
    {
        [DllImport("user32")]
        public static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);

        /// <summary>
        /// The array order defines the index mapping that PlaySound uses, so reordering it changes
        /// which sound every caller hears.
        /// </summary>
        private static readonly SystemSound[] sounds = { SystemSounds.Beep, SystemSounds.Asterisk, SystemSounds.Exclamation, SystemSounds.Question, SystemSounds.Hand };

        /// <summary>
        /// 播放系统提示音：0 Beep，1 Asterisk，2 Exclamation，3 Question，4 Hand（错误）。
        /// </summary>
        public static void PlaySound(int index)
        {
            // An index outside 0 to 4 throws IndexOutOfRangeException.
            sounds[index].Play();
        }
    }
}
