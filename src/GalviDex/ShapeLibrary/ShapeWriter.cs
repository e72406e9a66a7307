/*
 * Base for shape exporters: the constructors check the target directory and set filePath, and
 * subclasses supply the extension and the writing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GalviDex.ShapeLibrary
{
	public abstract class ShapeWriter
	{
		protected String filePath;
		protected StreamWriter file;

		public abstract String FileExtension { get; }
		public abstract void WriteToFile(List<GEOEntity> geoEntities);

        public ShapeWriter(string directory, string fileName)
		{
            if (!Directory.Exists(directory))
                throw new DirectoryNotFoundException(FileExtension + " shape export directory " + (directory) + " not found");
            // FileExtension is read here, before any subclass constructor body runs, so overrides
            // must not depend on subclass fields.
            filePath = Path.Combine(directory, fileName) + '.' + this.FileExtension;
		}

		public ShapeWriter(String file)
		{
			// A bare file name has no directory part and skips the check.
			if (!String.IsNullOrEmpty(Path.GetDirectoryName(file)) && !Directory.Exists(Path.GetDirectoryName(file)))
                throw new DirectoryNotFoundException(FileExtension + " shape export directory " + Path.GetDirectoryName(file) + " not found");
            this.filePath = file;
		}
	}

}
