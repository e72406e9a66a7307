using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// user32 calls and the application's own window messages. Off Windows (Mono's Windows Forms,
    /// without user32) a message is handed to the window procedure of the control that owns the
    /// handle, on the calling thread, as SendMessage would.
    /// </summary>
    public static class NativeMethods
    {
        // In the WM_APP range, which no control uses (Mono's Windows Forms sends WM_USER + 1 itself).
        private const int WM_APP = 0x8000;
        public const int WM_CLOSEWTFORM = WM_APP + 1;
        public const int WM_CLOSEALLWTFORMS = WM_APP + 2;
        public const int WM_RELOADCUTDATA = WM_APP + 3;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr User32SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // Off Windows, Mono answers user32's SendMessage itself without delivering the message.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return User32SendMessage(hWnd, msg, wParam, lParam);
            var ctrl = Control.FromHandle(hWnd);
            if (ctrl == null) return IntPtr.Zero;
            var args = new object[] { Message.Create(hWnd, msg, wParam, lParam) };
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null)
                .Invoke(ctrl, args);
            return ((Message)args[0]).Result;
        }
    }
}
