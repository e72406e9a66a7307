/*
 * Sends timestamped lines with a level to Trace through a Logger per name, which LogManager makes
 * from a type's full name. WTDebug instead prints an exception chain to the standard error stream.
 */
using System;
using System.Diagnostics;

namespace GalviDex.Base
{
    /// <summary>
    /// Writes messages of one class to System.Diagnostics.Trace, prefixed with level and class name.
    /// </summary>
    public class Logger
    {
        private readonly string name;

        internal Logger(string name)
        {
            this.name = name;
        }

        private void Write(string level, string message, Exception ex = null)
        {
            // A line reads time with milliseconds, level, name and message, e.g. "14:03:07.250
            // WARN A.B: text"; an exception follows on its own line through its ToString.
            Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} {1} {2}: {3}{4}", DateTime.Now, level, name, message,
                ex == null ? "" : Environment.NewLine + ex));
        }

        private static string Format(string format, object[] args)
        {
            // Without arguments the format is returned as is, so a message holding braces, such as
            // "{x}", does not make string.Format throw.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public void Debug(string format, params object[] args) { Write("DEBUG", Format(format, args)); }
        public void Info(string format, params object[] args) { Write("INFO", Format(format, args)); }
        public void Warn(string message, Exception ex = null) { Write("WARN", message, ex); }
        public void Error(string message, Exception ex = null) { Write("ERROR", message, ex); }
    }

    public static class LogManager
    {
        public static Logger GetLogger(Type type)
        {
            // Each call makes a new Logger; none is cached.
            return new Logger(type.FullName);
        }
    }

    public static class WTDebug
    {
        /// <summary>
        /// Writes the exception (and, if wanted, its inner exceptions) to the console.
        /// </summary>
        public static void Exception2Console(Exception e, bool withInner)
        {
            // Without withInner the loop ends after the first exception; with it, the loop walks
            // InnerException until null.
            for (var ex = e; ex != null; ex = withInner ? ex.InnerException : null)
                Console.Error.WriteLine("{0}: {1}", ex.GetType().Name, ex.Message);
        }
    }
}
