/*
 * Reads a DXF text file as pairs of lines, a numeric group code then its value, into a layer list
 * and an entity list. The top-level loop waits for a SECTION marker followed by a section name.
 * TABLES hands the shared reader to ReadTables, which passes the LAYER table on to
 * ReadLayerTables, and ENTITIES hands it to ReadEntities; HEADER and BLOCKS are skipped up to
 * ENDSEC. Each nested reader returns once it has consumed its closing marker, so the caller
 * resumes at the next pair. When TABLES comes before ENTITIES, entity layer names resolve to the
 * table's layers; otherwise they are added as they are met.
 */
using System;
using System.IO;

namespace GalviDex.TORVILIA
{
    class DXFFile
    {

        /// <summary>
        /// Filled from the LAYER table and from layer names that entities name but the table lacks.
        /// </summary>
        public DXFLayers Layers;
        /// <summary>
        /// Receives only POINT, LINE and ARC entities; all other entity types are passed over.
        /// </summary>
        public DXFEntities Entities;
        StreamReader sr;

        /// <summary>
        /// The filename constructor chains here, so both collections exist before parsing writes to
        /// them.
        /// </summary>
        public DXFFile()
        {
            Layers = new DXFLayers();
            Entities = new DXFEntities();
        }

        public DXFFile(string Filename) : this()
        {
            // A file that does not exist leaves both collections empty and raises no error.
            openFile(Filename);
        }

        private void openFile(string Filename)
        {
            if (File.Exists(Filename))
            {
                // Set by a code-0 SECTION and cleared once a section has been handled, so a code-2
                // value counts as a section name only right after SECTION.
                bool f_IsInSection = false;
                // The reader is a field so the section readers below continue from the same
                // position; it is closed when the outer loop ends or a read throws.
                sr = File.OpenText(Filename);
                try
                {
                    // Peek returns -1 at end of stream; each pass consumes two lines, the code and
                    // then its value.
                    while (sr.Peek() >= 0)
                    {
                        string TempId = sr.ReadLine();
                        string TempText = sr.ReadLine();
                        // Codes padded with spaces, such as "  0", still parse because integer
                        // parsing allows surrounding white space; a non-numeric code line throws,
                        // and the finally block still closes the reader.
                        int DxfId = Convert.ToInt32(TempId);
                        switch (DxfId)
                        {
                            case 0:
                                // Upper-casing makes the markers case-insensitive; EOF only
                                // breaks, and the loop ends when Peek finds no more data.
                                switch (TempText.ToUpper())
                                {
                                    case "EOF": break;
                                    case "SECTION": f_IsInSection = true; break;
                                }
                                break;
                            case 2:
                                if (f_IsInSection == true)
                                {
                                    switch (TempText.ToUpper())
                                    {
                                        // Moves on to the next pair and leaves the section flag
                                        // set.
                                        case "EOF": continue;
                                        case "HEADER":
                                            // Comparison is line by line, so the ENDSEC value line
                                            // itself stops the skip and the next read starts at a
                                            // code line.
                                            skipUntilEnd("ENDSEC");
                                            f_IsInSection = false;
                                            break;
                                        case "TABLES":
                                            // ReadTables returns after reading the ENDSEC pair,
                                            // leaving the reader at the next SECTION pair.
                                            ReadTables();
                                            f_IsInSection = false;
                                            break;
                                        case "BLOCKS":
                                            skipUntilEnd("ENDSEC");
                                            f_IsInSection = false;
                                            break;
                                        case "ENTITIES":
                                            ReadEntities();
                                            f_IsInSection = false;
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
                finally
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Each code-0 pair starts a new entity that is added to Entities at once; the codes that
        /// follow fill its fields until the next code 0 or ENDSEC.
        /// </summary>
        private void ReadEntities()
        {
            // Null until the first POINT, LINE or ARC and for every other entity type, so the
            // codes of those entities are dropped.
            DXFGeometryEntity CurrentEntity = null;
            // NegativeRadius lets a negative radius turn the arc's later start and end angles by
            // 180 degrees.
            bool NegativeRadius = false; double TempValue = 0;

            while (sr.Peek() >= 0)
            {
                string TempId = sr.ReadLine();
                string TempText = sr.ReadLine();
                int DxfId = Convert.ToInt32(TempId);
                switch (DxfId)
                {
                    case 0:
                        // Reset for every entity so that one arc's negative radius does not carry
                        // over to the next.
                        NegativeRadius = false;
                        switch (TempText.ToUpper())
                        {
                            case "POINT": CurrentEntity = Entities.Add(new DxfPoint()); break;
                            case "LINE": CurrentEntity = Entities.Add(new DxfLine()); break;
                            case "ARC": CurrentEntity = Entities.Add(new DxfArc()); break;
                            case "ENDSEC": return;
                            default: CurrentEntity = null; break;
                        }
                        break;
                    case 8:
                        // A name missing from the layer table is added to the layers, as the
                        // entity names it.
                        if (CurrentEntity != null) CurrentEntity.layer = Layers.GetLayer(TempText) ?? Layers.AddLayer(TempText);
                        break;
                    case 10: //X value of 1st Point
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        // A null CurrentEntity fails every type test, so coordinates for
                        // unsupported entities are dropped.
                        if (CurrentEntity is DxfPoint) (CurrentEntity as DxfPoint).Point.X = TempValue;
                        if (CurrentEntity is DxfLine) (CurrentEntity as DxfLine).StartPoint.X = TempValue;
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).CenterPoint.X = TempValue;
                        break;
                    case 11: //X value of 2nd Point
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfLine) (CurrentEntity as DxfLine).EndPoint.X = TempValue;
                        break;
                    case 20: //Y value of 1st Point
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfPoint) (CurrentEntity as DxfPoint).Point.Y = TempValue;
                        if (CurrentEntity is DxfLine) (CurrentEntity as DxfLine).StartPoint.Y = TempValue;
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).CenterPoint.Y = TempValue;
                        break;
                    case 21: //Y value of 2nd Point
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfLine) (CurrentEntity as DxfLine).EndPoint.Y = TempValue;
                        break;
                    case 40: //Curve Radius.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        // Only a radius read before the angles affects them, and the radius itself
                        // is stored still negative: radius -5 with start angle 30 gives Radius -5
                        // and StartAngle 210.
                        if (TempValue < 0) { NegativeRadius = true; }
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).Radius = TempValue;
                        break;
                    case 50: //Start Angle of arc.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        // The sum is not wrapped, so an angle of 270 with a negative radius is
                        // stored as 450.
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).StartAngle = TempValue + (NegativeRadius ? 180 : 0);
                        break;
                    case 51: //End Angle of arc.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).EndAngle = TempValue + (NegativeRadius ? 180 : 0);
                        break;
                    case 210: //X value of extruction vector.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        // Only arcs keep the extrusion vector; points and lines ignore codes 210
                        // to 230.
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).Normal.X = TempValue;
                        break;
                    case 220: //Y value of extruction vector.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).Normal.Y = TempValue;
                        break;
                    case 230: //Z value of extruction vector.
                        TempValue = DXFUtilities.ConvertToDouble(TempText);
                        if (CurrentEntity is DxfArc) (CurrentEntity as DxfArc).Normal.Z = TempValue;

                        break;
                }
            }


        }

