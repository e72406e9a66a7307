using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace GalviDex.WTCAMInterface.Configuration
{
    /// <summary>How a configuration value is read: as text, or as a folder (relative to the configuration file).</summary>
    public enum ConfigMapping
    {
        Text,
        Folder
    }

    /// <summary>
    /// Marks a static field set from the interface's configuration file: key is the setting's
    /// name; the field keeps defaultValue when the file has no such setting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class NXConfigurationAttr : Attribute
    {
        public string Key;
        public object DefaultValue;
        public string Description;
        public ConfigMapping Mapping;

        public NXConfigurationAttr(string key, object defaultValue, string description, ConfigMapping mapping)
        {
            Key = key;
            DefaultValue = defaultValue;
            Description = description;
            Mapping = mapping;
        }
    }

    /// <summary>
    /// The interface's configuration file:
    /// <code>&lt;NXConfiguration&gt;&lt;Setting name="T-Prefix"&gt;T&lt;/Setting&gt;&lt;Setting name="CustomToolPath"&gt;mappings&lt;/Setting&gt;&lt;/NXConfiguration&gt;</code>
    /// </summary>
    public static class NXConfiguration
    {
        public const string FileName = "NXConfiguration.xml";

        /// <summary>
        /// Sets each static field of this program marked with NXConfigurationAttr from the file
        /// (from its default when the file or the setting is missing).
        /// </summary>
        public static void Load(string path)
        {
            XElement root = File.Exists(path) ? XElement.Load(path) : new XElement("NXConfiguration");
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var attr = (NXConfigurationAttr)Attribute.GetCustomAttribute(field, typeof(NXConfigurationAttr));
                    if (attr == null)
                        continue;
                    object value = attr.DefaultValue;
                    foreach (XElement setting in root.Elements("Setting"))
                    {
                        if ((string)setting.Attribute("name") == attr.Key)
                            value = attr.Mapping == ConfigMapping.Folder
                                ? Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), setting.Value))
                                : setting.Value;
                    }
                    field.SetValue(null, value);
                }
            }
        }
    }
}
