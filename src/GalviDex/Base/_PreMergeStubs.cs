// TEMPORARY: stands in for the data core (branch data) until it is merged; removed at merge.
using System;
using System.Data;
namespace GalviDex.Base
{
    public class Logger { public void Debug(string f, params object[] a) { } public void Info(string f, params object[] a) { } public void Warn(string m, Exception e) { } public void Error(string m, Exception e) { } }
    public static class LogManager { public static Logger GetLogger(Type t) { return new Logger(); } }
    public class WTException : Exception { public WTException() { } public WTException(string m) : base(m) { } public WTException(string m, Exception e) : base(m, e) { } }
    public class WTItemNotFoundException : WTException { public WTItemNotFoundException(string m) : base(m) { } }
    public class WTRecordNotFoundException : WTException { public WTRecordNotFoundException(string m) : base(m) { } }
    public class WTDataProvider { public static WTDataProvider GetDefaultInstance() { return null; } public DataTable OpenDataTable(string s, string[] n, object[] v) { return null; } }
    public class TempSettings { public static TempSettings GetInstance() { return new TempSettings(); } public string UserName { get; set; } }
    public static class WTDataExchange { public static bool GalviDexRegistryRootExists => true; public static object GetRegistry(string k, string n) => Microsoft.Win32.Registry.GetValue(k, n, null); public static void SetRegistry(string k, string n, object v) => Microsoft.Win32.Registry.SetValue(k, n, v); }
    public class ModuleLicense { public enum licType { RCTool, Presetting } public static bool IsRegistered(licType t) => false; }
    public static class StringExtensions { public static int FindFirstDiff(string a, string b) => 0; }
    public static class WTIO { public static string WTApplicationRootDirectory => ""; }
    public class ValueEventArgs<T> : EventArgs { public ValueEventArgs(T v) { Value = v; } public T Value { get; } }
}
namespace GalviDex.Base.UI { public interface IValidator { object Validate(object value); event EventHandler<ValueEventArgs<object>> Validated; } }
