/*
 * Declares user32.dll imports that find a window by class or title, read its owning thread and
 * process, test whether it is visible, and show or hide it. WindowShowStyle.Hide is 0, the
 * ShowWindow value that hides.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvanex.NextScreen
{
    /// <summary>
    /// user32.dll の呼び出し
    /// </summary>
    public class WinUser
    {
        public enum WindowShowStyle
        {
            Hide = 0
        }

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref IntPtr lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}
