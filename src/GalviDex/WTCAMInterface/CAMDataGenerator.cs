/*
 * Exports the tool assemblies in WTTools as pipe-separated DAT tables for the target CAM system:
 * tool, segmented-tool and holder databases go into a metric and an inch folder, and tool
 * materials, feeds and speeds, part materials and cut methods go into a material folder.
 * generateExchangeFiles reads the folder list and version from an NXDirectories file and attaches
 * optional XML field mappings to the declared tool types. It then takes each tool container, picks
 * a UGTool subclass for it, loads its data, converts its DXF outline to a GEO file and writes its
 * rows into every table. GetFieldList and GetValues reflect over public properties, so each public
 * property of a row class becomes a column named after it. The static UseNXShank, set once per
 * run, and the field isInchTool, set per tool, decide which shank data, output writer and holder
 * outline are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;
using GalviDex.WTCAMInterface.Configuration;
using GalviDex.WTCAMInterface.CustomTool;
using GalviDex.TORVILIA;
using GalviDex.ShapeLibrary;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data;
using PartData = GalviDex.WTCAMInterface.CustomTool.PartData;

namespace GalviDex.WTCAMInterface
{
    using ShapeLibrary;
    class CAMDataGenerator : IFDataGenerator
    {
        /// <summary>
        /// Prepended to the tool number in every UGTool LIBRF. Null or empty adds nothing, so
        /// prefix T with tool number 1234 gives T1234, and no prefix gives 1234.
        /// </summary>
        [NXConfigurationAttr("T-Prefix", null, null, ConfigMapping.Text)]
        public static string TPrefix;
        /// <summary>
        /// Folder that ProcessCustomMappings scans for XML field mapping files. When the folder
        /// doesn't exist, no mapping is loaded and every tool writes only the values of its class
        /// properties.
        /// </summary>
        [NXConfigurationAttr("CustomToolPath", null, null, ConfigMapping.Folder)]
        public static string CustomToolPath;
        /// <summary>
        /// Unit flag of the tool being written, set from NonMetric at the start of each loop pass.
        /// The toolDB, segmentedToolDB and holderDB properties read it to pick the inch or metric
        /// writer, so it must be set before any row of that tool is written.
        /// </summary>
        bool isInchTool = false;
        /// <summary>
        /// Output writers opened in generateExchangeFiles and closed at its end. Each metric/inch
        /// pair receives the same header lines, while each data row goes only to the writer chosen
        /// through isInchTool.
        /// </summary>
        StreamWriter toolDBMetric;
        StreamWriter toolDBInch;
        StreamWriter segmentedToolDBMetric;
        StreamWriter segmentedToolDBInch;
        StreamWriter toolMat;
        StreamWriter feedSpeed;
        StreamWriter partMaterial;
        StreamWriter holderDBMetric;
        StreamWriter holderDBInch;

        /// <summary>
        /// Set in generateExchangeFiles when the version line reads 8.0 or later. It decides
        /// whether SetShankData builds a computed NXShankData or an empty NXNoShankData, which
        /// outline HolderDatabase writes, and the FLEN of FormMill, StepDrill and CenterDrill.
        /// </summary>
        public static bool UseNXShank;

        public override int CAMID
        {
            get { return 13; }
        }

        public override string CAMTag
        {
            get { return "UG"; }
        }

        public override string CAMName
        {
            get { return "Unigraphics NX"; }
        }

        public override int NumOfCutDataInCAMTool
        {
            get { return 10000; }
        }

        /// <summary>
        /// Runs the whole export, and the order of its steps matters. The culture is set first so
        /// numbers are written the same way everywhere. Mappings are attached before any tool is
        /// resolved, and shapes must be ready before the DXF files are read. For each tool,
        /// SetToolData comes before SetShankData, the GEO file is written before HolderDatabase
        /// reads it, and SegmentedTool runs before the tool row so a form drill has its tip data.
        /// Header lines of the once-per-run tables are written only while the matching isFirst flag
        /// is still true.
        /// </summary>
        public override void generateExchangeFiles()
        {
            // With the invariant culture, double.ToString and double.TryParse use a dot as the
            // decimal separator, so numeric cells come out the same on every machine: 12.5 is
            // written as 12.5, never as 12,5.
            Application.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            UGTool tool = null;

            // Column order of TOOL_DATABASE.DAT. The text is split on spaces, tabs and line breaks
            // and empty pieces are dropped, so the verbatim block can be rewrapped freely. Names
            // such as User-1 or Usermodel can't be C# properties, so GetToolDatabaseValues fills
            // them from a custom mapping or leaves the cell empty.
            List<string> toolDBFieldNames = new List<string>(
                    @"FORMAT LIBRF T ST UGT UGST DESCR MATREF MATDES 
                    TLNUM ADJREG CUTCOMREG HLD HLDDES DIA FN HEI 
                    TSDIA TSLEN TSTLEN PIT ZOFF DROT FLEN PNTA DIA2 PD PL 
                    THRDS THRDES TIPLEN SDIA LCOR UCOR COR TAPA TIPA D2 
                    COR1 COR2 CX1 CY1 CX2 CY2 BRAD YCEN SD1 SA1 SL1 SR1 
                    SD2 SA2 INCA HDIA HLEN HTAP HOFF RIGID HLDREF TPREF 
                    IT OA NOSA NOSR CLEN IC THCK THCT RELA RELT MXDP XOFF 
                    YOFF TP INSP MNBD MXTR LXOFF LYOFF RXOFF RYOFF LSA RSA 
                    IW IL RAD User-1 User-2 User-3 User-4 User-5 User-6 
                    User-7 User-8 User-9 User-10 Usermodel NonMetric BTDIA 
                    BTHA BTHW RAMPANGLE MAXCUTWIDTH CHAMFERLEN CTH DESI "
                    .Split(' ', '\t', '\n', '\r')
                                                    .Where(x => x != "")
                    );

            // NXDirectories must hold at least five lines, in this order: metric tool folder, inch
            // tool folder, material folder, holder graphics folder and a version number.
            string nxDirectoriesFile = Path.Combine(OutputPath, "NXDirectories");

            // Without this file the run stops after an error message box, and no output file is
            // created or replaced.
            if (!File.Exists(nxDirectoriesFile))
            {
                MessageBox.Show(String.Format("File 'NXDirectories' doesn't exist in OutputPath {0}. Aborting transfer.", OutputPath), WTForms.DefaultMessageHeader, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A file with fewer than four lines throws IndexOutOfRangeException here. A missing
            // fifth line is caught below and reported as an invalid version.
            string[] pathStrs = File.ReadAllLines(nxDirectoriesFile);
            string subDirMetric = pathStrs[0];
            string subDirInch = pathStrs[1];
            string subDirMat = pathStrs[2];
            string holderSubDir = pathStrs[3];
            // The parsed version sets UseNXShank here and chooses the output encoding further
            // down.
            Version nxVersion;
            try
            {
                nxVersion = new Version(pathStrs[4]);
                // Version 7.5 leaves UseNXShank false, while 8.0 or 12.0.1 sets it to true.
                UseNXShank = nxVersion >= new Version(8, 0);
            }
            catch (Exception)
            {
                // Any failure to read or parse the fifth line ends the run with a WTException that
                // names the file and its fifth line.
                throw new WTException(String.Format("Invalid or empty NX version in file {0} on line 5.\n" + "Reinstall the interface to make sure the correct GetTool.vb is installed in <OBRETIX-NX Installation folder>\\NX Integration\\application\\. If the problem persists, contact LanriNor support.", nxDirectoriesFile));
            }

            // ProcessCustomMappings sets readers on the declared tool types and appends CustomTool
            // entries to CAMToolTypes. Both must be in place before the tools are resolved in the
            // loop below.
            if (Directory.Exists(CustomToolPath))
            {
                ProcessCustomMappings();
            }
            // CUT_METHODS.DAT is a fixed table. File.CreateText writes it as UTF-8 without a byte
            // order mark whatever the version. Each DATA line holds a library number, a machining
            // mode, a name and a description, separated by pipes.
            StreamWriter cutMethod = File.CreateText(subDirMat + Path.DirectorySeparatorChar + "CUT_METHODS.DAT");
            cutMethod.WriteLine("FORMAT LIBRF MODE NAME DESCRIPTION");
            cutMethod.WriteLine("DATA|01|MILL|WT_MILLING|from LanriNor");
            cutMethod.WriteLine("DATA|02|DRILL|WT_DRILLING|from LanriNor");
            cutMethod.WriteLine("DATA|03|LATHE|WT_TURNING|from LanriNor");
            cutMethod.WriteLine("DATA|04|LATHE|WT_GROOVING|from LanriNor");
            cutMethod.WriteLine("DATA|05|LATHE|WT_THREADING|from LanriNor");
            cutMethod.WriteLine("DATA|07|MILL|WT_BARREL_MILLING|from LanriNor");
            cutMethod.WriteLine("DATA|08|MILL|WT_T-SLOTTING|from LanriNor");
            cutMethod.Close();


            // Versions below 10.0 get the system ANSI code page through Encoding.Default, and 10.0
            // or later get UTF-8 without a byte order mark. Every table opened below uses this
            // encoding.
            var fileEncoding = nxVersion < new Version("10.0") ? Encoding.Default : new UTF8Encoding(false);
            // Append is false, so each writer truncates any existing file and a run always
            // replaces the tables of the previous run.
            toolDBMetric = new StreamWriter(subDirMetric + Path.DirectorySeparatorChar + "TOOL_DATABASE.DAT", false, fileEncoding);
            toolDBInch = new StreamWriter(subDirInch + Path.DirectorySeparatorChar + "TOOL_DATABASE.DAT", false, fileEncoding);
            segmentedToolDBMetric = new StreamWriter(subDirMetric + Path.DirectorySeparatorChar +   "SEGMENTED_TOOL_DATABASE.DAT", false, fileEncoding);
            segmentedToolDBInch = new StreamWriter(subDirInch + Path.DirectorySeparatorChar + "SEGMENTED_TOOL_DATABASE.DAT", false, fileEncoding);
            toolMat = new StreamWriter(subDirMat + Path.DirectorySeparatorChar + "TOOL_MATERIALS.DAT", false, fileEncoding);
            feedSpeed = new StreamWriter(subDirMat + Path.DirectorySeparatorChar + "FEEDS_SPEEDS.DAT", false, fileEncoding);
            partMaterial = new StreamWriter(subDirMat + Path.DirectorySeparatorChar + "PART_MATERIALS.DAT", false, fileEncoding);
            holderDBMetric = new StreamWriter(subDirMetric + Path.DirectorySeparatorChar + "HOLDER_DATABASE.DAT", false, fileEncoding);
            holderDBInch = new StreamWriter(subDirInch + Path.DirectorySeparatorChar + "HOLDER_DATABASE.DAT", false, fileEncoding);

            // isFirstTool controls the material, feed and part-material headers. The other two
            // flags control the segmented and holder headers, which are written only if a form
            // tool or a tool with holder rows comes up.
            var isFirstTool = true;
            var isFirstSegmentedTool = true;
            var isFirstHolderDbTool = true;
            // generateShapes and WaitForShape are inherited. When the wait handle is set, the loop
            // starts only after it is signalled, because every pass reads a DXF outline.
            generateShapes();
            if (WaitForShape != null)
            {
                WaitForShape.WaitOne();
            }
            // One pass per tool container. Containers for which no CAM tool type is returned are
            // skipped and don't clear isFirstTool.
            foreach (toolDataContainer tb in WTTools)
            {
                // The result is cast to UGTool, so a non-null result of another CAMTool type
                // throws InvalidCastException.
                tool = (UGTool) GetCAMToolType(tb);
                if (tool == null)
                    continue;

                // SetToolData must come first, because SetShankData and every column property read
                // the container through Tools. For a CustomTool this call also loads the wrapped
                // instance.
                tool.SetToolData(tb);
                tool.SetShankData();
                // Every writer property used for this tool's rows reads this flag.
                isInchTool = tb.NonMetric;

                // Only types that received an XML mapping in ProcessCustomMappings have a reader.
                if (tool.customDataReader != null)
                {
                    try
                    {
                        // The interpreter gets the tool number and the ID and position of the NG,
                        // cutting and holding parts. GetToolDatabaseValues later reads
                        // ParameterValues of the same reader, whose entries override or add tool
                        // database cells.
                        var interpreter = new CustomToolInterpreter(wtDP, Convert.ToInt32(tb.Nr),
                            new PartData(tb.PartNG.ID, tb.PartNG.ToolPart.Pos),
                            new PartData(tb.PartCut.ID, tb.PartCut.ToolPart.Pos),
                            new PartData(tb.PartHold.ID, tb.PartHold.ToolPart.Pos));
                        tool.customDataReader.ReadAndInterpretValues(interpreter);
                    }
                    catch (InterpreterException e)
                    {
                        // The interpreter error is rethrown as a WTException that carries the
                        // mapping file name and the interpreter message.
                        throw new WTException(String.Format("Error while interpreting data using mapping '{1}':\n{2}", tb.Nr, tool.customDataReader.FileName, e.Message));
                    }
                }

                
                // The tool's GEO file is written to UserModelsPath as <Nr>.geo, next to its DXF
                // file. HolderDatabase reads it back under the same name, so it has to be written
                // before the holder rows are built.
                var geoWriter = new GEOWriter(IFDataGenerator.UserModelsPath + Path.DirectorySeparatorChar + tb.Nr + ".geo");
                List<GEOEntity> geoEntities;
                try
                {
                    // The outline <Nr>.dxf is converted to GEO entities, with the tolerance 1e-05
                    // passed to DXF2GEO.
                    geoEntities = DXF2GEO.ConvertToGEOEntities(IFDataGenerator.UserModelsPath + Path.DirectorySeparatorChar + tb.Nr + ".dxf", 1e-05);
                }
                catch (Exception e)
                {
                    // Turning tools accept a missing or unreadable outline and get an empty GEO
                    // file. For any other tool the run ends with the exception that was caught.
                    if (tool is TurningTool)
                    {
                        geoEntities = new List<GEOEntity>();
                    }
                    else
                    {
                        throw e;
                    }
                }
                geoWriter.WriteToFile(geoEntities);
                // Probe tools also write a one-line parameter file, Probe-<LIBRF>.txt, into
                // OutputPath.
                if (tool is IPartParameterData)
                {
                    (tool as IPartParameterData).PartParameterDataGen().Write(OutputPath);
                }

                // Copies a probe part template into a folder named after LIBRF under the holder
                // graphics folder, which is line four of NXDirectories.
                if (tool is ProbeTool)
                {
                    (tool as ProbeTool).CopyParametricProbePart(holderSubDir, tb.UserModel, isInchTool);
                }

                List<string> segmentedToolGeoFields = null;
                Dictionary<string, string> segmentedRowData = new Dictionary<string, string>();
                // Form tools get extra rows that describe their cutting outline segment by
                // segment. For FormDrill this call also sets the tip data that DIA, PNTA, TIPLEN
                // and COR read, so it must run before the tool row below.
                if (tool is IFormTool)
                {
                    var segmentedToolDataBase = (tool as IFormTool).SegmentedTool(geoEntities);
                    // Column names come from the blank Header row, which declares every segmented
                    // column. That row is never written as data.
                    segmentedToolGeoFields = GetFieldList(segmentedToolDataBase.Header);
                    // The header goes to both unit files once, so each file has a header line even
                    // if no row of that unit follows.
                    if (isFirstSegmentedTool)
                    {
                        segmentedToolDBMetric.WriteLine(formatHeader(segmentedToolGeoFields));
                        segmentedToolDBInch.WriteLine(formatHeader(segmentedToolGeoFields));
                    }

                    // Each segment row goes only to the file for this tool's unit.
                    foreach (SegmentedToolDatabaseRow f in segmentedToolDataBase.Geometry)
                    {
                        segmentedRowData = GetValues(f);
                        segmentedToolDB.WriteLine(formatRow(segmentedToolGeoFields, segmentedRowData));
                        segmentedRowData.Clear();
                    }
                    isFirstSegmentedTool = false;
                }

                // Unlike the other tables, the tool database header line is written before every
                // tool row, into the file for this tool's unit.
                toolDB.WriteLine(formatToolDatabaseHeader(toolDBFieldNames));
                // Values are keyed by column name, and formatRow lays them out in the order of
                // toolDBFieldNames.
                Dictionary<string, string> toolDBData = GetToolDatabaseValues(tool, toolDBFieldNames);
                toolDB.WriteLine(formatRow(toolDBFieldNames, toolDBData));


                // One material row per tool. Its LIBRF is the tool number, which the tool row also
                // writes as MATREF.
                var toolMatClass = new ToolMaterials(tb);
                Dictionary<string, string> toolMatValues = new Dictionary<string, string>();
                List<string> matFields = GetFieldList(toolMatClass);
                if (isFirstTool)
                    toolMat.WriteLine(formatHeader(matFields));
                toolMatValues = GetValues(toolMatClass);
                toolMat.WriteLine(formatRow(matFields, toolMatValues));
                // The parameterless instance only supplies column names. GetFieldList inspects the
                // type and reads no property value, so the null cut data is never touched.
                var FeedSpeedClass = new FeedsSpeeds();
                Dictionary<string, string> feedSpeedValues = new Dictionary<string, string>();
                List<string> fsFields = GetFieldList(FeedSpeedClass);
                if (isFirstTool)
                    feedSpeed.WriteLine(formatHeader(fsFields));
                // One feed/speed row per cut data entry. OPERTYPE is the tool's UGT code and
                // TOOLMAT is the tool number.
                foreach (cutDataContainer cutData in tb.cutData)
                {
                    feedSpeedValues = GetValues(new FeedsSpeeds(tb.Nr, cutData, tool.UGT));
                    feedSpeed.WriteLine(formatRow(fsFields, feedSpeedValues));
                    feedSpeedValues.Clear();
                }

                // One part-material row per cut data entry, without de-duplication across tools.
                // Every row runs a database query through PARTMAT.
                var PartMaterialClass = new PartMaterial();
                Dictionary<string, string> partMaterialValues = new Dictionary<string, string>();
                List<string> pmFields = GetFieldList(PartMaterialClass);
                if (isFirstTool)
                    partMaterial.WriteLine(formatHeader(pmFields));
                foreach (cutDataContainer cutData in tb.cutData)
                {
                    partMaterialValues = GetValues(new PartMaterial(cutData));
                    partMaterial.WriteLine(formatRow(pmFields, partMaterialValues));
                    partMaterialValues.Clear();
                }

                Dictionary<string, string> holderData = new Dictionary<string, string>();
                List<string> holderFields = new List<string>();
                // Holder rows are written only for milling and drilling classes, including custom
                // tools that wrap one of them.
                if (tool.HasHolderForDB())
                {
                    // Builds the holder outline from the GEO file written above, using HLDREF
                    // (T<Nr>_HOLD) as the holder reference.
                    var holderDB = new HolderDatabase(tb, tool.HLDREF);
                    holderFields = GetFieldList(holderDB.Header);
                    if (isFirstHolderDbTool)
                    {
                        holderDBMetric.WriteLine(formatHeader(holderFields));
                        holderDBInch.WriteLine(formatHeader(holderFields));
                    }
                    // The header row (RTYPE 1) comes before the geometry rows (RTYPE 2) of the
                    // same holder. All of them are laid out with the header's column list.
                    holderData = GetValues(holderDB.Header);
                    this.holderDB.WriteLine(formatRow(holderFields, holderData));
                    holderData.Clear();

                    foreach (HolderDatabaseGeometry geo in holderDB.Geometry)
                    {
                        holderData = GetValues(geo);
                        this.holderDB.WriteLine(formatRow(holderFields, holderData));
                        holderData.Clear();
                    }
                    isFirstHolderDbTool = false;
                }
                // Cleared only after a tool has been written completely, so skipped containers
                // don't suppress any header.
                isFirstTool = false;
            }

            // The writers are closed only after the loop ends. Closing flushes the buffered rows
            // to disk.
            toolDBInch.Close();
            toolDBMetric.Close();
            segmentedToolDBMetric.Close();
            segmentedToolDBInch.Close();
            toolMat.Close();
            feedSpeed.Close();
            partMaterial.Close();
            holderDBMetric.Close();
            holderDBInch.Close();
        }

        /// <summary>
        /// Returns the inch writer when isInchTool is set and the metric writer otherwise.
        /// </summary>
        private StreamWriter segmentedToolDB
        {
            get
            {
                return isInchTool ? segmentedToolDBInch : segmentedToolDBMetric;
            }
        }
        /// <summary>
        /// Same selection as segmentedToolDB, for the tool database.
        /// </summary>
        private StreamWriter toolDB
        {
            get
            {
                return isInchTool ? toolDBInch : toolDBMetric;
            }
        }
        /// <summary>
        /// Same selection, for the holder database. Inside the loop this property is reached as
        /// this.holderDB, because a local HolderDatabase variable has the same name.
        /// </summary>
        private StreamWriter holderDB
        {
            get
            {
                return isInchTool ? holderDBInch : holderDBMetric;
            }
        }

        /// <summary>
        /// Attaches every XML mapping whose file name starts with NX or UG, in any case, to a tool
        /// type. If the class in the file name equals an existing StyleId, that type instance gets
        /// the reader, so a later file naming the same class replaces an earlier reader. Otherwise
        /// the class stored in the file data is matched against the concatenated codes of each
        /// UGTool, and a new CustomTool wrapping the match is appended to CAMToolTypes. Read and
        /// validation errors end the run with the file name.
        /// </summary>
        private void ProcessCustomMappings()
        {
            foreach (string filePath in Directory.GetFiles(CustomToolPath, "*.xml"))
            {
                // nx_0201.xml and UG0201.xml are read, while tools.xml is skipped.
                if (Regex.Match(Path.GetFileName(filePath), "^(NX|UG).*", RegexOptions.IgnoreCase).Success)
                {
                    CustomToolXMLReader customXmlReader;
                    try
                    {
                        // A validation failure reports every collected message, and any other
                        // failure reports its single message.
                        customXmlReader = new CustomToolXMLReader(filePath);
                    }
                    catch (CustomXmlValidationException e)
                    {
                        throw new WTException(String.Format("Error(s) while validating custom field mapping xml '{0}':\n{1}", Path.GetFileName(filePath), e.CollectedMessage));
                    }
                    catch (Exception e)
                    {
                        throw new WTException(String.Format("Error while reading custom field mapping xml '{0}':\n{1}", Path.GetFileName(filePath), e.Message));
                    }
                    
                    // StyleId is compared ignoring diacritics and case, so a file class of 0201
                    // finds EndMillNonIndex, whose StyleId is T+ST.
                    var tool = (UGTool) CAMToolTypes.Find(cam => cam.StyleId.EqualsIgnoringDiacriticsAndCase(customXmlReader.nxClassInFileName));
                    if (tool == null) // no tool found with class in file name, e.g. NY01, so search for UGT/UGST-Values in the xml
                    {
                        // This search has no break, so when several types match, the last one in
                        // CAMToolTypes wins. StepDrill and FormDrill both give 03040212, and
                        // FormDrill is taken because it is declared later.
                        foreach (CAMTool camTool in CAMToolTypes)
                        {
                            if (camTool is UGTool)
                            {
                                var ugtool = camTool as UGTool;
                                // Concatenates T, ST, UGT and UGST. EndMillNonIndex gives
                                // 02+01+01+01 = 02010101.
                                if (customXmlReader.nxClassInData.ToString().EqualsIgnoringDiacriticsAndCase(ugtool.T+ugtool.ST+ugtool.UGT+ugtool.UGST))
                                {
                                    tool = ugtool;
                                }
                            }
                        }
                        if (tool == null) {
                            throw new WTException("No suitable NX class was found for custom field mapping xml '" + customXmlReader.FileName + "'.\n Check the file name and the <FieldMapping> attributes T,ST,UGT,UGST in the xml file.");
                        }
                        // The wrapper's StyleId is the class from the file name, while its codes
                        // and columns come from the wrapped type.
                        var customTool = new CustomTool(tool);
                        customTool.customDataReader = customXmlReader;
                        CAMToolTypes.Add(customTool);
                    }
                    else
                    {
                        // Sets the reader on the type instance held in CAMToolTypes.
                        tool.customDataReader = customXmlReader;
                    }
                }
            }
        }


        /// <summary>
        /// Registers one instance of each supported class. ProcessCustomMappings searches this list
        /// in this order and may append CustomTool entries after it.
        /// </summary>
        protected override void DeclareCAMToolTypes()
        {
            CAMToolTypes.AddRange(new CAMTool[] 
                { new Ignore(),
                  new EndMillIndex(),
                  new EndMillNonIndex(),
                  new BallMillNonIndex(),
                  new ChamferMillNonIndex(),
                  new FaceMillIndex(),
                  new TSlotMillNonIndex(),
                  new ThreadMill(),
                  new BarrelMill(),
                  new UG_5ParamCutter(),
                  new UG_7ParamCutter(),
                  new UG_10ParamCutter(),
                  new FormMill(),
                  new TwistDrill(),
                  new CoreDrill(),
                  new StepDrill(),
                  new SpotDrill(),
                  new CenterDrill(),
                  new Boring(),
                  new ChuckingReamer(),
                  new TaperReamer(),
                  new CounterBoring(),
                  new CounterSinking(),
                  new Tap(),
                  new FormDrill(),
                  new ProbeTool(),
                  new ODTurning(),
                  new IDTurning(),
                  new ODGrooving(),
                  new IDGrooving(),
                  new Parting(),
                  new ODProfiling(),
                  new IDProfiling(),
                  new ODThreading(),
                  new IDThreading() 
                }); 
        }

        /// <summary>
        /// Returns a new list sorted by Pos, highest first. The caller's list is copied and stays
        /// unchanged, so positions 1, 3, 2 come back as 3, 2, 1. List.Sort is not stable, so parts
        /// with equal Pos can come in either order.
        /// </summary>
        public static List<ToolParts> sortedToolParts(List<ToolParts> tpsOrig)
        {
            ToolParts[] partsCopy = new ToolParts[tpsOrig.Count];
            tpsOrig.CopyTo(partsCopy);
            List<ToolParts> sorted = new List<ToolParts>(partsCopy);
            sorted.Sort((p1, p2) => p2.Pos.CompareTo(p1.Pos));
            return sorted;
        }

        /// <summary>
        /// Builds a space-separated header with FORMAT and LIBRF moved to the front. The list
        /// passed in is reordered in place, so a formatRow call with the same list afterwards
        /// writes its cells in header order. [LIBRF, MATNAM, FORMAT] becomes FORMAT LIBRF MATNAM,
        /// and either name is inserted even if it was absent.
        /// </summary>
        private string formatHeader(List<string> fields)
        {
            fields.Remove("FORMAT");
            fields.Remove("LIBRF");
            fields.Insert(0, "FORMAT");
            fields.Insert(1, "LIBRF");
            string[] names = new string[fields.Count];
            fields.CopyTo(names, 0);
            return String.Join(" ", names);
        }

        /// <summary>
        /// Joins the names exactly as given, without moving FORMAT and LIBRF, because
        /// toolDBFieldNames already starts with them.
        /// </summary>
        private string formatToolDatabaseHeader(List<string> fieldNames)
        {
            string[] names = new string[fieldNames.Count];
            fieldNames.CopyTo(names, 0);
            return String.Join(" ", names);
        }

        /// <summary>
        /// Joins the values in data, in the order of fields, separated by pipes. A field with no
        /// entry in data throws KeyNotFoundException. The array is sized by data.Count, so entries
        /// in data that fields doesn't name add empty cells at the end: three fields and four
        /// entries give a|b|c| .
        /// </summary>
        public static string formatRow(List<string> fields, Dictionary<string, string> data)
        {
            List<string> values = new List<string>();
            foreach (string field in fields)
            {
                values.Add(data[field]);
            }
            string[] row = new string[data.Count];
            values.CopyTo(row);
            return String.Join("|", row);
        }

        /// <summary>
        /// These three properties are left out of every reflected column list and every value set.
        /// </summary>
        private static bool IsExcludedProperty(string name)
        {
            return name == "StyleId" || name == "ToolType" || name == "OldStyleToolType";
        }

        /// <summary>
        /// Reflected column names of o, followed by each name in fieldNames that isn't already
        /// among them, in fieldNames order.
        /// </summary>
        private List<string> GetToolDatabaseFieldList(object o, List<string> fieldNames)
        {
            List<string> fields = GetFieldList(o);
            foreach (string fieldName in fieldNames)
            {
                if (!fields.Contains(fieldName))
                {
                    fields.Add(fieldName);
                }
            }
            return fields;
        }

        /// <summary>
        /// Column names are the public instance properties of the runtime type of o, in the order
        /// reflection returns them. Public fields such as customDataReader or ShankData never
        /// become columns.
        /// </summary>
        public static List<string> GetFieldList(object o)
        {
            List<string> fields = new List<string>();
            foreach (PropertyInfo property in o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!IsExcludedProperty(property.Name))
                {
                    fields.Add(property.Name);
                }
            }
            return fields;
        }

        /// <summary>
        /// Reads every public instance property of o. Null becomes an empty cell; any other value
        /// uses ToString under the current culture, which generateExchangeFiles sets to invariant.
        /// A nullable property without a value boxes to null and also gives an empty cell.
        /// </summary>
        public static Dictionary<string, string> GetValues(object o)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (PropertyInfo property in o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!IsExcludedProperty(property.Name))
                {
                    object value = property.GetValue(o, null);
                    values.Add(property.Name, value == null ? "" : value.ToString());
                }
            }
            return values;
        }

        /// <summary>
        /// Reflects the tool's properties, letting custom mapping values take precedence by
        /// property name, then adds every name in fieldNames that is still missing, using a custom
        /// value if one exists and an empty cell otherwise. For a CustomTool the wrapped instance
        /// is reflected, so the wrapped class decides the columns. A mapping that sets User-1 and
        /// DIA yields User-1 from the mapping, DIA from the mapping in place of the property, and
        /// every other listed name from the class or empty.
        /// </summary>
        private Dictionary<string, string> GetToolDatabaseValues(UGTool tool, List<string> fieldNames)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            UGTool sourceTool = tool is CustomTool ? (tool as CustomTool).origToolInstance : tool;
            Dictionary<string, string> customValues = tool.customDataReader != null ? tool.customDataReader.ParameterValues : null;
            foreach (PropertyInfo property in sourceTool.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (IsExcludedProperty(property.Name))
                {
                    continue;
                }
                if (customValues != null && customValues.ContainsKey(property.Name))
                {
                    values.Add(property.Name, customValues[property.Name]);
                }
                else
                {
                    object value = property.GetValue(sourceTool, null);
                    values.Add(property.Name, value == null ? "" : value.ToString());
                }
            }
            foreach (string fieldName in fieldNames)
            {
                if (!values.ContainsKey(fieldName))
                {
                    values.Add(fieldName, customValues != null && customValues.ContainsKey(fieldName) ? customValues[fieldName] : "");
                }
            }
            return values;
        }

        #region tool classes
        /// <summary>
        /// Base of all exported tool classes. Public properties become columns through reflection,
        /// so adding a public property adds a cell to every row of that table. Protected underscore
        /// members hold shared calculations that subclasses publish under the column name. Tools is
        /// set by SetToolData and ShankData by SetShankData, and both must be set before any column
        /// is read.
        /// </summary>
        protected abstract class UGTool : CAMTool
        {
            /// <summary>
            /// Set by ProcessCustomMappings, and null when no mapping applies to this type.
            /// </summary>
            public CustomToolXMLReader customDataReader;
            /// <summary>
            /// T and ST are the two-digit class codes from which most subclasses build StyleId.
            /// </summary>
            public abstract string T { get; }
            public abstract string ST { get; }
            /// <summary>
            /// Computed shank values. The field is null until SetShankData runs, and the shank
            /// columns read it.
            /// </summary>
            public NXShankData ShankData;

            /// <summary>
            /// True when holder database rows should be written for this tool.
            /// </summary>
            public abstract bool HasHolderForDB();

            /// <summary>
            /// Chooses computed shank data when UseNXShank is set. Otherwise NXNoShankData leaves
            /// HEI and SDIA null and the shank lengths and diameter at 0, so the HEI column falls
            /// back to container values.
            /// </summary>
            public void SetShankData()
            {
                ShankData = UseNXShank ? (NXShankData)new NXShankData(Tools) : new NXNoShankData();
            }

            /// <summary>
            /// Record marker that starts every data row.
            /// </summary>
            public string FORMAT
            {
                get { return "DATA"; }
            }
            
            public string LIBRF 
            {
                // Trim removes whitespace around the result, so prefix " T" with tool number 5
                // gives T5.
                get { return ((String.IsNullOrEmpty(TPrefix) ? "" : TPrefix) + Tools.Nr).Trim(); }
            }

            public string DESCR
            {
                // Descriptions longer than 40 characters are cut to their first 40 characters.
                get { return Tools.Descript.Length <= 40 ? Tools.Descript : Tools.Descript.Substring(0, 40); }
            }

            /// <summary>
            /// Links to the ToolMaterials row of the same tool, whose LIBRF is also Tools.Nr.
            /// </summary>
            public long MATREF  
            {
                get { return Tools.Nr; }
            }

            public string MATDES
            {
                get { return Tools.Sort; }
            }

            public int TLNUM  // toolnr
            {
                get { return Tools.TNumber; }
            }

            public string HLDDES
            {
                get { return Tools.Machine; }
            }

            /// <summary>
            /// Default taper angle of 0, which MillingTool overrides.
            /// </summary>
            protected virtual double _TAPA
            {
                get { return 0; }
            }

            /// <summary>
            /// Both codes are empty by default and are overridden by the concrete classes. UGT is
            /// also written as OPERTYPE in the feed/speed rows.
            /// </summary>
            public virtual string UGST
            {
                get { return ""; }
            }

            public virtual string UGT
            {
                get { return ""; }
            }
            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected int _ADJREG
            {
                get
                {
                    // A single tool or a machine export uses the tool number. A list export uses
                    // the H register of the list entry, or 0 when H is null.
                    switch(WTCAMInterfaceApp.ExportAs)
                    {
                        case ExportType.Tool:
                        case ExportType.Machine:
                            return Tools.TNumber;
                        case ExportType.List:
                            return Tools.ToolList.H ?? 0;
                        default:
                            return 0;
                    }

                }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected int _CUTCOMREG
            {
                get
                {
                    // Same rule as _ADJREG, using the D register of the list entry for list
                    // exports.
                    switch (WTCAMInterfaceApp.ExportAs)
                    {
                        case ExportType.Tool:
                        case ExportType.Machine:
                            return Tools.TNumber;
                        case ExportType.List:
                            return Tools.ToolList.D ?? 0;
                        default:
                            return 0;
                    }
                }
            }
            /// <summary>
            /// Coolant through tool:
            /// 
            /// 0=not through
            /// 1=through
            /// Common for every milling and drilling
            /// </summary>
            protected string _CTH
            {
                get
                {
                    return !Tools.Coolent ? "0" : "1";
                }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected double _DIA
            {
                get
                {
                    // Only MaskNr 3 with a CMainArc that is a multiple of 90, 0 included, can use
                    // the nose diameter. Then the larger of DMNose and DMC is taken, or DMNose
                    // when DMC is 0 or less: DMC 10 with DMNose 12 gives 12, and DMC 10 with
                    // DMNose 8 gives 10. Every other case returns DMC.
                    if (Tools.MaskNr == 3)  // ist immer köpfig
                    {
                        if (Tools.CMainArc % 90.0 == 0.0)  // Hauptfreiwinkel
                        {
                            if (Tools.DMC > 0.0)
                            {
                                if (Tools.PartNG.DMNose >= Tools.DMC)
                                {
                                    return Tools.PartNG.DMNose;
                                }
                                else
                                {
                                    return Tools.DMC;
                                }
                            }
                            else
                            {
                                return Tools.PartNG.DMNose;
                            }
                        }
                        else
                        {
                            return Tools.DMC;
                        }
                    }
                    else
                    {
                        return Tools.DMC;
                    }
                }
            }

            /// <summary>
            /// Height of shank, calculated by interface
            /// </summary>
            protected double _HEI
            {
                get
                {
                    // Shank data without HEI, from NXNoShankData or a mask number outside 1 to 7,
                    // falls back to CLength, so CLength 50 gives 50.
                    return ShankData.HEI ?? Tools.CLength;
                }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected double _TSDIA
            {
                get
                {
                    // Is 0 with NXNoShankData and whenever the shank rule of the NG part's mask
                    // set no shank.
                    return ShankData.TSDIA;
                }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected double _TSLEN
            {
                get
                {

                    return ShankData.TSLEN;
                }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            protected double _TSTLEN
            {
                get
                {
                    return ShankData.TSTLEN;
                }
            }

            /// <summary>
            /// common for every milling and tapping tool
            /// </summary>
            protected double _PIT
            {
                get { return Tools.p; }
            }

            protected double _ZOFF
            {
                get
                {
                    // The Z offset is always written as 0.
                    return 0;
                }
            }

            protected double _FN
            {
                get { return Tools.Teeth; }
            }

            protected int _DROT
            {
                get
                {
                    // Sense 3 maps to 4, and Sense 2 or any other value maps to 3.
                    switch (Tools.Sense)
                    {
                        case 2:
                            return 3;
                        case 3:
                            return 4;
                        default:
                            return 3;
                    }
                }
            }

            /// <summary>
            /// Usable Tool length without holder outside of workpiece.
            /// </summary>
            protected double _FLEN
            {
                get { return Tools.CLength; }
            }

            protected string _THRDS
            {
                get { return ""; }
            }

            protected string _THRDES
            {
                get { return Tools.Design; }
            }

            protected double _SDIA
            {
                get { return Tools.PartNG.NeckDia; }
            }

            /// <summary>
            /// calculate the tool holder diameter , common for every milling and drilling tool
            /// </summary>
            protected double _HDIA
            {
                get
                {
                    // Walks the parts from highest to lowest Pos. At an NG part that has a
                    // following part, the following part's DMC is the holder diameter if its
                    // MaskNr is 9, 8 or 5; any other MaskNr stops the search. Without such a part
                    // the NG part's DMC is returned. An NG part followed by a MaskNr 8 part with
                    // DMC 32 gives 32.
                    List<ToolParts> parts = sortedToolParts(Tools.PartsArray);
                    for (int i = 0; i < parts.Count; ++i)
                    {
                        if (parts[i].NG && parts.Count > i + 1)
                        {
                            if (parts[i + 1].MaskNr == 9)
                                return parts[i + 1].DMC; 
                            else if (parts[i + 1].MaskNr == 8)
                                return parts[i + 1].DMC;
                            else if (parts[i + 1].MaskNr == 5)
                                return parts[i + 1].DMC;
                            else
                                break;
                        }
                    }
                    return Tools.PartNG.DMC;
                }
            }

            /// <summary>
            /// calculate the tool holder len , common for every milling and drilling tool
            /// </summary>
            protected double _HLEN
            {
                get
                {
                    // Same walk as _HDIA. A following part with MaskNr 9 gives its ZConflict when
                    // positive and its ZInfluence otherwise. MaskNr 8 or 5 gives ZInfluence. Any
                    // other part, or no such part, gives 0.
                    List<ToolParts> parts = sortedToolParts(Tools.PartsArray);
                    for (int i = 0; i < parts.Count; ++i)
                    {
                        if (parts[i].NG && parts.Count > i + 1)
                        {
                            if (parts[i + 1].MaskNr == 9)
                            {
                                if (parts[i + 1].ZConflict > 0.0)
                                    return parts[i + 1].ZConflict;
                                else
                                    return parts[i + 1].ZInfluence;
                            }
                            else if (parts[i + 1].MaskNr == 8)
                                return parts[i + 1].ZInfluence;
                            else if (parts[i + 1].MaskNr == 5)
                                return parts[i + 1].ZInfluence;
                            else
                                break;
                        }
                    }
                    return 0.0;
                }
            }

            protected double _HTAP
            {
                get { return 0; }
            }

            protected double _HOFF
            {
                get
                {
                    // Z value of the NG part record. AdjZVal is used, falling back to ZInfluence
                    // only when UseZeroAdjustmentVal is set; when the flag is unset, a null
                    // AdjZVal throws InvalidOperationException on the cast. The value is 0 when no
                    // record matches.
                    var sortedParts = sortedToolParts(Tools.PartsArray);
                    var p = sortedParts.Find(tp => tp.NG && tp.PartID == Tools.PartNG.ID);
                    var partNgValue = p == null ? 0 : IFDataGenerator.UseZeroAdjustmentVal ? p.AdjZVal ?? p.ZInfluence : (double)p.AdjZVal;

                    // The offset is the part of CLength beyond that Z value: CLength 50 with value
                    // 30 gives 20, while a value of 0 or 60 gives 0.
                    if (partNgValue > 0 && Tools.PartNG.CLength > partNgValue)
                    {
                        return (Tools.PartNG.CLength - partNgValue);
                    }
                    return 0;
                }
            }

            /// <summary>
            /// Holder reference, so tool number 17 gives T17_HOLD. Turning and probe classes return
            /// null.
            /// </summary>
            public virtual string HLDREF
            {
                get { return "T" + Tools.Nr + "_HOLD"; }
            }

            protected int _NonMetric
            {
                get{ return Tools.NonMetric ? 1 : 0; }
            }

            protected string _DESI
            {
                get { return Tools.Design ?? ""; }
            }
        }

        /// <summary>
        /// Wraps a declared tool class for an XML mapping whose file name class matches no StyleId.
        /// Codes and the holder decision are taken from the wrapped instance, and
        /// GetToolDatabaseValues reflects the wrapped instance, so the wrapper only adds its own
        /// StyleId and ToolType. Both instances must receive the same tool data.
        /// </summary>
        protected class CustomTool : UGTool
        {
            public UGTool origToolInstance;
            
            /// <summary>
            /// Private, so a wrapper can only be created around an existing instance.
            /// </summary>
            CustomTool() {}

            public CustomTool(UGTool origToolInstance) 
            {
                this.origToolInstance = origToolInstance;
            }

            /// <summary>
            /// Also loads the wrapped instance and builds its shank data, because the wrapped
            /// instance supplies the columns and the caller's SetShankData reaches only the
            /// wrapper.
            /// </summary>
            public override void SetToolData(toolDataContainer td)
            {
                base.SetToolData(td);
                origToolInstance.SetToolData(td);
                origToolInstance.SetShankData();
            }

            public override bool HasHolderForDB()
            {
                // True when the wrapped class is a milling or drilling class, and false for
                // turning and probe classes.
                return origToolInstance is MillingTool || origToolInstance is DrillingTool;
            }

            public override string T
            {
                get
                {
                    return origToolInstance.T;
                }
            }

            public override string ST
            {
                get
                {
                    return origToolInstance.ST;
                }
            }

            /// <summary>
            /// The NX type code of the wrapped class, written as OPERTYPE of the feed/speed rows.
            /// </summary>
            public override string UGT
            {
                get
                {
                    return origToolInstance.UGT;
                }
            }

            public override string StyleId
            {
                get
                {
                    // The class named in the mapping file name. It needs customDataReader, which
                    // ProcessCustomMappings sets right after construction.
                    return customDataReader.nxClassInFileName;
                }
            }

            public override string ToolType
            {
                get
                {
                    // Wrapping EndMillNonIndex for the file class NY01 gives End Mill (NY01).
                    return origToolInstance.ToolType + " (" + StyleId + ")";                 
                }
            }
        }

        /// <summary>
        /// Base of the milling classes, with T code 02 and holder rows. It publishes the register,
        /// coolant, ramp, shank and holder-offset columns shared by all mills, and subclasses add
        /// the geometry columns they need.
        /// </summary>
        protected abstract class MillingTool : UGTool
        {
            public override string StyleId
            {
                get { return this.T; }
            }
            public override string ToolType
            {
                get { return "Milling Tool"; }
            }
            public override string T
            {
                get { return "02"; }
            }
            public override bool HasHolderForDB()
            {
                return true;
            }
            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int ADJREG
            {
                get { return _ADJREG; }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int CUTCOMREG
            {
                get { return _CUTCOMREG; }
            }

            /// <summary>
            /// Coolant through tool:
            /// 
            /// 0=not through
            /// 1=through
            /// Common for every milling and drilling
            /// </summary>
            public string CTH
            {
                get
                {
                    return _CTH;
                }
            }

            public double RAMPANGLE
            {
                // Fixed at 15 for every mill.
                get { return 15; }
            }

            public string MAXCUTWIDTH
            {
                get
                {
                    // Without center cutting the cut width is limited to 49%T, and with it to
                    // 100%T.
                    if (!Tools.CenterC)
                    {
                        return "49%T";
                    }
                    else
                    {
                        return "100%T";
                    }
                }
            }

            public double FN
            {
                get { return _FN; }
            }

            /// <summary>
            /// Height of shank, calculated by NPR
            /// </summary>
            public double HEI
            {
                get
                {
                    return _HEI;
                }
            }

            public double ZOFF
            {
                get
                {
                    return _ZOFF;
                }
            }

            public int DROT
            {
                get
                {
                    return _DROT;
                }
            }

            /// <summary>
            /// Length of holder's chamfer
            /// </summary>
            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }

            public override string HLDREF
            {
                get
                {
                    return base.HLDREF;
                }
            }
    
            public int NonMetric
            {
                get
                {
                    return _NonMetric;
                }
            }

            /// <summary>
            /// Overridden by the mills whose diameter rule differs from the generic _DIA.
            /// </summary>
            public virtual double DIA
            {
                get { return _DIA; }
            }

            public virtual double FLEN
            {
                get { return _FLEN; }
            }

            protected double _LCOR
            {
                // Absolute value, so a negative corner radius still gives a positive radius.
                get { return System.Math.Abs(Tools.CRadius); }
            }

            protected double _UCOR
            {
                get { return Tools.PartCut.CRadius; }
            }

            protected override double _TAPA
            {
                // A CFreeArc above 90 gives a negative taper, so 95 gives -5. A CFreeArc of 0 with
                // a positive CMainArc gives 90 - CMainArc, so 80 gives 10. Otherwise CFreeArc is
                // used as it is.
                get
                {
                    if (Tools.PartNG.CFreeArc > 90.0)
                    {
                        return 90.0 - Tools.PartNG.CFreeArc;
                    }
                    else if (Tools.PartNG.CFreeArc == 0.0 && Tools.CMainArc > 0.0)
                    {
                        return 90.0 - Tools.CMainArc;
                    }
                    else
                    {
                        return Tools.PartNG.CFreeArc;
                    }
                }
            }

            protected double _D2
            {
                get
                {
                    return Tools.PartNG.DMC;
                }
            }

            protected double _COR1
            {
                get { return System.Math.Abs(Tools.PartCut.CRadius); }
            }

            protected double _BRAD
            {
                get
                {
                    // A nonzero ZNose is used directly. Otherwise the result is half of Tools.DMC,
                    // so DMC 20 gives 10.
                    if (Tools.PartNG.ZNose != 0.0)
                        return Tools.PartNG.ZNose;
                    else
                        return (Tools.PartNG.ZNose == 0.0 ? Tools.DMC : Tools.PartNG.DMC) / 2.0;
                }
            }

            protected double _YCEN
            {
                get
                {
                    // With a nonzero ZNose this is the NG part's CWidth, otherwise the container's
                    // CRadius.
                    if (Tools.PartNG.ZNose != 0.0)
                        return Tools.PartNG.CWidth;
                    else
                        return Tools.CRadius;
                }
            }
            /// <summary>
            /// The shank columns are virtual so that FormMill can write them as 0.
            /// </summary>
            public virtual double TSDIA
            {
                get { return _TSDIA; }
            }

            public virtual double TSLEN
            {
                get { return _TSLEN; }
            }

            public virtual double TSTLEN
            {
                get { return _TSTLEN; }
            }

            protected double _TIPA
            {
                get {
                    // MaskNr 6 with CArc 120 gives (180 - 120) / 2 = 30. Any other mask, or a CArc
                    // of 0, gives 0.
                    if (Tools.MaskNr == 6 && Tools.PartNG.CArc > 0)
                    {
                        return (180.0 - Tools.PartNG.CArc) / 2.0;
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Base of the drilling classes, with T code 03 and holder rows. It mirrors the shared
        /// columns of MillingTool, and HEI and the shank columns are virtual so that Tap and
        /// FormDrill can replace them.
        /// </summary>
        protected abstract class DrillingTool : UGTool
        {
            public override string StyleId
            {
                get { return this.T; }
            }
            public override string ToolType
            {
                get { return "Drilling Tool"; }
            }
            public override string T
            {
                get { return "03"; }
            }
            public override bool HasHolderForDB()
            {
                return true;
            }
            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int ADJREG
            {
                get { return _ADJREG; }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int CUTCOMREG
            {
                get { return _CUTCOMREG; }
            }

            /// <summary>
            /// Coolant through tool:
            /// 
            /// 0=not through
            /// 1=through
            /// Common for every milling and drilling
            /// </summary>
            public string CTH
            {
                get
                {
                    return _CTH;
                }
            }

            protected double _PNTA
            {
                get
                {
                    // A CArc of 0 is written as a point angle of 180.
                    if (Tools.CArc != 0)
                        return Tools.CArc;
                    else
                        return 180.0;
                }
            }

            protected double _DIA2
            {
                get { return Tools.Da; }
            }

            protected double _TIPLEN
            {
                get { return Tools.PartNG.ZNose; }
            }

            protected double _COR
            {
                get { return 0; }
            }

            public virtual double HEI
            {
                get
                {
                    return _HEI;
                }
            }

            public virtual double TSDIA
            {
                get { return _TSDIA; }
            }

            public virtual double TSLEN
            {
                get { return _TSLEN; }
            }

            public virtual double TSTLEN
            {
                get { return _TSTLEN; }
            }

            public double ZOFF
            {
                get
                {
                    return _ZOFF;
                }
            }

            public int DROT
            {
                get
                {
                    return _DROT;
                }
            }

            public override string HLDREF
            {
                get
                {
                    return base.HLDREF;
                }
            }
            public int NonMetric
            {
                get
                {
                    return _NonMetric;
                }
            }
        }

        /// <summary>
        /// Base of the turning classes, with T code 01, no holder rows and a null HLDREF. Insert
        /// shape, orientation and offsets come from the container and its cutting and NG parts.
        /// </summary>
        protected abstract class TurningTool : UGTool
        {
            public override string StyleId
            {
                get { return this.T; }
            }
            public override string ToolType
            {
                get { return "Turning Tool"; }
            }
            public override string T
            {
                get { return "01"; }
            }
            public override bool HasHolderForDB()
            {
                return false;
            }
            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int ADJREG
            {
                get { return _ADJREG; }
            }

            /// <summary>
            /// common for every milling and drilling tool
            /// </summary>
            public int CUTCOMREG
            {
                get { return _CUTCOMREG; }
            }

            /// <summary>
            /// Coolant through tool:
            /// 
            /// 0=not through
            /// 1=through
            /// Common for every milling and drilling
            /// </summary>
            public string CTH
            {
                get
                {
                    return _CTH;
                }
            }

            public double THCK
            {
                get {
                    return Tools.PartCut.NeckDia;
                }
            }

            public string MXDP
            {
                get { return ""; }
            }

            /// <summary>
            /// The X offset is X1 of the container, and the Y offset below is its Z1.
            /// </summary>
            public double XOFF
            {
                get { return Tools.X1; }
            }

            public double YOFF
            {
                get { return Tools.Z1; }
            }

            public double TP
            {
                get
                {
                    // Swaps the orientation codes in pairs: 3 gives 2, 4 gives 1, 1 gives 4, 2
                    // gives 3, and 5, 6, 7, 8 give 7, 8, 5, 6. Any other code, such as 9, passes
                    // through unchanged.
                    switch (Tools.Orientation)
                    {
                        case 3: // OD right
                            return 2;
                        case 4: // OD left
                            return 1;
                        case 1: // ID right
                            return 4;
                        case 2: // ID left
                            return 3;
                        case 5: // Upside Right
                            return 7;
                        case 7: // Upside Left
                            return 5;
                        case 6: // Downside Right
                            return 8;
                        case 8: // Downside Left
                            return 6;
                        default:
                            return Tools.Orientation;
                    }
                }
            }

            public string INSP
            {
                get { return Tools.C15; }
            }

            public override string HLDREF
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// A C14 of 12.5 gives 12.5, and an empty or non-numeric C14 gives 0.
            /// </summary>
            protected double _OA
            {
                get {
                    // Param14 in CIR
                    double paramOA;
                    if (!Double.TryParse(Tools.C14, out paramOA))
                    {
                        return 0;
                    }
                    else
                    {
                        return paramOA;
                    }
                }
            }

            protected double _COR
            {
                get
                {
                    return Tools.PartCut.CRadius;
                }
            }
            protected string _IT
            {
                get
                {
                    // Convert.ToInt16 rounds the insert angle to the nearest whole number before
                    // the switch, so 34.6 becomes 35 and gives V. Angles without a case give X.
                    short insertAngle = System.Convert.ToInt16(Tools.PartCut.CArc);
                    switch (insertAngle)
                    {
                        case 0:
                            return "R";
                        case 35:
                            return "V";
                        case 55:
                            // An angle of 55 gives K when the cutting part has a width and D
                            // otherwise.
                            return Tools.PartCut.CWidth > 0 ? "K" : "D";
                        case 60:
                            return "T";
                        case 75:
                            return "E";
                        case 80:
                            // An angle of 80 loads the insert's match code from the data provider.
                            // A code starting with W, or an old insert code from 111 to 113, gives
                            // W, and anything else gives C.
                            int oldInsertCode = Tools.PartCut.MasksSubNr;
                            var matchCode = new MatchCode(WTCAMInterfaceApp.wtDP, System.Convert.ToInt32(Tools.PartCut.MatchM1));
                            matchCode.FillData(false);
                            if (matchCode.Code.StartsWith("W", StringComparison.InvariantCultureIgnoreCase) || oldInsertCode == 111 || oldInsertCode == 112 || oldInsertCode == 113)
                            {
                                return "W";
                            }
                            else
                            {
                                return "C";
                            }
                        case 100:
                            return "C";
                        case 82:
                            return "B";
                        case 85:
                            return "A";
                        case 86:
                            return "M";
                        case 90:
                            return "S";
                        case 108:
                            return "P";
                        case 120:
                            return "H";
                        case 135:
                            return "O";
                        default:
                            return "X";
                    }
                }
            }
            protected double _NOSA
            {
                get
                {
                    return Tools.PartNG.CArc;
                }
            }

            protected double _NOSR
            {
                get
                {
                    return Tools.PartCut.CRadius;
                }
            }

            protected double _CLEN
            {
                get
                {
                    return Tools.PartNG.CLength;
                }
            }

            protected double _IC
            {
                get
                {
                    return Tools.PartCut.ZNose;
                }
            }

            protected int _THCT
            {
                get
                {
                    return 13;
                }
            }

            protected double _RELA
            {
                get
                {
                    return Tools.PartCut.CFreeArc;
                }
            }

            protected string _RELT
            {
                get
                {
                    return "B";
                }
            }
            protected string _MNBD
            {
                get
                {
                    return "";
                }
            }

            protected string _MXTR
            {
                get
                {
                    return "";
                }
            }
            protected string _LYOFF
            {
                get
                {
                    return "";
                }
            }

            protected string _LXOFF
            {
                get
                {
                    return "";
                }
            }
            protected string _RYOFF
            {
                get
                {
                    return "";
                }
            }

            protected string _RXOFF
            {
                get
                {
                    return "";
                }
            }
            /// <summary>
            /// These nullable values are null, so GetValues writes empty cells for them.
            /// </summary>
            protected int? _LSA
            {
                get
                {
                    return null;
                }
            }

            protected int? _RSA
            {
                get
                {
                    return null;
                }
            }

            protected double? _IW
            {
                get
                {
                    return null;
                }
            }

            protected double? _IL
            {
                get
                {
                    return null;
                }
            }

            protected string _RAD
            {
                get
                {
                    return "";
                }
            }

            protected double _BTDIA
            {
                // Twice the cutting corner radius, so 0.4 gives 0.8.
                get { return Tools.PartCut.CRadius * 2; }
            }
            protected double _BTHA
            {
                get { return Tools.PartNG.CArc; }
            }
            protected double _BTHW
            {
                get { return Tools.PartNG.NeckDia; }
            }
        }
        /// <summary>
        /// Base for the T code 04 class, ProbeTool, which has no holder rows.
        /// </summary>
        protected abstract class SolidTool : UGTool
        {
            public override string StyleId
            {
                get { return this.T; }
            }
            public override string ToolType
            {
                get { return "Solid Tool"; }
            }
            public override string T
            {
                get { return "04"; }
            }
            public override bool HasHolderForDB()
            {
                return false;
            }
        }

        #region MillingTools
        /// <summary>
        /// StyleId 0201, with UGT 01 and UGST 01.
        /// </summary>
        class EndMillNonIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "End Mill"; }
            }
            public override string ST
            {
                get { return "01"; }
            }
            public override string UGT
            {
                get { return "01"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public override double DIA
            {
                get
                {
                    // A negative corner radius widens the diameter by twice its size, so DMC 10
                    // with CRadius -2 gives 14.
                    if (Tools.CRadius < 0)
                        return Tools.DMC + 2 * System.Math.Abs(Tools.CRadius);
                    else
                        return Tools.DMC;
                }
            }

            public double LCOR
            {
                get
                {
                    return _LCOR;
                }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get
                {
                    // Uses the neck diameter first, then DMConflict, then DMC of the NG part,
                    // taking each only when the one before it is 0.
                    if (Tools.PartNG.NeckDia == 0.0)
                    {
                        if (Tools.PartNG.DMConflict == 0.0)
                        {
                            return Tools.PartNG.DMC;
                        }
                        else
                        {
                            return Tools.PartNG.DMConflict;
                        }
                    }
                    else
                    {
                        return Tools.PartNG.NeckDia;
                    }
                }
            }

            public double HLEN
            {
                get
                {
                    // ZInfluence 80 with CLength 30 gives 50.
                    return Tools.PartNG.ZInfluence - Tools.PartNG.CLength;
                }
            }

            public double TIPA
            {
                get { return _TIPA; }
            }
        }

        /// <summary>
        /// StyleId 0202, with the same codes as the non-indexable end mill, but the holder diameter
        /// comes from _HDIA.
        /// </summary>
        class EndMillIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "EndMill Indexable"; }
            }
            public override string ST
            {
                get { return "02"; }
            }
            public override string UGT
            {
                get { return "01"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double LCOR
            {
                get
                {
                    return _LCOR;
                }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double TIPA
            {
                get { return _TIPA; }
            }
        }

        /// <summary>
        /// StyleId 0203, with UGST 04.
        /// </summary>
        class BallMillNonIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Ball Mill"; }
            }
            public override string ST
            {
                get { return "03"; }
            }
            public override string UGT
            {
                get { return "01"; }
            }
            public override string UGST
            {
                get { return "04"; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0205, with UGST 05.
        /// </summary>
        class ChamferMillNonIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Chamfer Mill"; }
            }
            public override string ST
            {
                get { return "05"; }
            }
            public override string UGT
            {
                get { return "01"; }
            }
            public override string UGST
            {
                get { return "05"; }
            }

            public override double DIA
            {
                get
                {
                    // The larger of DMNose and DMC of the NG part; equal values give DMC.
                    if (Tools.PartNG.DMNose > Tools.PartNG.DMC)
                    {
                        return Tools.PartNG.DMNose;
                    }
                    else
                    {
                        return Tools.PartNG.DMC;
                    }
                }
            }

            public double TAPA
            {
                get {
                    // CMainArc 45 gives 45 and 60 gives 30. A value of 0 or below is passed
                    // through.
                    if (Tools.CMainArc > 0.0)
                    {
                        return (90.0 - Tools.CMainArc);
                    }
                    else
                    {
                        return Tools.CMainArc;
                    }
                }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double CHAMFERLEN
            {
                get
                {
                    // Chamfer height from the NG part's CMainArc in degrees and half the diameter
                    // step: 45 degrees with DMNose 12 and DMC 8 gives tan 45 × 2 = 2. A result of
                    // 0 falls back to the absolute cutting corner radius.
                    double len = System.Math.Tan(Tools.PartNG.CMainArc * System.Math.PI / 180) * ((Tools.PartNG.DMNose - Tools.PartNG.DMC) / 2);
                    if (len != 0)
                        return len;
                    else
                        return System.Math.Abs(Tools.PartCut.CRadius);
                }
            }
        }

        /// <summary>
        /// StyleId 0212, with UGST 01. D2 is the NG part's DMC.
        /// </summary>
        class FaceMillIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Face Mill"; }
            }
            public override string ST
            {
                get { return "12"; }
            }
            public override string UGT
            {
                get { return "01"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double LCOR
            {
                get
                {
                    return _LCOR;
                }
            }

            public double TAPA
            {
                get
                {
                    if (Tools.CMainArc > 0.0)
                    {
                        return (90.0 - Tools.CMainArc);
                    }
                    else
                    {
                        return Tools.CMainArc;
                    }
                }
            }

            public double D2
            {
                get { return _D2; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0221, with UGT 08 and UGST 00. Lower and upper corner radius both take the
        /// signed corner radius of the cutting part.
        /// </summary>
        class TSlotMillNonIndex : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "TSlot Mill"; }
            }
            public override string ST
            {
                get { return "21"; }
            }

            public override string UGT
            {
                get { return "08"; }
            }

            public override string UGST
            {
                get { return "00"; }
            }

            public double SDIA
            {
                get { return _SDIA; }
            }

            public double LCOR
            {
                get { return Tools.PartCut.CRadius; }
            }

            public double UCOR
            {
                get { return _UCOR; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0231, with UGT 02 and UGST 10. Pitch and thread columns come from UGTool.
        /// </summary>
        class ThreadMill : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Thread Mill"; }
            }
            public override string ST
            {
                get { return "31"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "10"; }
            }

            public double PIT
            {
                get { return _PIT; }
            }

            public string THRDS
            {
                get { return _THRDS; }
            }

            public string THRDES
            {
                get { return _THRDES; }
            }

            public double SDIA
            {
                get { return _SDIA; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0251, with UGT and UGST left empty from UGTool. Its outline goes to the
        /// segmented tool database, and its shank columns are written as 0.
        /// </summary>
        class FormMill : MillingTool, CAMDataGenerator.IFormTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Form Mill"; }
            }
            public override string ST
            {
                get { return "51"; }
            }

            public override double FLEN
            {
                get
                {
                    if (!UseNXShank)
                    {
                        return 0; //Summary-Tool is defined by setting UGT = 00;
                    }
                    // With computed shank data this is the NG part's CLength.
                    return Tools.PartNG.CLength;
                }
            }

            public override double TSDIA
            {
                get
                {
                    return 0;
                }
            }

            public override double TSLEN
            {
                get
                {
                    return 0;
                }
            }
            public override double TSTLEN
            {
                get
                {
                    return 0;
                }
            }
            public SegmentedToolDatabase SegmentedTool(List<GEOEntity> geos)
            {
                // The segment rows carry this tool's number and LIBRF.
                return new FormMillToolDatabase(Convert.ToInt32(Tools.Nr), geos, LIBRF);
            }
        }

        /// <summary>
        /// StyleId 0290, with UGT 01 and UGST 01.
        /// </summary>
        class UG_5ParamCutter : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "UG_5ParamCutter"; }
            }
            public override string ST
            {
                get { return "90"; }
            }

            public override string UGT
            {
                get { return "01"; }
            }

            public override string UGST
            {
                get { return "01"; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0291, with UGST 02.
        /// </summary>
        class UG_7ParamCutter : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "UG_7ParamCutter"; }
            }
            public override string ST
            {
                get { return "91"; }
            }

            public override string UGT
            {
                get { return "01"; }
            }

            public override string UGST
            {
                get { return "02"; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0292, with UGST 03.
        /// </summary>
        class UG_10ParamCutter : MillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "UG_10ParamCutter"; }
            }
            public override string ST
            {
                get { return "92"; }
            }

            public override string UGT
            {
                get { return "01"; }
            }

            public override string UGST
            {
                get { return "03"; }
            }

            public double TAPA
            {
                get { return _TAPA; }
            }

            public double COR1
            {
                get { return _COR1; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0293, with UGT 07 and UGST 00. With a nonzero NG ZNose it uses the NG part's DMC
        /// and the cutting radius, otherwise the container's DMC and radii of 0.
        /// </summary>
        class BarrelMill : MillingTool
        {

            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Barrel Mill"; }
            }
            public override string ST
            {
                get { return "93"; }
            }

            public override string UGT
            {
                get { return "07"; }
            }

            public override string UGST
            {
                get { return "00"; }
            }

            public override double DIA
            {
                get
                {
                    if (Tools.PartNG.ZNose != 0.0)
                        return Tools.PartNG.DMC;
                    else
                        return Tools.DMC;
                }
            }

            public double SDIA
            {
                get { return _SDIA; }
            }

            public double LCOR
            {
                get
                {
                    if (Tools.PartNG.ZNose != 0.0)
                        return Tools.PartCut.CRadius;
                    else
                        return 0;
                }
            }

            public double UCOR
            {
                get
                {
                    if (Tools.PartNG.ZNose != 0.0)
                        return Tools.PartCut.CRadius;
                    else
                        return 0;
                }
            }

            public double BRAD
            {
                get { return _BRAD; }
            }

            public double YCEN
            {
                get { return _YCEN; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        #endregion

        #region DrillingTools

        /// <summary>
        /// StyleId 0301, with UGT 02 and UGST 00.
        /// </summary>
        class TwistDrill : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Twist Drill"; }
            }
            public override string ST
            {
                get { return "01"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "00"; }
            }


            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }



            public double FLEN
            {
                get { return _FLEN; }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }


      
            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }


            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0303, with the twist drill codes, and adds a COR of 0.
        /// </summary>
        class CoreDrill : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Core Drill"; }
            }
            public override string ST
            {
                get { return "03"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "00"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }
            public double COR
            {
                get { return _COR; }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0304, with UGST 12. It shares T+ST+UGT+UGST with FormDrill, which is told apart
        /// by its StyleId 030401.
        /// </summary>
        class StepDrill : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Step Drill"; }
            }
            public override string ST
            {
                get { return "04"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "12"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get 
                {
                    if (!UseNXShank) { return _FLEN; } 
                    else {
                        // With computed shank data this is the adjusted Z of the NG part's
                        // ToolPart, falling back to ZInfluence only when UseZeroAdjustmentVal is
                        // set. Without the flag, a null AdjZVal throws on the cast.
                        return IFDataGenerator.UseZeroAdjustmentVal ? Tools.PartNG.ToolPart.AdjZVal ?? Tools.PartNG.ZInfluence : (double) Tools.PartNG.ToolPart.AdjZVal;
                    }
                }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }

            public double TIPLEN
            {
                get
                {
                    // A non-standard cutting part with a pointed tip subtracts the cone height:
                    // _TIPLEN 5, DIA 6 and PNTA 90 give 5 - 3 / tan 45 = 2, rounded to five
                    // decimals. A flat tip with PNTA 180 keeps _TIPLEN.
                    if (!Tools.PartCut.Standard && PNTA % 180 != 0.0) // HasFormGeoset
                    {
                        //calculate TIPLEN for formDrilld because NX NPR is not mapping the correct value to database
                        return System.Math.Round(_TIPLEN - DIA / 2 / System.Math.Tan(PNTA * System.Math.PI / 180 / 2),5);
                    }
                    else
                        return _TIPLEN;
                }
            }

            public double COR
            {
                get { return _COR; }
            }

            public double SD1
            {
                get
                {
                    return Tools.PartNG.DMNose;
                }
            }

            public double SA1
            {
                get
                {
                    return Tools.PartNG.CFreeArc;
                }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 030401, with the same codes as StepDrill. The tip columns read Tip, which
        /// SegmentedTool sets from the first segments of the outline. Until SegmentedTool has run,
        /// Tip is null and reading them throws NullReferenceException.
        /// </summary>
        class FormDrill : DrillingTool, CAMDataGenerator.IFormTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST + "01"; }
            }
            public override string ToolType
            {
                get { return "Form Drill"; }
            }
            public override string ST
            {
                get { return "04"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "12"; }
            }

            public double FLEN
            {
                get
                {
                    // FLEN is always written as 0 for form drills.
                    return 0;
                }
            }

            public SegmentedToolDatabase SegmentedTool(List<GEOEntity> geos)
            {
                FormDrillToolDatabase database = new FormDrillToolDatabase(Convert.ToInt32(Tools.Nr), geos, LIBRF);
                this.Tip = database.TipGeoData;
                return database;
            }

            private FormDrillGeo Tip;

            public double DIA
            {
                get { return Tip.DIAM; }
            }

            public double PNTA
            {
                // The tip angle is stored in radians and converted to degrees here, so π/2 gives
                // 90.
                get { return Tip.ANGLE * 180 / Math.PI; }
            }

            public double TIPLEN
            {
                get { return Tip.HEI; }
            }

            public double COR
            {
                get { return Tip.RAD; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
            public override double TSDIA
            {
                get
                {
                    return 0;
                }
            }

            public override double TSLEN
            {
                get
                {
                    return 0;
                }
            }
            public override double TSTLEN
            {
                get
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// StyleId 0321, with UGST 04.
        /// </summary>
        class SpotDrill : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Spot Drill"; }
            }
            public override string ST
            {
                get { return "21"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "04"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }
        }

        /// <summary>
        /// StyleId 0322, with UGST 01. The diameter is DMC directly.
        /// </summary>
        class CenterDrill : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Center Drill"; }
            }
            public override string ST
            {
                get { return "22"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "01"; }
            }

            public double DIA
            {
                get { return Tools.DMC; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get 
                {
                    if (!UseNXShank) { return _FLEN; }
                    // With computed shank data this is the NG part's ZNose.
                    return Tools.PartNG.ZNose; 
                }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }

            public double DIA2
            {
                get { return _DIA2; }
            }

            public double TIPLEN
            {
                get { return _TIPLEN; }
            }

            public double COR
            {
                get { return _COR; }
            }

            public double INCA
            {
                get { return Tools.PartNG.CFreeArc; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0332, with UGST 05.
        /// </summary>
        class Boring : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Boring"; }
            }
            public override string ST
            {
                get { return "32"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "05"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double SDIA  // NZDM for Boring
            {
                get
                {
                    // A NeckDia of 0 or more is the neck diameter itself. A negative value is
                    // added to DIA, so DIA 20 with NeckDia -2 gives 18.
                    if (Tools.PartNG.NeckDia >= 0)
                    {
                        return Tools.PartNG.NeckDia;
                    }

                    return DIA + Tools.PartNG.NeckDia;
                }
            }

            public double COR
            {
                get { return Tools.PartCut.CRadius; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0341, with UGST 06.
        /// </summary>
        class ChuckingReamer : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Chucking Reamer"; }
            }
            public override string ST
            {
                get { return "41"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "06"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double TIPLEN
            {
                get { return _TIPLEN; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0342, with the same UGST 06 as the chucking reamer.
        /// </summary>
        class TaperReamer : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Taper Reamer"; }
            }
            public override string ST
            {
                get { return "42"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "06"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double TIPLEN
            {
                get { return _TIPLEN; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0351, with UGST 07. PD comes from Dp, and the pilot length is 0.
        /// </summary>
        class CounterBoring : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Counter Boring"; }
            }
            public override string ST
            {
                get { return "51"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "07"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double PD  // Head diameter
            {
                get
                {
                    return Tools.Dp;
                }
            }

            public double PL  // pilot length 
            {
                get
                {
                    return 0;
                }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0361, with UGST 02. DIA2 comes from Dp.
        /// </summary>
        class CounterSinking : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Counter Sinking"; }
            }
            public override string ST
            {
                get { return "61"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "02"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double FN
            {
                get { return _FN; }
            }

            public double FLEN
            {
                get { return _FLEN; }
            }

            public double PNTA
            {
                get { return _PNTA; }
            }

            public double DIA2
            {
                get { return Tools.Dp; }
            }

            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get { return _HOFF; }
            }
        }

        /// <summary>
        /// StyleId 0371, with UGST 08. Its tip length feeds FLEN, HEI and INCA, and HOFF is a fixed
        /// offset of 0.0001.
        /// </summary>
        class Tap : DrillingTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Tap"; }
            }
            public override string ST
            {
                get { return "71"; }
            }

            public override string UGT
            {
                get { return "02"; }
            }

            public override string UGST
            {
                get { return "08"; }
            }

            public double DIA
            {
                get { return _DIA; }
            }

            public double PIT
            {
                get { return _PIT; }
            }

            public double FLEN
            {
                get
                {
                    // CLength 20 with TIPLEN 4 gives 24.
                    return Tools.PartNG.CLength + TIPLEN;
                }
            }

            public double PNTA
            {
                get { return Tools.PartCut.CArc; }
            }

            public string THRDS
            {
                get { return _THRDS; }
            }

            public string THRDES
            {
                get { return _THRDES; }
            }

            public double TIPLEN
            {
                get
                {
                    if (Tools.CArc % 180 != 0) 
                    { 
                        // Cone height of the tip: Dp when positive, otherwise DMC, is halved and
                        // divided by tan(CArc / 2). DMC 8, Dp 0 and CArc 90 give 4 / tan 45 = 4. A
                        // CArc that is a multiple of 180, 0 included, gives 0.
                        return (Tools.Dp > 0 ? Tools.Dp : Tools.DMC) / 2 / System.Math.Tan(Tools.CArc / 2 * System.Math.PI / 180);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            public double SDIA
            {
                get
                {
                    // Is 0 when the shank data leaves SDIA unset.
                    return ShankData.SDIA ?? 0;
                }
            }


            public double HDIA
            {
                get { return _HDIA; }
            }

            public double HLEN
            {
                get { return _HLEN; }
            }

            public double HTAP
            {
                get { return _HTAP; }
            }

            public double HOFF
            {
                get {
                    return 0.0001;
                }
            }

            public override double HEI
            {
                get
                {
                    // The ?? operator binds weaker than +, so the whole sum is only the fallback.
                    // With a null shank HEI, CLength 50 and TIPLEN 4, the result is 54.0001.
                    return ShankData.HEI ?? _HEI + 0.0001 + TIPLEN ;
                }
            }

            public double INCA
            {
                get
                {
                    // A tap with no tip cone reports 179.99 instead of its CArc.
                    if (TIPLEN != 0)
                        return Tools.CArc;
                    else
                        return 179.99; // workaround for NX class
                }
            }

            public string DESI
            {
                get { return _DESI; }
            }
        }

        #endregion

        #region Turning tools

        /// <summary>
        /// StyleId 0101, with UGT 03 and UGST 01.
        /// </summary>
        class ODTurning : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "OD Turning"; }
            }
            public override string ST
            {
                get { return "01"; }
            }

            public override string UGT
            {
                get { return "03"; }
            }

            public override string UGST
            {
                get { return "01"; }
            }

            public double OA
            {
                get
                {
                    double angle;
                    if (Double.TryParse(Tools.C14, out angle))
                    {
                        return angle;
                    }
                    // When C14 doesn't parse, the negated result of TurningToolCalc.WorkAngle is
                    // added to a base angle for orientations 1 to 4. With Sense 3 the added term
                    // is 90 - the cutting part's CArc - workAngle instead. Orientation 3 with
                    // Sense 2 and WorkAngle 5 gives 270 + (-5) = 265. Orientations 5 to 9 give
                    // fixed angles.
                    double workAngle = TurningToolCalc.WorkAngle(Tools) * -1;    
                    switch (Tools.Orientation)
                    {
                        case 1: // id right
                            return 90 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 2: // id left
                            return 0 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 3: // od right
                            return 270 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 4: // od left
                            return 180 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 6: // downside right
                            return 90;
                        case 5:
                            return 180;
                        case 7: // upside left
                            return 0;
                        case 8:
                            return 270;
                        case 9: // frontside left
                            return 0;
                        default:
                            return workAngle;
                    }
                }
            }


            public double NOSA
            {
                get
                {
                    return _NOSA;
                }
            }

            public double NOSR
            {
                get
                {
                    return _NOSR;
                }
            }

            public string IT
            {
                get
                {
                    return _IT;
                }
            }
            public double CLEN
            {
                get
                {
                    return _CLEN;
                }
            }

            public double IC
            {
                get
                {
                    return _IC;
                }
            }

            public int THCT
            {
                get
                {
                    return _THCT;
                }
            }

            public double RELA
            {
                get
                {
                    return _RELA;
                }
            }

            public string RELT
            {
                get
                {
                    return _RELT;
                }
            }
            public int NonMetric
            {
                get
                {
                    return _NonMetric;
                }
            }
            public double BTDIA
            {
                get { return _BTDIA; }
            }
            public double BTHA
            {
                get { return _BTHA; }
            }
            public double BTHW
            {
                get { return _BTHW; }
            }
        }

        /// <summary>
        /// StyleId 0102, with the same codes and OA rule as ODTurning, plus empty MNBD and MXTR
        /// columns.
        /// </summary>
        class IDTurning : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "ID Turning"; }
            }
            public override string ST
            {
                get { return "02"; }
            }

            public override string UGT
            {
                get { return "03"; }
            }

            public override string UGST
            {
                get { return "01"; }
            }

            public double OA
            {
                get
                {
                    double angle;
                    if (Double.TryParse(Tools.C14, out angle))
                    {
                        return angle;
                    }
                    double workAngle = TurningToolCalc.WorkAngle(Tools) * -1;               
                    switch (Tools.Orientation)
                    {
                        case 1: // id right
                            return 90 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle); 
                        case 2: // id left
                           return 0 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 3: // od right
                            return 270 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 4: // od left
                            return 180 + (Tools.Sense == 3 ? 90 - Tools.PartCut.CArc - workAngle : workAngle);
                        case 6: // downside right
                            return 90;
                        case 5:
                            return 180;
                        case 7: // upside left
                            return 0;
                        case 8:
                            return 270;
                        case 9: // frontside left
                            return 0;
                        default:
                            return workAngle;
                    }
                }
            }


            public double NOSA
            {
                get
                {
                    return _NOSA;
                }
            }

            public double NOSR
            {
                get
                {
                    return _NOSR;
                }
            }

            public string IT
            {
                get
                {
                    return _IT;
                }
            }
            public double CLEN
            {
                get
                {
                    return _CLEN;
                }
            }

            public double IC
            {
                get
                {
                    return _IC;
                }
            }

            public int THCT
            {
                get
                {
                    return _THCT;
                }
            }

            public double RELA
            {
                get
                {
                    return _RELA;
                }
            }

            public string RELT
            {
                get
                {
                    return _RELT;
                }
            }
            public string MNBD
            {
                get
                {
                    return _MNBD;
                }
            }

            public string MXTR
            {
                get
                {
                    return _MXTR;
                }
            }

            public int NonMetric
            {
                get
                {
                    return _NonMetric;
                }
            }
            public double BTDIA
            {
                get { return _BTDIA; }
            }
            public double BTHA
            {
                get { return _BTHA; }
            }
            public double BTHW
            {
                get { return _BTHW; }
            }
        }

        /// <summary>
        /// StyleId 0111, with UGT 04. Both side angles are fixed at 2.
        /// </summary>
        class ODGrooving : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "OD Grooving"; }
            }
            public override string ST
            {
                get { return "11"; }
            }
            public override string UGT
            {
                get { return "04"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double COR
            {
                get
                {
                    return _COR;
                }
            }

            public double OA
            {
                get
                {
                    double angle;
                    if (Double.TryParse(Tools.C14, out angle))
                    {
                        return angle;
                    }
                    // Without a numeric C14, the container's sumarcinfl is the orientation angle.
                    return Tools.sumarcinfl;
                }
            }
            public string LXOFF
            {
                get
                {
                    return _LXOFF;
                }
            }
            public string LYOFF
            {
                get
                {
                    return _LYOFF;
                }
            }
            public string RXOFF
            {
                get
                {
                    return _RXOFF;
                }
            }
            public string RYOFF
            {
                get
                {
                    return _RYOFF;
                }
            }
            public string IT
            {
                get
                {
                    return _IT;
                }
            }
            public int LSA
            {
                get
                {
                    return 2;
                }
            }
            public int RSA
            {
                get
                {
                    return 2;
                }
            }

            public double IW
            {
                get
                {
                    return Tools.PartCut.CWidth;
                }
            }
            public double IL
            {
                get
                {
                    return Tools.PartCut.CLength;
                }
            }
        }
        
        /// <summary>
        /// StyleId 0112. OA comes from _OA, which is C14 or 0.
        /// </summary>
        class IDGrooving : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "ID Grooving"; }
            }
            public override string ST
            {
                get { return "12"; }
            }
            public override string UGT
            {
                get { return "04"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double COR
            {
                get
                {
                    return _COR;
                }
            }

            public double OA
            {
                get
                {
                    return _OA;
                }
            }

            public string MNBD
            {
                get
                {
                    return _MNBD;
                }
            }

            public string MXTR
            {
                get
                {
                    return _MXTR;
                }
            }
            public string LXOFF
            {
                get
                {
                    return _LXOFF;
                }
            }
            public string LYOFF
            {
                get
                {
                    return _LYOFF;
                }
            }
            public string RXOFF
            {
                get
                {
                    return _RXOFF;
                }
            }
            public string RYOFF
            {
                get
                {
                    return _RYOFF;
                }
            }
            public int LSA
            {
                get
                {
                    return 2;
                }
            }
            public int RSA
            {
                get
                {
                    return 2;
                }
            }

            public double IW
            {
                get
                {
                    return Tools.PartCut.CWidth;
                }
            }
            public double IL
            {
                get
                {
                    return Tools.PartCut.CLength;
                }
            }

        }

        /// <summary>
        /// StyleId 0114. Side angles, width and length are null and are written as empty cells.
        /// </summary>
        class Parting : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Parting"; }
            }
            public override string ST
            {
                get { return "14"; }
            }

            public override string UGT
            {
                get { return "04"; }
            }

            public override string UGST
            {
                get { return "01"; }
            }


            public double COR
            {
                get
                {
                    return _COR;
                }
            }

            public double OA
            {
                get
                {
                    return _OA;
                }
            }
            public int? LSA
            {
                get
                {
                    return _LSA;
                }
            }

            public int? RSA
            {
                get
                {
                    return _RSA;
                }
            }

            public double? IW
            {
                get
                {
                    return _IW;
                }
            }

            public double? IL
            {
                get
                {
                    return _IL;
                }
            }
        }

        /// <summary>
        /// StyleId 0121, with UGT 04 and UGST 03.
        /// </summary>
        class ODProfiling : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "OD Profiling"; }
            }
            public override string ST
            {
                get { return "21"; }
            }

            public override string UGT
            {
                get { return "04"; }
            }

            public override string UGST
            {
                get { return "03"; }
            }

            public double OA
            {
                get
                {
                    return _OA;
                }
            }

            public double RELA // relief angle
            {
                get
                {
                    return _RELA;
                }
            }

            public int? LSA
            {
                get
                {
                    return _LSA;
                }
            }

            public double? IL
            {
                get
                {
                    return _IL;
                }
            }

            public string RAD
            {
                get
                {
                    return _RAD;
                }
            }
        }

        /// <summary>
        /// StyleId 0122, with the same codes as OD profiling, plus empty MNBD and MXTR.
        /// </summary>
        class IDProfiling : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "ID Profiling"; }
            }
            public override string ST
            {
                get { return "22"; }
            }

            public override string UGT
            {
                get { return "04"; }
            }

            public override string UGST
            {
                get { return "03"; }
            }

            public double OA
            {
                get
                {
                    return _OA;
                }
            }

            public double RELA // relief angle
            {
                get
                {
                    return _RELA;
                }
            }

            public string MNBD
            {
                get
                {
                    return _MNBD;
                }
            }

            public string MXTR
            {
                get
                {
                    return _MXTR;
                }
            }
            public int? LSA
            {
                get
                {
                    return _LSA;
                }
            }

            public double? IL
            {
                get
                {
                    return _IL;
                }
            }

            public string RAD
            {
                get
                {
                    return _RAD;
                }
            }
        }

        /// <summary>
        /// StyleId 0131, with UGT 05. IW and IL both take the cutting part's Length.
        /// </summary>
        class ODThreading : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "OD Threading"; }
            }
            public override string ST
            {
                get { return "31"; }
            }
            public override string UGT
            {
                get { return "05"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double PIT
            {
                get { return _PIT; }
            }

            public string THRDS
            {
                get { return _THRDS; }
            }

            public string THRDES
            {
                get { return _THRDES; }
            }
            public double OA
            {
                get
                {
                    return _OA;
                }
            }
            public double NOSR
            {
                get
                {
                    return _NOSR;
                }
            }
            public double CLEN
            {
                get
                {
                    return _CLEN;
                }
            }
            public double IW
            {
                get
                {
                    return Tools.PartCut.Length;
                }
            }
            public double IL
            {
                get
                {
                    return Tools.PartCut.Length;
                }
            }

        }

        /// <summary>
        /// StyleId 0132, with UGT 05 and UGST 01.
        /// </summary>
        class IDThreading : TurningTool
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "ID Threading"; }
            }
            public override string ST
            {
                get { return "32"; }
            }
            public override string UGT
            {
                get { return "05"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public double PIT
            {
                get { return _PIT;}
            }

            public string THRDS
            {
                get { return _THRDS;}
            }

            public string THRDES
            {
                get { return _THRDES;}
            }
            public double OA
            {
                get
                {
                    return _OA;
                }
            }
            public double NOSR
            {
                get
                {
                    return _NOSR;
                }
            }
            public double CLEN
            {
                get
                {
                    return _CLEN;
                }
            }

            public string MNBD
            {
                get
                {
                    return _MNBD;
                }
            }
            public string MXTR
            {
                get
                {
                    return _MXTR;
                }
            }
            
        }

        #endregion
        #region probe tools

        /// <summary>
        /// StyleId 0402, with UGT 11 and no holder rows. Besides its tool row, it writes a
        /// parameter text file and copies a template part for each tool.
        /// </summary>
        class ProbeTool : SolidTool, IPartParameterData
        {
            public override string StyleId
            {
                get { return this.T + this.ST; }
            }
            public override string ToolType
            {
                get { return "Probe"; }
            }
            public override string ST
            {
                get { return "02"; }
            }
            public override string UGT
            {
                get { return "11"; }
            }
            public override string UGST
            {
                get { return "01"; }
            }

            public override string HLDREF
            {
                get {
                    return null;
                    }
            }

           
#region parametricProbePart
            /// <summary>
            /// {0} becomes Inch or Metric, and the path is resolved against the application's
            /// folder.
            /// </summary>
            private const string ToolClassTemplatePartsProbePath = @"ToolClassTemplateParts\Probe{0}.prt";

            /// <summary>
            /// Creates &lt;holder dir&gt;/&lt;LIBRF&gt; if needed and copies the template for the
            /// unit there as &lt;LIBRF&gt;.prt, overwriting any file. The copy is skipped only when
            /// that part exists and userModelFlag is set, so a user model is kept; without the flag
            /// the part is replaced on every run.
            /// </summary>
            public void CopyParametricProbePart(string NXToolGraphicsDir, bool userModelFlag, bool isInchTool)
            {
                string folder = Path.Combine(NXToolGraphicsDir, LIBRF);
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                string prtFilePath = Path.Combine(folder, LIBRF + ".prt");
                if (!(File.Exists(prtFilePath) && userModelFlag))
                {
                    File.Copy(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), 
                        String.Format(ToolClassTemplatePartsProbePath, isInchTool ? "Inch" : "Metric")), 
                        prtFilePath, true);
                }
            }
#endregion

            #region prt file writer
            /// <summary>
            /// Pairs the probe's measured values with a writer for Probe-&lt;LIBRF&gt;.txt.
            /// </summary>
            public PartParameterDataGenerator PartParameterDataGen()
            {
                return new PartParameterDataGenerator(new ProbePartParameterData(Tools), new PartParameterWriter("Probe-" + LIBRF + ".txt"));
            }

            /// <summary>
            /// Its five public properties become the cells of the probe parameter row. The stylus
            /// and holder parts are picked once, in the constructor.
            /// </summary>
            public class ProbePartParameterData : PartParameterData
            {
                Part Stylus;
                List<Part> HolderParts;
                
                public ProbePartParameterData(toolDataContainer tools)
                {
                    Tools = tools;
                    GetData();
                }

                void GetData()
                {
                    this.Stylus = GetStylus();
                    this.HolderParts = GetHolderParts();
                }

                private List<Part> GetHolderParts()
                {
                    // Drops the stylus at the head of Tools.Parts and then every clutch part,
                    // keeping the order of the remaining parts.
                    return Tools.Parts.ToList().SkipWhile(p => p == Stylus).Where(p => !p.Clutch).ToList();
                }

                private Part GetStylus()
                {
                    // Both branches return the first element of Tools.Parts: the parts before the
                    // first NG part start with it, and when that list is empty First.Value is
                    // used.
                    var ngs = Tools.Parts.ToList().TakeWhile(p => !p.ToolPart.NG).ToList();
                    if (ngs != null && ngs.Count > 0)
                    {
                        return ngs[0];
                    }
                    return Tools.Parts.First.Value;
                }

                private double HolderMaxDiam(Part holder)
                {
                    
                    // The largest of the adjusted DM value, NeckDia and DMConflict, so 40, 0 and
                    // 42 give 42. DMC replaces a null AdjDMVal only when UseZeroAdjustmentVal is
                    // set.
                    var holderPartData = IFDataGenerator.UseZeroAdjustmentVal ? holder.ToolPart.AdjDMVal ?? holder.ToolPart.DMC : (double)holder.ToolPart.AdjDMVal;
                    return new List<double> { holderPartData, holder.NeckDia, holder.DMConflict }.Max();
                }

                public double HolderDiam
                {
                    get
                    {
                        // Enumerable.Max throws InvalidOperationException when there are no holder
                        // parts.
                        return HolderParts.Max(h => (HolderMaxDiam(h)));
                    }
                }

                public double HolderLength
                {
                    get
                    {
                        // Sum of the adjusted Z values of all holder parts, so no holder parts
                        // give 0. The null fallback follows the same flag rule as HolderMaxDiam.
                        return HolderParts.Sum(h => IFDataGenerator.UseZeroAdjustmentVal ? h.ToolPart.AdjZVal ?? h.ToolPart.ZInfluence : (double) h.ToolPart.AdjZVal);
                    }
                }

                public double StylusDiam
                {
                    get
                    {
                        return Stylus.NeckDia;
                    }
                }

                public double StylusLength
                {
                    get
                    {
                       
                        // Adjusted Z of the stylus part, with ZInfluence as fallback only when
                        // UseZeroAdjustmentVal is set.
                        return IFDataGenerator.UseZeroAdjustmentVal ? Stylus.ToolPart.AdjZVal ?? Stylus.ToolPart.ZInfluence : (double) Stylus.ToolPart.AdjZVal;
                    }
                }

                public double BallDiam
                {
                    get
                    {
                        return Stylus.DMC;
                    }
                }
            }
        }


        /// <summary>
        /// Holds a data object and a writer. Write only passes the target folder on to the writer.
        /// </summary>
        public class PartParameterDataGenerator
        {
            PartParameterData Data;
            PartParameterWriter Writer;

            public PartParameterDataGenerator(PartParameterData data, PartParameterWriter writer)
            {
                Data = data;
                Writer = writer;
            }

            public void Write(string folder)
            {
                Writer.Write(folder, Data);
            }
        }

        /// <summary>
        /// Adds nothing to its base class.
        /// </summary>
        public class ProbePartParameterDataGenerator : PartParameterDataGenerator
        {
            public ProbePartParameterDataGenerator(PartParameterData data, PartParameterWriter writer)
                : base(data, writer)
            {
            }
        }

        /// <summary>
        /// Base for reflected parameter sets. Tools is a field, so it never becomes a cell.
        /// </summary>
        public class PartParameterData
        {
            protected toolDataContainer Tools;
        }

        /// <summary>
        /// Writes one parameter set into a file whose name is fixed at construction.
        /// </summary>
        public class PartParameterWriter
        {
            private String FileName;

            public PartParameterWriter(String fileName)
            {
                this.FileName = fileName;
            }

            /// <summary>
            /// Writes one pipe-separated line of the reflected property values, with no header, in
            /// the system ANSI encoding, replacing any existing file.
            /// </summary>
            public void Write(String folder, PartParameterData partData)
            {
                using (StreamWriter writer = new StreamWriter(Path.Combine(folder, FileName), false, Encoding.Default))
                    writer.WriteLine(formatRow(GetFieldList(partData), GetValues(partData)));
            }

        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// One row per tool: LIBRF is the tool number, MATNAM is Sort, and MATDESC is the tool
        /// number followed by the description.
        /// </summary>
        protected class ToolMaterials
        {
            private toolDataContainer Tools;

            public ToolMaterials(toolDataContainer tools)
            {
                Tools = tools;
            }
            public string FORMAT
            {
                get
                {
                    return "DATA";
                }
            }
            public long LIBRF
            {
                get
                {
                    return Tools.Nr;
                }
            }
            public string MATNAM
            {
                get
                {
                    return Tools.Sort;
                }
            }
            public string MATDESC
            {
                get
                {
                    // Tool number 17 with the description End mill 10 gives 17 End mill 10.
                    return Tools.Nr + " " + Tools.Descript;
                }
            }
        }

        /// <summary>
        /// One row per cut data entry. The inch and metric columns receive the same stored values,
        /// and no unit conversion happens here.
        /// </summary>
        protected class FeedsSpeeds
        {
            private cutDataContainer CutData;
            private long ToolNr;
            private string Opertype;

            /// <summary>
            /// Used only for column names. Reading LIBRF or the cut values of this instance would
            /// throw NullReferenceException, because CutData is null.
            /// </summary>
            public FeedsSpeeds()
            { }

            public FeedsSpeeds(long toolNr, cutDataContainer cutData, string opertype)
            {
                this.CutData = cutData;
                this.ToolNr = toolNr;
                this.Opertype = opertype;
            }

            public string FORMAT
            {
                get
                {
                    return "DATA";
                }
            }
            public long LIBRF
            {
                get
                {
                    return CutData.Nr;
                }
            }
            public string OPERTYPE
            {
                get
                {
                    return Opertype;
                }
            }
            public int PARTMAT // Material group
            {
                get
                {
                    return CutData.MatClass;
                }
            }
            /// <summary>
            /// The tool number, which matches the LIBRF of the tool's ToolMaterials row.
            /// </summary>
            public long TOOLMAT
            {
                get
                {
                    return ToolNr;
                }
            }
            public double DPT_CUT_IN
            {
                get
                {
                    return CutData.ap;
                }
            }
            public double DPT_CUT_MM
            {
                get
                {
                    return CutData.ap;
                }
            }
            public string INDEX1
            {
                get
                {
                    return "";
                }
            }
            public string INDEX2
            {
                get
                {
                    return "";
                }
            }
            public double SURF_SPEED_FPM
            {
                get
                {
                    return CutData.Vc;
                }
            }
            public double SURF_SPEED_MPM
            {
                get
                {
                    return CutData.Vc;
                }
            }
            public double FEED_IPT
            {
                get
                {
                    return CutData.fz;
                }
            }
            public double FEED_MMPT
            {
                get
                {
                    return CutData.fz;
                }
            }

        }

        protected class CutMethod
        {
        }

        /// <summary>
        /// One row per cut data entry, keyed by material class. PARTMAT adds text from the material
        /// record.
        /// </summary>
        protected class PartMaterial
        {
            private cutDataContainer CutData;

            public PartMaterial()
            { }

            public PartMaterial(cutDataContainer cutData)
            {
                CutData = cutData;
            }

            public string FORMAT
            {
                get
                {
                    return "DATA";
                }
            }

            public long LIBRF
            {
                get
                {
                    return CutData.MatClass;
                }
            }

            public string MATCODE
            {
                get
                {
                    return CutData.DMC;
                }
            }

            public string MATNAME
            {
                get
                {
                    return CutData.MatClassDesc;
                }
            }

            public string HARDNESS
            {
                get
                {
                    return CutData.MatClassQuality;
                }
            }

            /// <summary>
            /// Opens the provider connection if needed and selects three configurable columns from
            /// the Materials row with the cut data's MatNr. For provider major versions below 6 the
            /// column names come from the user registry, defaulting to StNr, User and AFNOR; from
            /// version 6 on they come from AppUserSettings. The three values are joined with a
            /// comma and a space.
            /// </summary>
            public string PARTMAT
            {
                get
                {
                    WTDataProvider dp = WTCAMInterfaceApp.wtDP;
                    if (!dp.IsConnectionActive) dp.OpenConnection();
                    string MF1, MF2, MF3;
                    if (dp.Version.Major < 6)
                    {
                        MF1 = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\DefaultUserSetting", "MaterialField1", "StNr"));
                        MF2 = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\DefaultUserSetting", "MaterialField2", "User"));
                        MF3 = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\DefaultUserSetting", "MaterialField3", "AFNOR"));
                    }
                    else
                    {
                        MF1 = AppUserSettings.GetInstance().MaterialField1;
                        MF2 = AppUserSettings.GetInstance().MaterialField2;
                        MF3 = AppUserSettings.GetInstance().MaterialField3;
                    }
                    // Column names can't be passed as query parameters, so each name is checked
                    // before it is placed into the SELECT text, while the material number goes in
                    // as a parameter.
                    CheckFieldName(MF1);
                    CheckFieldName(MF2);
                    CheckFieldName(MF3);
                    var ds = dp.OpenDataset("SELECT " + MF1 + ", " + MF2 + ", " + MF3 + " FROM Materials WHERE Nr = @MatNr", new QueryParametersDefinition[] { new QueryParametersDefinition("MatNr", null, DbType.Int32, 0, CutData.MatNr, false) }).DataSet;
                    return WTDataProvider.GetFieldValue<string>(ds, MF1) + ", " + WTDataProvider.GetFieldValue<string>(ds, MF2) + ", " + WTDataProvider.GetFieldValue<string>(ds, MF3);
                }
            }

            /// <summary>
            /// Accepts only names made of word characters, $, # and dots, such as StNr or dbo.Name.
            /// A null or empty name, or one containing spaces, brackets or commas, ends the run
            /// with a WTException.
            /// </summary>
            private static void CheckFieldName(string fieldName)
            {
                if (fieldName == null || !Regex.IsMatch(fieldName, @"^[\w$#.]+$"))
                {
                    throw new WTException(String.Format("Invalid material field name '{0}'.", fieldName));
                }
            }
        }

        /// <summary>
        /// Holder rows for one tool: geometry rows from the GEO file generateExchangeFiles wrote
        /// for this tool number, then a header that records how many geometry rows follow.
        /// </summary>
        protected class HolderDatabase
        {
            public HolderDatabaseRow Header;
            public List<HolderDatabaseGeometry> Geometry;

            private string Hldref;
            private NXToolShapeParser tsp;
            public HolderDatabase(toolDataContainer toolData, string hldref)
            {
                this.Hldref = hldref;
                // Reads the file generateExchangeFiles wrote for this tool number in the same
                // pass.
                tsp = new NXToolShapeParser(UserModelsPath + Path.DirectorySeparatorChar + toolData.Nr + ".geo");
                Geometry = CreateHolderGeometry();
                // Built after Geometry, because SNUM is the geometry count.
                Header = new HolderDatabaseHeader(hldref, Geometry.Count);
            }

            private List<HolderDatabaseGeometry> CreateHolderGeometry()
            {
                List<HolderDatabaseGeometry> holderGeom = new List<HolderDatabaseGeometry>();
                int seqNr = 1;
                // With computed shank data the NXHolder outline is used, otherwise NXShaftHolder.
                // Sequence numbers start at 1.
                if (UseNXShank)
                {
                    tsp.NXHolder.ForEach(geo => holderGeom.Add(new HolderDatabaseGeometry(geo, seqNr++, Hldref)));
                } 
                else
                {
                    tsp.NXShaftHolder.ForEach(geo => holderGeom.Add(new HolderDatabaseGeometry(geo, seqNr++, Hldref)));
                } 
                return holderGeom;
            }
        }

        /// <summary>
        /// Declares every holder column with an empty default, so header and geometry rows reflect
        /// the same property set and can share one column list. Subclasses fill only their own
        /// columns.
        /// </summary>
        protected abstract class HolderDatabaseRow
        {
            protected string Librf;

            public HolderDatabaseRow(string librf)
            {
                this.Librf = librf;
            }

            public virtual string FORMAT { get { return "DATA"; } }
            public virtual string LIBRF { get { return Librf; } }
            public virtual string RTYPE { get { return ""; } } // common to all geometric shapes
            public virtual string HTYPE { get { return ""; } } // common to all geometric shapes
            public virtual string STYPE { get { return ""; } } // depends on geometric entry, 1 => open hodler geometry, 0 => closed hodler geometry
            public virtual string SNUM { get { return ""; } } // Sequence number
            public virtual string MAXOFF { get { return ""; } } // only used in header
            public virtual string MINDIA { get { return ""; } } // only used in header
            public virtual string MAXDIA { get { return ""; } } // only used in header
            public virtual string DESCR { get { return ""; } } // only used in header
            public virtual string SEQ { get { return ""; } } // only used in geometry
            public virtual string DIAM { get { return ""; } } // only used in geometry
            public virtual string LENGTH { get { return ""; } } // only used in geometry
            public virtual string TAPER { get { return ""; } } // only used in geometry
            public virtual string CRAD { get { return ""; } } // only used in geometry
        }

        /// <summary>
        /// The RTYPE 1 row, with fixed holder and shape types, SNUM as the number of geometry rows,
        /// and the holder reference as its description.
        /// </summary>
        protected class HolderDatabaseHeader : HolderDatabaseRow
        {
            private string Snum;
            public HolderDatabaseHeader(string librf, int snum) : base(librf)
            {
                this.Snum = snum.ToString();
            }
            public override string FORMAT { get { return base.FORMAT; } }
            public override string LIBRF { get { return base.LIBRF; } }
            public override string RTYPE { get { return "1"; } }
            public override string HTYPE { get { return "1"; } }
            public override string STYPE { get { return "0"; } }
            public override string SNUM { get { return Snum; } }
            public override string MAXOFF { get { return "0"; } }
            public override string MINDIA { get { return "0"; } }
            public override string MAXDIA { get { return "0"; } }
            public override string DESCR { get { return Librf; } }
        }

        /// <summary>
        /// One RTYPE 2 row per outline entity, numbered through SEQ.
        /// </summary>
        protected class HolderDatabaseGeometry : HolderDatabaseRow
        {
            private int SeqNr;
            private GEOEntity Geo;

            public HolderDatabaseGeometry(GEOEntity geo, int seqNr, string librf)
                : base(librf)
            {
                this.Geo = geo;
                this.SeqNr = seqNr;
            }

            public override string FORMAT { get { return base.FORMAT; } }
            public override string LIBRF { get { return base.LIBRF; } }
            public override string RTYPE { get { return "2"; } }
            public override string SEQ { get { return SeqNr.ToString(); } }
            /// <summary>
            /// p1y is a radius, so DIAM doubles it and 12.5 gives 25.
            /// </summary>
            public override string DIAM { get { return (Geo.p1y * 2).ToString(); } }
            public override string LENGTH { get { return Geo.HorizontalLength.ToString(); } }
            public override string TAPER
            {
                get
                {
                    // A line gives its angle to the axis in degrees from asin(|Δy| / length),
                    // negative when the diameter shrinks from p1 to p2, so going from y 10 to y 5
                    // over length 10 gives -30. An arc gives acos(horizontal length / length). Any
                    // other entity gives 0.
                    if (Geo.type == GEOType.line)
                    {
                        if (Geo.p1y > Geo.p2y)
                        {
                            return (-Math.Asin(Math.Abs(Geo.p1y - Geo.p2y) / Geo.Length) * 180 / Math.PI).ToString();
                        }
                        return (Math.Asin(Math.Abs(Geo.p1y - Geo.p2y) / Geo.Length) * 180 / Math.PI).ToString();
                    }
                    if (Geo.type == GEOType.circle)
                    {
                        return (Math.Acos((Geo.HorizontalLength / Geo.Length)) * 180 / Math.PI).ToString();
                    }
                    return "0";
                }
            }
            public override string CRAD { get { return "0"; } }
        }

        /// <summary>
        /// Base of the segment tables for form tools. The constructor parses and prepares the
        /// outline and then calls the abstract CreateGeometry. Libref and ToolNr are assigned
        /// before that call because the row builders and messages use them. Header is a blank row,
        /// used only for column names.
        /// </summary>
        protected abstract class SegmentedToolDatabase
        {
            protected string Libref;
            public SegmentedToolDatabaseRow Header;
            public List<SegmentedToolDatabaseRow> Geometry;

            protected NXToolShapeParser tsp;
            protected int ToolNr;

            protected abstract List<SegmentedToolDatabaseRow> CreateGeometry();

            /// <summary>
            /// Leaves Header and Geometry null.
            /// </summary>
            public SegmentedToolDatabase() { }

            public SegmentedToolDatabase(int toolNr, List<GEOEntity> geos, string libref)
            {
                this.Libref = libref;
                tsp = new NXToolShapeParser(geos);
                // Called before CreateGeometry, so GetShankCutter works on the prepared outline.
                tsp.GenerateFormToolCompatibleToolShape();
                this.ToolNr = toolNr;
                this.Header = new SegmentedToolDatabaseRow();
                Geometry = CreateGeometry();
            }
        }

        /// <summary>
        /// FormMill files are processed in Scanalog and adapted to be useable with NX Form-Mill
        /// </summary>
        protected class FormMillToolDatabase : SegmentedToolDatabase
        {
            public FormMillToolDatabase(int toolNr, List<GEOEntity> geos, string libref) : base(toolNr, geos, libref) { }

            /// <summary>
            /// Numbers the form mill rows from 0, while holder rows start at 1.
            /// </summary>
            protected override List<SegmentedToolDatabaseRow> CreateGeometry()
            {
                List<SegmentedToolDatabaseRow> toolGeom = new List<SegmentedToolDatabaseRow>();
                int seqNr = 0;
                CalcFormMillSegments().ForEach(geo => toolGeom.Add(new FormMillGeometrySegmentRow(geo, seqNr++, Libref)));
                return toolGeom;
            }

            // <summary>
            // SCANalog compatible calculation implementation
            // SCANalog only works only with certain assumptions and shapes that follow certain rules,
            // Because of that, some things may behave a bit random; please do not change anything unless you know what you are doing
            // In case of problems, the only thing that is needed are the lines with special characters for tool definition in the dxf source. It's not necessary to save as dxf
            // The rest of the code will then be adjusted as needed
            // 
            // Rules for SCANalog:
            //
            // only works with arcs in two dimensions; lines in 3D are possible, but the method is to inflexible; a second tool has to be created then
            // first and last element need to be lines
            // the line on top goes in x direction from left to right; the form they have is in x -y (follow arrow direction in form lines implementation)
            // most of the program is working from top to bottom
            // lines always go from right to left or bottom to top
            // lines need always to have an elements that goes in reverse direction of depth
            // elements are transferred to NX
            // angles are measured in relation to the y-axis;(most programs like LanriNor2D AutoCAD & Co use x-axis)
            // positions are mirrored at y-axis
            // all angles are rounded on 2 positions; example: 0.30000002 becomes 0.3 – this is for the most ISOshapes adequate
            // filter para-d (small differences in the value: e.g.99.999 is treated as 100) used only in sctCutterGrind
            // move distance between co-ordinates if smaller than 0.01 mm to overlay end and startpoint
            // if the start y position == 0, x will be corrected in this order: 1. previous endx, 2. next startx, 3. second element x, 4. nothing happens 
            // data for creation of the head in NX is calculated with forminfo class
            // </summary>
            List<FormMillGeo> CalcFormMillSegments()
            {
                // Converts the cutting outline into LEN, ANGLE, RAD and SWEEP segments, with
                // angles in radians. lastPoint carries the end of the previous entity, so each
                // arc's ANGLE is measured from its center to the point where the outline arrives.
                Point lastPoint = null;
                double threshold = 0.000001;
                List<FormMillGeo> fmGeos = new List<FormMillGeo>();
                // Entities shorter than 1e-6 are dropped first, so they don't count toward the
                // limit below.
                List<GEOEntity> shank = tsp.GetShankCutter().Where(g => g.Length >= threshold).ToList(); // first geo gets deleted by NX Interface, because we had problems with this geo
                
                // Reverse<GEOEntity>() selects the LINQ Reverse, which returns a buffered reversed
                // copy, instead of the in-place List.Reverse. Because it iterates that copy, the
                // loop can Remove from shank, and TakeWhile stops at the first entity that isn't a
                // vertical line.
                foreach (var geo in shank.Reverse<GEOEntity>().TakeWhile(g => g.IsVerticalLine)) //remove vertical lines at the end, which SCANalog would remove as well
                {
                    shank.Remove(geo);
                }
                // With more than 20 segments, the first 19 and the last one are kept, so for 25
                // entities indexes 19 to 23 are removed. A message box reports the cut.
                if (shank.Count > 20)
                {
                    shank.RemoveRange(19, shank.Count - 20);
                    MessageBox.Show(String.Format("Tool assembly {0}: Number of cutting geometry segements exceeded the maximum nr. of {1} set by NX.\nTo transfer the complete cutting geometry, you must adjust the custom shape and reduce the geometry entities to {1}.", ToolNr, 20), WTForms.DefaultMessageHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                foreach (var geo in shank)
                {
                    // Midpoints within 1e-6 of an axis are snapped to 0 on the entity itself.
                    if (Math.Abs(geo.midx) < threshold)
                    {
                        geo.midx = 0;
                    }
                    if (Math.Abs(geo.midy) < threshold)
                    {
                        geo.midy = 0;
                    }

                    // Points on the circle at the start angle and at the end angle. rotateDir is
                    // true when the end-angle point is nearer to the start point than the
                    // start-angle point, or equally near; this matters only for arcs.
                    GEOEntity toStartAngle = new GEOEntity() { startPoint = geo.startPoint, endPoint = geo.midPoint.PolarToPoint(geo.rad, geo.sa) };
                    GEOEntity toEndAngle = new GEOEntity() { startPoint = geo.startPoint, endPoint = geo.midPoint.PolarToPoint(geo.rad, geo.ea) };

                    bool rotateDir = Math.Min(toStartAngle.Length, toEndAngle.Length) == toEndAngle.Length; // rotate direction
                    FormMillGeo fmGeo = new FormMillGeo();
                    if (geo.type == GEOType.circle)
                    {
                        fmGeo.RAD = Math.Abs(geo.rad);
                        // The sign of SWEEP follows the direction: sa 1.0 and ea 0.5 give 0.5 with
                        // rotateDir and -0.5 without.
                        fmGeo.SWEEP = rotateDir ? geo.sa - geo.ea : geo.ea - geo.sa;
                        // The first arc measures from (-rad, 0), because no entity comes before
                        // it.
                        Point p1 = lastPoint == null ? new Point(-geo.rad, 0) : lastPoint;
                        Point p2 = new Point(geo.midx, geo.midy);
                        // Angle between the center and the arrival point, in radians from 0 to π.
                        // With rotateDir it is mirrored to π minus that angle.
                        double angle = Math.Abs(Math.Atan2(p1.y - p2.y, p1.x - p2.x)); // bogenmaß
                        if (rotateDir)
                        {
                            // Start/Endwinkel ist bereits korrigiert
                            angle = System.Math.PI - angle;
                        }
                        fmGeo.ANGLE = angle;
                    }
                    else
                    {
                        fmGeo.LEN = geo.Length;
                        // A line's angle is its startPointAngle turned back by π/2 and kept
                        // non-negative, so π gives π/2 and -π/2 gives π.
                        fmGeo.ANGLE = geo.startPointAngle < 0 ? geo.startPointAngle + Math.PI * 2 - (Math.PI / 2) : geo.startPointAngle - (Math.PI / 2);
                    }
                    // Arc segments keep LEN at 0, and line lengths below the threshold are snapped
                    // to 0 as well.
                    if (fmGeo.LEN < threshold)
                    {
                        fmGeo.LEN = 0;
                    }
                    fmGeos.Add(fmGeo);
                    lastPoint = geo.endPoint;
                }
                return fmGeos;
            }
        }

        /// <summary>
        /// Declares every segmented column with an empty default and T fixed at 1. Form mill and
        /// form drill rows fill different subsets, so one header covers both.
        /// </summary>
        protected class SegmentedToolDatabaseRow
        {
            protected string Librf;

            public SegmentedToolDatabaseRow() { }
            public SegmentedToolDatabaseRow(string librf)
            {
                this.Librf = librf;
            }

            /// <summary>
            /// Four decimals, so 1.5 gives 1.5000, with a dot under the invariant culture set for
            /// the run.
            /// </summary>
            protected string Format(double value)
            {
                return String.Format("{0:0.0000}", value);
            }

            public virtual string FORMAT { get { return "DATA"; } }
            public virtual string LIBRF { get { return Librf; } }
            public virtual string T { get { return "1"; } } 
            public virtual string STYPE { get { return ""; } }
            public virtual string SEQ { get { return ""; } }
            public virtual string LEN { get { return ""; } }
            public virtual string ANGLE { get { return ""; } }
            public virtual string RAD { get { return ""; } }
            public virtual string SWEEP { get { return ""; } }
            public virtual string DIAM { get { return ""; } }
            public virtual string HEI { get { return ""; } }
        }

        /// <summary>
        /// Values of one form mill segment as CalcFormMillSegments computes them, with ANGLE and
        /// SWEEP in radians.
        /// </summary>
        public class FormMillGeo
        {
            public double LEN, ANGLE, RAD, SWEEP;
            public override string ToString()
            {
                return String.Format("LEN {0}, ANGLE {1}, RAD {2}, SWEEP {3}", LEN, ANGLE, RAD, SWEEP);
            }
        }

        /// <summary>
        /// An STYPE 0 row with LEN, ANGLE, RAD and SWEEP, while DIAM and HEI stay empty.
        /// </summary>
        protected class FormMillGeometrySegmentRow : SegmentedToolDatabaseRow
        {
            private int SeqNr;
            private FormMillGeo Geo;

            public FormMillGeometrySegmentRow() { }
            public FormMillGeometrySegmentRow(FormMillGeo geo, int seqNr, string librf) : base(librf)
            {
                Geo = geo;
                SeqNr = seqNr;
            }

            public override string FORMAT { get { return base.FORMAT; } }
            public override string LIBRF { get { return base.LIBRF; } }
            public override string T { get { return base.T; } }
            public override string STYPE { get { return "0"; } }
            public override string SEQ { get { return SeqNr.ToString(); } }
            public override string LEN { get { return Format(Geo.LEN); } }
            public override string ANGLE { get { return Format(Geo.ANGLE); } }
            public override string RAD { get { return Format(Geo.RAD); } }
            public override string SWEEP { get { return Format(Geo.SWEEP); } }
        }

        /// <summary>
        /// Segment table for form drills. CalcFormDrillSegments first collects the tip (angle,
        /// radius, height and diameter) into TipGeoData, which FormDrill reads, then groups the
        /// remaining entities into stepped segments.
        /// </summary>
        protected class FormDrillToolDatabase : SegmentedToolDatabase
        {
            /// <summary>
            /// Set during construction through CreateGeometry. It stays null if the outline ends
            /// before the tip is complete.
            /// </summary>
            public FormDrillGeo TipGeoData;
            public FormDrillToolDatabase(int toolNr, List<GEOEntity> geos, string libref)
                : base(toolNr, geos, libref)
            {
            }

            protected override List<SegmentedToolDatabaseRow> CreateGeometry()
            {
                List<SegmentedToolDatabaseRow> toolGeom = new List<SegmentedToolDatabaseRow>();
                int seqNr = 0;
                CalcFormDrillSegments().ForEach(geo => toolGeom.Add(new FormDrillGeometrySegmentRow(geo, seqNr++, Libref)));
                return toolGeom;
            }

            /// <summary>
            /// SCANalog compatible calculation implementation
            /// SCANalog only works only with certain assumptions and shapes that follow certain rules,
            /// Because of that, some things may behave a bit random; please do not change anything unless you know what you are doing
            /// In case of problems, the only thing that is needed are the lines with special characters for tool definition in the dxf source. It's not necessary to save as dxf
            /// The rest of the code will then be adjusted as needed
            /// 
            /// Rules for SCANalog:
            ///
            /// only works with arcs in two dimensions; lines in 3D are possible, but the method is to inflexible; a second tool has to be created then
            /// first and last element need to be lines
            /// the line on top goes in x direction from left to right; the form they have is in x -y (follow arrow direction in form lines implementation)
            /// most of the program is working from top to bottom
            /// lines always go from right to left or bottom to top
            /// lines need always to have an elements that goes in reverse direction of depth
            /// elements are transferred to NX
            /// angles are measured in relation to the y-axis;(most programs like LanriNor2D AutoCAD & Co use x-axis)
            /// positions are mirrored at y-axis
            /// all angles are rounded on 2 positions; example: 0.30000002 becomes 0.3 – this is for the most ISOshapes adequate
            /// filter para-d (small differences in the value: e.g.99.999 is treated as 100) used only in sctCutterGrind
            /// move distance between co-ordinates if smaller than 0.01 mm to overlay end and startpoint
            /// if the start y position == 0, x will be corrected in this order: 1. previous endx, 2. next startx, 3. second element x, 4. nothing happens 
            /// data for creation of the head in NX is calculated with forminfo class
            /// </summary>
            private List<FormDrillGeo> CalcFormDrillSegments()
            {
                // Makes two passes over the filtered outline. Up to three leading entities form
                // the tip, then the rest is grouped into segments of at most three entities, each
                // group closed by a line.
                double threshold = 0.000001;
                List<FormDrillGeo> fmGeos = new List<FormDrillGeo>();
                // Short entities are dropped first, as in the form mill calculation.
                List<GEOEntity> shank = tsp.GetShankCutter().Where(g => g.Length >= threshold).ToList(); // first geo gets deleted by NX Interface, because we had problems with this geo
                
                // The same buffered reverse as for form mills, so trailing vertical lines can be
                // removed during the loop.
                foreach (var e in shank.Reverse<GEOEntity>().TakeWhile(g => g.IsVerticalLine)) //remove vertical lines at the end, which SCANalog would remove as well
                {
                    shank.Remove(e);
                }


                FormDrillGeo fmGeo = new FormDrillGeo();
                bool processTipShank = false;
                bool processRestOfShank = false;
                // tipElement counts every visited entity, while tipElementCount counts only those
                // consumed by the tip, which are removed before the second pass.
                int tipElement = 0;
                int groupElement = 0;
                double lastX = 0;
                int tipElementCount = 0;
                foreach (var geo in shank)
                {
                    if (!processTipShank)
                    {
                        if (tipElement == 0)
                        {
                            // The first entity gives the full tip angle as twice π minus its start
                            // point angle, so 3π/4 gives π/2. A negative angle gives π, and any
                            // result of π or more is stored as 0, a flat tip.
                            fmGeo.ANGLE = geo.startPointAngle >= 0 ? (Math.PI - geo.startPointAngle) * 2 : Math.PI;
                            if (fmGeo.ANGLE >= Math.PI)
                            {
                                fmGeo.ANGLE = 0;
                            }
                            tipElementCount++;
                        }
                        else if (tipElement == 1)
                        {
                            // An arc after the first entity sets the tip corner radius and is
                            // consumed.
                            if (geo.type == GEOType.circle)
                            {
                                fmGeo.RAD = geo.rad;
                                tipElementCount++;
                            }
                            else
                            {
                                processTipShank = true;
                                // A horizontal line closes the tip, with its length as height and
                                // twice its y as diameter. Any other entity closes the tip with
                                // height 0 and the diameter at the end of the first entity, and is
                                // not consumed.
                                if (geo.IsHorizontalLine)
                                {
                                    fmGeo.HEI = geo.HorizontalLength;
                                    fmGeo.DIAM = geo.p1y * 2;
                                    tipElementCount++;
                                }
                                else
                                {
                                    fmGeo.HEI = 0;
                                    fmGeo.DIAM = shank[0].p2y * 2;
                                }
                            }
                        }
                        else if (tipElement == 2)
                        {
                            // The third entity always closes the tip, by the same rule.
                            processTipShank = true;
                            if (geo.IsHorizontalLine)
                            {
                                fmGeo.HEI = geo.HorizontalLength;
                                fmGeo.DIAM = geo.p1y * 2;
                                tipElementCount++;
                            }
                            else
                            {
                                fmGeo.HEI = 0;
                                fmGeo.DIAM = shank[0].p2y * 2;
                            }
                        }
                        else
                        {
                            processTipShank = true;
                        }

                        if (processTipShank)
                        {
                            // TipGeoData is set only here. If the outline has too few entities to
                            // reach this point, it stays null.
                            TipGeoData = fmGeo;
                            break;
                        }
                    }
                    tipElement++;
                }//end foreach

                fmGeo = new FormDrillGeo();
                // Removes the entities the tip used, as counted in tipElementCount.
                shank.RemoveRange(0, tipElementCount);
                foreach (var geo in shank)
                {
                    if (!processRestOfShank)
                    {
                        // Group start, which records its x as the reference for the segment
                        // height. An arc sets the radius and a diameter of p1x plus radius, a
                        // vertical line sets the diameter from p2y, and any other line closes the
                        // group at once.
                        if (groupElement == 0)
                        {
                            lastX = geo.p1x;
                            if (geo.type == GEOType.circle)
                            {
                                fmGeo.DIAM = geo.p1x + geo.rad;
                                fmGeo.RAD = geo.rad;
                            }
                            else if (geo.IsVerticalLine)
                            {
                                fmGeo.DIAM = geo.p2y * 2;
                            }
                            else
                            {
                                // A closing line sets the diameter from its p1y, the angle through
                                // CalcAngle, and the height as the x distance from the group start
                                // to its end, so start x 10 and end x 4 give 6.
                                processRestOfShank = true;
                                fmGeo.DIAM = geo.p1y * 2;
                                CalcAngle(fmGeo, geo);
                                fmGeo.HEI = Math.Abs(lastX - geo.p2x);
                            }
                        }
                        else if (groupElement == 1)
                        {
                            // As the second entity, an arc sets the radius and moves the height
                            // reference to its p1x, while a line closes the group.
                            if (geo.type == GEOType.circle)
                            {
                                fmGeo.RAD = geo.rad;
                                lastX = geo.p1x;
                            }
                            else
                            {
                                processRestOfShank = true;
                                fmGeo.DIAM = geo.p1y * 2;
                                CalcAngle(fmGeo, geo);
                                fmGeo.HEI = Math.Abs(lastX - geo.p2x);
                            }
                        }
                        else if (groupElement == 2)
                        {
                            // The third entity always closes the group.
                            processRestOfShank = true;
                            fmGeo.DIAM = geo.p1y * 2;
                            CalcAngle(fmGeo, geo);
                            fmGeo.HEI = Math.Abs(lastX - geo.p2x);
                        }
                        else
                        {
                            processRestOfShank = true;
                        }
                    }//end if !processRestOfShank

                    // Stores the finished group and starts a new one. A group still open when the
                    // outline ends is not stored.
                    if (processRestOfShank) //new FormDrillGeo must be created
                    {
                        lastX = groupElement = 0;
                        fmGeos.Add(fmGeo);
                        fmGeo = new FormDrillGeo();
                        processRestOfShank = false;
                    }
                    else
                    {
                        groupElement++;
                    }
                }
                
                // Groups whose values are all 0 carry no shape and are dropped.
                fmGeos.RemoveAll(f => f.ANGLE == 0 && f.DIAM == 0 && f.HEI == 0 && f.RAD == 0);
                // With more than 10 segments, the first 9 and the last one are kept, and a message
                // box reports the cut.
                if (fmGeos.Count > 10)
                {
                    fmGeos.RemoveRange(9, fmGeos.Count - 10);
                    MessageBox.Show(String.Format("Tool assembly {0}: Number of cutting geometry segements exceeded the maximum nr. of {1} set by NX.\nTo transfer the complete cutting geometry, you must adjust the custom shape and reduce the geometry entities to {1}.", ToolNr, 10), WTForms.DefaultMessageHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return fmGeos;
            }

            /// <summary>
            /// Included angle of a closing line: 0 for a horizontal line, otherwise twice the
            /// distance of the start point angle from ±π. So 3π/4 gives π/2 and -3π/4 gives -π/2,
            /// and any result of π or more becomes 0.
            /// </summary>
            private static void CalcAngle(FormDrillGeo fmGeo, GEOEntity geo)
            {
                if (geo.IsHorizontalLine)
                {
                    fmGeo.ANGLE = 0;
                }
                else if (geo.startPointAngle < 0)
                {
                    fmGeo.ANGLE = -(Math.PI + geo.startPointAngle) * 2;
                }
                else
                {
                    fmGeo.ANGLE = (Math.PI - geo.startPointAngle) * 2;
                }

                if (fmGeo.ANGLE >= Math.PI)
                {
                    fmGeo.ANGLE = 0;
                }
            }
        }

        /// <summary>
        /// One form drill segment or the tip: diameter, angle in radians, height and radius.
        /// </summary>
        public class FormDrillGeo
        {
            public double DIAM;
            public double ANGLE;
            public double HEI;
            public double RAD;
            public override string ToString()
            {
                return String.Format("DIAM {0}, ANGLE {1}, HEI {2}, RAD {3}", DIAM, ANGLE, HEI, RAD);
            }
        }

        /// <summary>
        /// An STYPE 1 row with DIAM, HEI, ANGLE and RAD, while LEN and SWEEP stay empty.
        /// </summary>
        protected class FormDrillGeometrySegmentRow : SegmentedToolDatabaseRow
        {
            private int SeqNr;
            public FormDrillGeo Geo;

            public FormDrillGeometrySegmentRow(FormDrillGeo geo, int seqNr, string librf) : base(librf)
            {
                this.Geo = geo;
                this.SeqNr = seqNr;
            }
            public FormDrillGeometrySegmentRow() { }

            public override string FORMAT { get { return base.FORMAT; } }
            public override string LIBRF { get { return base.LIBRF; } }
            public override string T { get { return base.T; } }
            public override string STYPE { get { return "1"; } }
            public override string SEQ { get { return SeqNr.ToString(); } }
            public override string DIAM { get { return Format(Geo.DIAM); } }
            public override string HEI { get { return Format(Geo.HEI); } }
            public override string ANGLE { get { return Format(Geo.ANGLE); } }
            public override string RAD { get { return Format(Geo.RAD); } }
        }

        /// <summary>
        /// Shank and usable-length values computed from the NG part when UseNXShank is set. The
        /// constructor computes them at once from the container. Mask numbers 1 to 6 use the
        /// milling rule and 7 the tapping rule; all others leave HEI and SDIA null and the other
        /// values at 0.
        /// </summary>
        public class NXShankData
        {
            private toolDataContainer Tools;
            /// <summary>
            /// Set only by the tapping rule.
            /// </summary>
            public bool ShankExists;
            public double TSTLEN;
            public double TSDIA;
            public double TSLEN;
            public double? HEI;
            public double? SDIA;

            public NXShankData() { }
            public NXShankData(toolDataContainer tools)
            {
                this.Tools = tools;
                SetData();
            }

            private void SetData()
            {
                // Adjusted Z of the NG part record, with ZInfluence as fallback only when
                // UseZeroAdjustmentVal is set, and 0 when no record matches.
                List<ToolParts> parts = sortedToolParts(Tools.PartsArray);
                var p = parts.Find(tp => tp.NG && tp.PartID == Tools.PartNG.ID);
                var AdjZPartNG = p == null ? 0 : IFDataGenerator.UseZeroAdjustmentVal ? p.AdjZVal ?? p.ZInfluence : (double)p.AdjZVal;
                Part NG = Tools.PartNG;

                switch (NG.MaskNr)
                {
                    case 1: //end mill
                    case 2:
                    case 3: // ball end mill
                    case 4: // chamferend mill
                    case 5: // facemill
                    case 6: // t-slot mill
                        MillingAndDrilling(AdjZPartNG, NG);
                        break;
                    case 7: // tap
                        Tapping(AdjZPartNG, NG);
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// A shank exists when a conflict length and a match size are set and the match size
            /// differs from the neck diameter, which is DMC when NeckDia is 0.
            /// </summary>
            private void Tapping(double AdjZPartNG, Part ng)
            {
                double DMNeck = ng.NeckDia == 0 ? ng.DMC : ng.NeckDia;
                ShankExists = ng.ZConflict > 0 && ng.MatchSize1 > 0 && (DMNeck != ng.MatchSize1);               
                if (ShankExists)
                {
                    // MatchSize1 10 with neck 8, ZConflict 30 and an adjusted Z of 60 gives TSTLEN
                    // 2, TSDIA 10, TSLEN 30 and SDIA 8.
                    TSTLEN = Math.Abs(ng.MatchSize1 - DMNeck);
                    TSDIA = ng.MatchSize1;
                    TSLEN = (AdjZPartNG - ng.ZConflict);
                    SDIA = DMNeck;
                    // The same cone height as Tap.TIPLEN, but from DMC alone. DMC 8 with CArc 90
                    // gives 4, so HEI becomes 30 + 4 + 0.0001 = 34.0001.
                    double coneHeight = Tools.CArc % 180 == 0 ? 0 : Tools.DMC / 2 / System.Math.Tan(Tools.CArc / 2 * System.Math.PI / 180);
                    HEI = ((ng.ZConflict + coneHeight * 1) + 0.0001);
                }
                else
                {
                    // Without a separate shank, the match size is the shank diameter and the whole
                    // adjusted Z is the height.
                    SDIA = ng.MatchSize1;
                    HEI = AdjZPartNG;
                }
            }

            /// <summary>
            /// Three cases, checked in order: a neck diameter that differs from the cutting
            /// diameter (DMNose, else DMC); otherwise a conflict diameter that differs from both;
            /// otherwise no shank, with HEI set to the adjusted Z.
            /// </summary>
            private void MillingAndDrilling(double AdjZPartNG, Part ng)
            {
                double DM = ng.DMNose > 0 ? ng.DMNose : ng.DMC;
                bool neckDiffers = ng.NeckDia > 0 && ng.NeckDia != DM;
                bool conflictDiffers = ng.ZConflict > 0 && ng.DMConflict > 0 && ng.NeckDia != ng.DMConflict && DM != ng.DMConflict;
                if (neckDiffers)
                {
                    TSTLEN = 0;
                    TSDIA = ng.NeckDia;
                    // An adjusted Z of 60 with CLength 20 gives TSLEN 40 and HEI 20.
                    TSLEN = (AdjZPartNG - ng.CLength);
                    HEI = ng.CLength;
                }
                else if (conflictDiffers)
                {
                    // Lengths are measured past the longer of UseLength and CLength, so CLength
                    // 20, UseLength 25, ZConflict 40 and an adjusted Z of 60 give TSTLEN 15, TSLEN
                    // 35 and HEI 25.
                    TSTLEN = ng.ZConflict - Math.Max(ng.UseLength, ng.CLength);
                    TSDIA = ng.DMConflict;
                    TSLEN = AdjZPartNG - Math.Max(ng.UseLength, ng.CLength);
                    if (ng.UseLength > 0)
                    {
                        HEI = ng.UseLength;
                    }
                    else
                    {
                        HEI = ng.CLength;
                    }
                }
                else
                {
                    HEI = AdjZPartNG;
                }
            }
        }

        /// <summary>
        /// Used when UseNXShank is false. No calculation runs, so HEI and SDIA stay null and the
        /// other values stay 0.
        /// </summary>
        public class NXNoShankData : NXShankData
        {
            public NXNoShankData() : base() { }
        }

        /// <summary>
        /// Form tool classes build their segment table from the converted outline, and
        /// generateExchangeFiles calls this before writing the tool row.
        /// </summary>
        private interface IFormTool
        {
            SegmentedToolDatabase SegmentedTool(List<GEOEntity> geos);
        }

        /// <summary>
        /// Implemented by tools that write an extra parameter file into OutputPath.
        /// </summary>
        public interface IPartParameterData
        {
            PartParameterDataGenerator PartParameterDataGen();
        }
    }

}
