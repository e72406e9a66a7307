using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// user32 calls and the application's own window messages. Where user32 does not exist (Mono's
    /// Windows Forms off Windows) a message is handed to the window procedure of the control that
    /// owns the handle, on the calling thread, as SendMessage would.
    /// </summary>
    internal static class NativeMethods
    {
        private const int WM_USER = 0x0400;
        public const int WM_CLOSEWTFORM = WM_USER + 1;
        public const int WM_CLOSEALLWTFORMS = WM_USER + 2;
        public const int WM_RELOADCUTDATA = WM_USER + 3;

        private static bool user32Missing;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr User32SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!user32Missing)
            {
                try
                {
                    return User32SendMessage(hWnd, msg, wParam, lParam);
                }
                catch (DllNotFoundException) { user32Missing = true; }
                catch (EntryPointNotFoundException) { user32Missing = true; }
            }
            var ctrl = Control.FromHandle(hWnd);
            if (ctrl == null) return IntPtr.Zero;
            var args = new object[] { Message.Create(hWnd, msg, wParam, lParam) };
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null)
                .Invoke(ctrl, args);
            return ((Message)args[0]).Result;
        }
    }
}
