using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace GalviDex.Base
{
    [ComVisible(false)]
    public class FormsGroup : List<Form>
    {
        /// <summary>
        /// Add a node, it ensures it cannot be added twice
        /// </summary>
        public new bool Add(Form f)
        {
            // Duplicates are refused and reported by returning false.
            if (Contains(f)) return false;
            else base.Add(f);
            return true;
        }

        public void CloseAll()
        {
            // Null and disposed forms are removed before looping, so the loop only touches live
            // forms.
            RemoveGarbage();
            // Closing a form only raises events here; if a handler changes this list during the
            // loop, the foreach throws.
            foreach (Form f in this)
                if (f != null && !f.IsDisposed)
                    f.Close();
        }
        private void RemoveGarbage()
        {
            RemoveAll(f => f == null || f.IsDisposed);
        }

        public void CancelAll()
        {
            RemoveGarbage();
            foreach (Form f in this)
                if (f != null && !f.IsDisposed && f is WTForm)
                    ((WTForm)f).CancelForm();
        }
    }

    public static class InvocationExtensionMethods
    {
        /// <summary>
        /// Invokes the given function on the ISynchronizeInvoke instance and blocks until it returns.
        /// Always use safeInvoke when you need to block until the invocation finishes.
        /// </summary>
        /// <param name="isi">The ISynchronizeInvoke instance</param>
        /// <param name="call">The function to call</param>
        /// <returns>T</returns>
        public static TResult SafeInvoke<T, TResult>(this T isi, Func<T, TResult> call)
            where T : ISynchronizeInvoke
        {

            if (isi.InvokeRequired)
            {
                // BeginInvoke followed by EndInvoke blocks the calling thread until the call has
                // run on the owning thread and gives back its result.
                var asyncResult = isi.BeginInvoke(call, new object[] { isi });
                return (TResult)isi.EndInvoke(asyncResult);
            }
            else
            {
                // On the owning thread the function runs directly, which avoids waiting on its own
                // message queue.
                return call(isi);
            }
        }

        /// <summary>
        /// Invokes the given action on the ISynchronizeInvoke instance.
        /// When an invocation is required, the action is queued without waiting for it to finish.
        /// </summary>
        /// <param name="isi">The ISynchronizeInvoke instance</param>
        /// <param name="call">The action to call</param>
        public static void SafeInvoke<T>(this T isi, Action<T> call) where T : ISynchronizeInvoke
        {
            if (isi.InvokeRequired)
            {
                // The action is only queued here, so it runs after this method returns.
                isi.BeginInvoke(call, new object[] { isi });
            }
            else
            {
                call(isi);
            }
        }
    }
}
