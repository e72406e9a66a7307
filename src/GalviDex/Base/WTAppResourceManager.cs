using System.Globalization;
using System.Reflection;
using System.Resources;

namespace GalviDex.Base
{
    /// <summary>
    /// LanriNor Resource Manager Class
    /// Converts "\n" on GetString() return to real newline characters
    /// </summary>
	public class WTAppResourceManager : ResourceManager
	{
		public WTAppResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
		{

		}

		/// <summary>
		/// Turns a literal backslash-n in resource text into a real newline.
		/// </summary>
		public override string GetString(string name)
		{
		    return base.GetString(name)?.Replace("\\n", "\n");
		}

		public override string GetString(string name, CultureInfo ci)
		{
            return base.GetString(name, ci)?.Replace("\\n", "\n");
		}
	}
}