        /// <summary>
        /// Walks the TABLES section; each TABLE marker is followed by a code-2 table name that
        /// picks how the table is read. Entries of tables that are not skipped go past harmlessly,
        /// because their code-0 types match no case and their code-2 names are ignored once the
        /// flag is cleared.
        /// </summary>
        private void ReadTables()
        {
            bool f_IsInTable = false;
            while (sr.Peek() >= 0)
            {
                string TempId = sr.ReadLine();
                string TempText = sr.ReadLine();
                int DxfId = Convert.ToInt32(TempId);
                switch (DxfId)
                {
                    case 0:
                        switch (TempText.ToUpper())
                        {
                            // Returning here leaves the reader just past ENDSEC for openFile.
                            case "ENDSEC": return; //exit function. 
                            case "TABLE": f_IsInTable = true; break;
                            case "ENDTAB": f_IsInTable = false; break;
                        }
                        break;
                    case 2:
                        if (f_IsInTable == true)
                        {
                            switch (TempText.ToUpper())
                            {
                                case "VPORT": break;
                                case "LTYPE": skipUntilEnd("ENDTAB"); break;
                                // ReadLayerTables consumes up to and including the table's ENDTAB
                                // pair.
                                case "LAYER": ReadLayerTables(); break;
                                case "STYLE":
                                case "VIEW":
                                case "UCS":
                                case "APPID":
                                case "DIMSTYLE": break;
                            }
                            // Cleared straight after the table name so that entry names, which
                            // also use code 2, are not taken as table names.
                            f_IsInTable = false;
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Reads single lines, not pairs, comparing each with the marker while ignoring case, and
        /// stops on a match or at end of stream. For example, the lines "0" and "ENDSEC" take two
        /// reads, and the next read begins at the following code line.
        /// </summary>
        private void skipUntilEnd(string endMarker)
        {
            while (!sr.ReadLine().Equals(endMarker, StringComparison.InvariantCultureIgnoreCase) &
                    !sr.EndOfStream)
            {
            }
        }

        private void ReadLayerTables()
        {
            // Codes that come before the first LAYER entry go into this object, which is never
            // added to Layers.
            DXFLayer CurrentLayer = new DXFLayer();
            while (sr.Peek() >= 0)
            {
                string TempId = sr.ReadLine();
                string TempText = sr.ReadLine();
                int DxfId = Convert.ToInt32(TempId);

                switch (DxfId)
                {
                    case 0:
                        switch (TempText.ToUpper())
                        {
                            // Each LAYER entry appends a new layer, and the codes after it fill
                            // that layer until the next code 0.
                            case "LAYER": CurrentLayer = Layers.AddLayer(new DXFLayer()); break;
                            // Returns to ReadTables just past ENDTAB, and ReadTables then goes on
                            // to the next TABLE or to ENDSEC.
                            case "ENDTAB": return;
                        }
                        break;
                    case 1:
                        //Substitute font
                        break;
                    case 2:
                        CurrentLayer.name = TempText;
                        break;
                    case 3:
                        //font-file
                        break;
                    case 4:
                        //Embedded Big Font Filename
                        break;
                    case 5:
                        CurrentLayer.Handle= TempText;
                        break;
                    case 6:
                        //LineType Name, eg: HIDDEN, CENTR, etc...
                        break;
                    case 62:
                        // Parsed as an integer and then stored in the float property.
                        CurrentLayer.ColorNumber = Convert.ToInt32(TempText);
                        break;
                    case 70:
                        break;
                }
            }
        }
    }
}
