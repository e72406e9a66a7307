using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace GalviDex.ShapeLibrary
{
    /// <summary>
    /// Writes an outline as a .geo file, the format ToolShapeParser reads: per segment one
    /// KEY=value line for each public field of GEOEntity (upper-case name, enums as numbers,
    /// invariant culture), then a line "ENDEntity".
    /// </summary>
    public class GEOWriter : ShapeWriter
    {
        public GEOWriter(String file) : base(file)
        {
        }

        public override String FileExtension
        {
            get { return "geo"; }
        }

        public override void WriteToFile(List<GEOEntity> geoEntities)
        {
            using (file = new StreamWriter(filePath))
            {
                foreach (GEOEntity ge in geoEntities)
                {
                    foreach (FieldInfo fieldInfo in typeof(GEOEntity).GetFields())
                    {
                        object value = fieldInfo.GetValue(ge);
                        file.WriteLine(fieldInfo.Name.ToUpperInvariant() + "=" + (fieldInfo.FieldType.IsEnum
                            ? Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture)
                            : ((double)value).ToString("R", CultureInfo.InvariantCulture)));
                    }
                    file.WriteLine("ENDEntity");
                }
            }
        }
    }
}
