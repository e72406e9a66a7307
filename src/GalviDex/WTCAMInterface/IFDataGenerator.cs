/*
 * Builds tool-assembly records from the tool database for a CAM export and runs an external shape
 * program that writes one shape file per tool. SetEnvironment must run first: it stores the data
 * provider and paths, makes sure the CAMs table has a row for this CAM, resets the collected tools
 * and lets the subclass declare its CAM tool types. The generateTool, generateList,
 * generateListByIdent and generateMachine entry points each end in the private generateTool. That
 * method reads the tool row, its parts, its class style and its cut data, and appends a
 * toolDataContainer to WTTools. generateShapes or generateGeo then starts the shape program on a
 * background worker and records each finished file in CAMtools. WaitForShape is signalled when
 * that work ends, and GetCAMToolType maps a collected tool's style onto one of the declared
 * CAMTool types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.ComponentModel;
using Microsoft.VisualBasic.FileIO;
using System.Xml.Linq;

using GalviDex.Base;
using GalviDex.Platform;

namespace GalviDex.WTCAMInterface
{
    /// <summary>
    /// Subclasses provide the CAM identity, the list of CAM tool types and the exchange-file
    /// writer; everything else here is shared. Several fields and helpers are static, so their
    /// values are shared by every instance in the process.
    /// </summary>
    public abstract class IFDataGenerator
    {
        public const int NumOfWTCoolantTypes = 10;
        /// <summary>
        /// Default for the "store" checkbox of the style selector; GetCAMToolType copies it into
        /// the dialog and writes the user's choice back after OK, so the next dialog opens with the
        /// same setting.
        /// </summary>
        public static bool store = false;
        /// <summary>
        /// Runs GenerateShapes off the calling thread; startShapeBW attaches its DoWork and
        /// completion handlers to this one instance.
        /// </summary>
        public BackgroundWorker bwgs = new BackgroundWorker();

        /// <summary>
        /// Progress dialog shown modally only when shapes are made one tool at a time;
        /// bwgs_ProgressChanged moves its bar and bwgs_RunWorkerCompleted closes it.
        /// </summary>
        public static ShapeProgress sprog = new ShapeProgress();
        protected List<CAMTool> CAMToolTypes = new List<CAMTool>();
        /// <summary>
        /// One entry per tool that passed every check in generateTool; SetEnvironment replaces it
        /// with an empty list, and GenerateShapes and GetCAMToolType walk it.
        /// </summary>
        protected List<toolDataContainer> WTTools;
        /// <summary>
        /// Set only by generateList; the List branch of generateCutData and the /L switch of
        /// GenerateShapes read it.
        /// </summary>
        protected toolListDataContainer ToolList;
        protected WTDataProvider wtDP;
        protected string LanriNorAppPath;
        protected string ShapeExePath;
        /// <summary>
        /// SetEnvironment resets it to false; when true, startShapeBW skips the version check and
        /// makes shapes one tool at a time with /T.
        /// </summary>
        protected static bool UseOldWTShapeParameters;
        protected string OutputPath;
        protected static string UserModelsPath;
        /// <summary>
        /// Holds the single row of the tool currently being read; getToolClass and every
        /// wtDpGetField overload read row 0 of this table.
        /// </summary>
        protected DataTable ToolsTable;
        protected DataTable ToolPartsTable;
        /// <summary>
        /// Overwritten by each GetPart call, so the wtDpPartGetField overloads see only the most
        /// recently loaded part.
        /// </summary>
        protected DataTable PartsTable;
        protected DataTable ToolListTable;
        /// <summary>
        /// Chooses how an adjustment value falls back to the part's own influence: when true only a
        /// null adjustment falls back; when false a stored 0 does, and a null adjustment cannot be
        /// read.
        /// </summary>
        protected static bool UseZeroAdjustmentVal;

        /// <summary>
        /// Created unsignalled by startShapeBW and set in the finally block of GenerateShapes, so a
        /// caller can block until shape generation ends whether or not it failed.
        /// </summary>
        public static ManualResetEvent WaitForShape;

        /// <summary>
        /// Material and material class picked in the cut-data dialog when no filter was available;
        /// being static, they carry over to later tools of the same run and take precedence in
        /// generateCutData.
        /// </summary>
        private static int? _MatNr = null;
        private static int _MatClassNr = 0;

        #region abstract

        /// <summary>
        /// Key of this CAM in the CAMs table and the CamID used in CAMTools; it is also passed to
        /// the shape program with /CAMID.
        /// </summary>
        public abstract int CAMID { get; }

        /// <summary>
        /// Prefix looked for, case-insensitively, in the '/'-separated settings of a tool class
        /// comment; createInterfaceCode stores it with a leading slash.
        /// </summary>
        public abstract string CAMTag { get; }
        public abstract string CAMName { get; }

        /// <summary>
        /// When this is 1 and several cut-data rows match the material filter, selectCutData makes
        /// the user pick one instead of exporting all of them.
        /// </summary>
        public abstract int NumOfCutDataInCAMTool { get; }

        public abstract void generateExchangeFiles();
        /// <summary>
        /// Called by SetEnvironment to fill CAMToolTypes; GetCAMToolType returns null while that
        /// list is empty.
        /// </summary>
        protected abstract void DeclareCAMToolTypes();
        #endregion abstract

        /// <summary>
        /// Must be called before any generate method, since those all use wtDP and WTTools. wtDP is
        /// assigned before createInterfaceCode because that method queries it. UserModelsPath is
        /// static, so the last call sets it for every instance.
        /// </summary>
        public void SetEnvironment(WTDataProvider wtDP, string OutputPath, string UserModelsPath, string LanriNorAppPath)
        {
            this.wtDP = wtDP;
            this.OutputPath = OutputPath;
            IFDataGenerator.UserModelsPath = UserModelsPath;
            this.LanriNorAppPath = LanriNorAppPath;

            // Discards tools collected by any earlier run of this instance.
            WTTools = new List<toolDataContainer>();

            // Create interface code in database on first time execution
            createInterfaceCode();

            DeclareCAMToolTypes();

            ShapeExePath = WTCAMIO.WTShapeExePath;
            // For example, a provider at version 7.1 gives false and one at 7.2 or later gives
            // true; generateTool uses this to read adjustment values.
            UseZeroAdjustmentVal = wtDP.Version >= new Version(7, 2);
            UseOldWTShapeParameters = false;
        }

        /// <summary>
        /// Inserts or updates the CAMs row whose ID equals CAMID, so the row exists with the
        /// current name and tag. Visible is set to 1 in both cases. For example, a tag "AB" is
        /// stored as "/AB".
        /// </summary>
        protected void createInterfaceCode()
        {
            string SQL = "SELECT ID FROM CAMs WHERE ID = @Id";

            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            // An empty result means no row exists yet for this CAMID, so the INSERT statement is
            // chosen; otherwise the existing row is updated in place.
            if (WTDataProvider.GetTable(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("@Id", null, DbType.Int32, 0, CAMID) })).Rows.Count == 0)
            {
                SQL = "INSERT INTO CAMs ([Name], [Tag], [Visible], [ID]) Values( @Name, @Tag, 1, @Id );";
            }
            else
            {
                SQL = "UPDATE CAMs SET [Name] = @Name, [Tag] = @Tag, [Visible] = 1 WHERE ID = @Id;";
            }

            wtDP.ExecuteNonQuery(SQL, new string[] { "@Name", "@Tag", "@Id" }, new object[] { CAMName, "/" + CAMTag, CAMID });
        }

        /// <summary>
        /// Splits the named column of the current tool row on '/', drops empty pieces and trims
        /// each one. The first piece longer than two characters that starts with CAMTag gives the
        /// text after its first two characters. For example, "/XY05 /AB12" with tag "AB" yields
        /// "12". If nothing matches, toolDataField keeps the value it came in with.
        /// </summary>
        protected void getToolClass(string fieldName, ref string toolDataField, int CAMID)
        {
            List<string> toolDataFields = new List<string>(ToolsTable.Rows[0][fieldName].ToString().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            string cmtField = "";
            foreach (string fld in toolDataFields)
            {
                cmtField = fld.Trim();
                if ((cmtField.Length > 2) && cmtField.StartsWith(CAMTag, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Exactly two characters are cut off, whatever the length of CAMTag.
                    toolDataField = cmtField.Substring(2);
                    break;
                }
            }

        }

        #region wtDpGetField

        /// <summary>
        /// DBNull is turned into a null reference, and Convert.ToInt32 returns 0 for null, so an
        /// empty column reads as 0.
        /// </summary>
        private void wtDpGetField(string fieldName, ref int Variable)
        {
            Variable = Convert.ToInt32((ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName]);
        }
        private void wtDpGetField(string fieldName, ref double Variable)
        {
            // Goes through decimal, so an empty column reads as 0.0.
            Variable = (double)Convert.ToDecimal((ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName]);
        }
        private void wtDpGetField(string fieldName, ref string Variable)
        {
            // Convert.ToString returns an empty string for null, so an empty column never yields a
            // null string here.
            Variable = Convert.ToString((ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName]);
        }
        private void wtDpGetField(string fieldName, ref bool Variable)
        {
            // An empty column reads as false.
            Variable = Convert.ToBoolean((ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName]);
        }
        private void wtDpGetField(string fieldName, ref int? Variable)
        {
            // Unboxes the value directly, so a non-null column must hold an Int32; only this
            // overload keeps an empty column as null.
            Variable = (ToolsTable.Rows[0][fieldName] != DBNull.Value) ? (int?)ToolsTable.Rows[0][fieldName] : null;
        }
        private void wtDpGetField(string fieldName, ref object Variable)
        {
            // Returns the raw column value, with DBNull replaced by null.
            Variable = (ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName];
        }
        private void wtDpGetField(string fieldName, ref DateTime Variable)
        {
            // An empty column becomes DateTime.MinValue through Convert.ToDateTime.
            Variable = Convert.ToDateTime((ToolsTable.Rows[0][fieldName] == DBNull.Value) ? null : ToolsTable.Rows[0][fieldName]);
        }
        #endregion wtDpGetField

        #region wtDpPartGetField

        /// <summary>
        /// Same conversion rules as wtDpGetField, but reads row 0 of PartsTable, the part last
        /// loaded by GetPart.
        /// </summary>
        private void wtDpPartGetField(string fieldName, ref int Variable)
        {
            Variable = Convert.ToInt32((PartsTable.Rows[0][fieldName] == DBNull.Value) ? null : PartsTable.Rows[0][fieldName]);
        }
        private void wtDpPartGetField(string fieldName, ref double Variable)
        {
            Variable = (double)Convert.ToDecimal((PartsTable.Rows[0][fieldName] == DBNull.Value) ? null : PartsTable.Rows[0][fieldName]);
        }
        private void wtDpPartGetField(string fieldName, ref string Variable)
        {
            Variable = Convert.ToString((PartsTable.Rows[0][fieldName] == DBNull.Value) ? null : PartsTable.Rows[0][fieldName]);
        }
        private void wtDpPartGetField(string fieldName, ref bool Variable)
        {
            Variable = Convert.ToBoolean((PartsTable.Rows[0][fieldName] == DBNull.Value) ? null : PartsTable.Rows[0][fieldName]);
        }
        #endregion wtDpPartGetField

        #region new access methods

        /// <summary>
        /// Static versions of the same conversions that take a field value directly; DBNull maps to
        /// 0, 0.0, an empty string or false.
        /// </summary>
        public static int dtSetField_int(object rowField)
        {
            return Convert.ToInt32((rowField == DBNull.Value) ? null : rowField);
        }
        public static double dtSetField_double(object rowField)
        {
            return (double)Convert.ToDecimal((rowField == DBNull.Value) ? null : rowField);
        }
        /// <summary>
        /// Unlike the other helpers, this one keeps both DBNull and null as null instead of turning
        /// them into 0.
        /// </summary>
        public static double? dtSetField_nullableDouble(object rowField)
        {
            return (rowField == DBNull.Value || rowField == null) ? null : (double?)Convert.ToDecimal(rowField);
        }
        public static string dtSetField_string(object rowField)
        {
            return Convert.ToString((rowField == DBNull.Value) ? null : rowField);
        }
        public static bool dtSetField_bool(object rowField)
        {
            return Convert.ToBoolean((rowField == DBNull.Value) ? null : rowField);
        }
        #endregion new access methods

        /// <summary>
        /// Exports one tool without list context; the empty list id makes the private overload take
        /// the T-number from the tool row and the machine name from the Machines table.
        /// </summary>
        public virtual void generateTool(string toolID)
        {
            generateTool(toolID, "", "", "");
        }

        /// <summary>
        /// Reads the tool row, its parts, its measure point and its class style, then derives
        /// offsets, reads all tool fields, the T-number, the transfer flags and the cut data. Only
        /// a tool that survives the style and flag checks is appended to WTTools. A missing tool
        /// throws WTException. listToolID selects between list context and the tool's own machine.
        /// </summary>
        private void generateTool(string toolID, string listName, string listMachineName, string listToolID)
        {
            QueryParametersDefinition qToolID = new QueryParametersDefinition("toolID", null, DbType.Int32, 0, toolID);
            QueryParametersDefinition qCamId = new QueryParametersDefinition("CamID", null, DbType.Int32, 0, CAMID);

            toolDataContainer toolData = new toolDataContainer();

            // Convert.ToInt64 throws for a non-numeric toolID, before any query runs.
            toolData.Nr = Convert.ToInt64(toolID);

            // Get tool name and number from the tool's class
            string SQL = "SELECT " +
                         "Tools.Nr, " +
                         "Tools.[T-Number] as TNumber, " +
                         "Classes.Comment, " +
                         "Classes.Name, " +
                         "Tools.MachineNr, " +
                         "Tools.Descript, " +
                         "Tools.Design, " +
                         "Tools.Sort, " +
                         "Tools.Coolent, " +
                         "CoolentTypes.CoolentType as CoolentTypeName, " +
                         "Tools.CenterCut, " +
                         "Tools.Sense, " +
                         "Tools.Teeth, " +
                         "Tools.CRadius, " +
                         "Tools.DMC, " +
                         "Tools.NonMetric, " +
                         "ABS(NonMetric) AS ABSNonMetric, " +
                         "Tools.LColl, " +
                         "Tools.X1, " +
                         "Tools.Z1, " +
                         "Tools.Dp, " +
                         "Tools.MaskNr, " +
                         "Tools.C1, " +
                         "Tools.C2, " +
                         "Tools.C3, " +
                         "Tools.C4, " +
                         "Tools.C5, " +
                         "Tools.C6, " +
                         "Tools.C7, " +
                         "Tools.C8, " +
                         "Tools.C9, " +
                         "Tools.C10, " +
                         "Tools.C11, " +
                         "Tools.C12, " +
                         "Tools.C13, " +
                         "Tools.C14, " +
                         "Tools.C15, " +
                         "Tools.[Width] AS ToolWidth, " +
                         "Tools.CWidth AS ToolCWidth, " +
                         "Tools.[Length] AS ToolLength, " +
                         "Tools.p, " +
                         "Tools.RColl, " +
                         "Tools.CLength, " +
                         "Tools.CArc AS ToolCArc, " +
                         "Tools.CMainArc AS ToolCMainArc, " +
                         "Tools.CoolentType, " +
                         "Tools.g, " +
                         "Tools.Da AS ToolDA, " +
                         "Tools.La AS ToolLA, " +
                         "Tools.v2, " +
                         "Tools.OldName, " +
                         "Tools.Drawing, " +
                         "ClassNr, " +
                         "Tools.Weight, " +
                         "Tools.Xc, " +
                         "Tools.MSign, " +
                         "Tools.ReplacedBy, " +
                         "Tools.MDate, " +
                         "Tools.Orientation, " +
                         "Tools.[Size], " +
                         "Tools.StockState " +
                         "FROM CoolentTypes RIGHT JOIN (Tools LEFT JOIN Classes ON Tools.ClassNr = Classes.Nr) ON " +
                         " CoolentTypes.Nr = Tools.CoolentType" +
                         " WHERE (Tools.Nr=@toolID)";
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            // From here on, getToolClass and every wtDpGetField call read row 0 of this table.
            ToolsTable = WTDataProvider.GetTable(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qToolID }));

            // An empty result stops the whole export of this tool with an exception rather than
            // skipping it.
            if (ToolsTable.Rows.Count == 0)
            {
                throw new WTException(string.Format("Tool assembly Nr. {0} doesn't exist in LanriNor database.", toolID));
            }

            // Get parts information of a tool's assembly.
            SQL = "SELECT Tools.Nr, " +
                  "Parts.NameGiving AS NG, " +
                  "Parts.DMC, " +
                  "ToolParts.Pos, " +
                  "ToolParts.AdjDMVal, " +
                  "ToolParts.AdjZVal, " +
                  "ToolParts.AdjArcVal, " +
                  "ToolParts.AdjXVal, " +
                  "ToolParts.PartID, " +
                  "Parts.Cutter, " +
                  "Parts.Adapter, " +
                  "Parts.ZInfluence, " +
                  "Parts.ZConflict, " +
                  "Parts.MaskNr, " +
                  "Classes.Name AS ClassName, " +
                  "Parts.Descript, " +
                  "Parts.NonMetric, " +
                  "Parts.NeckDia, " +
                  "Parts.DMMin, " +
                  "Parts.DMMax, " +
                  "Parts.DMChange, " +
                  "Parts.CArc " +
                  "FROM Classes RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON " +
                  "Tools.Nr = ToolParts.ToolNr) ON Classes.Nr = Parts.UClass " +
                  "WHERE (((Tools.Nr)=@toolID) AND ((Parts.MeasurePoint)=0)) " +
                  "ORDER BY ToolParts.Pos;";
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            // Rows come back in ascending Pos order, and measuring points are excluded by
            // MeasurePoint = 0.
            ToolPartsTable = WTDataProvider.GetTable(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qToolID }));

            foreach (DataRow dr in ToolPartsTable.Rows)
            {
                toolData.PartsArray.Add(new ToolParts(dr));
            }

            // Sorted by Pos descending, so row 0 is the measuring point with the highest position.
            SQL = "SELECT ToolParts.Pos, ToolParts.AdjDMVal, ToolParts.AdjZVal FROM Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID " +
                     "WHERE (((ToolParts.ToolNr)=@toolID) AND ((Parts.MeasurePoint)<>0)) ORDER BY ToolParts.Pos DESC;";
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            using (DataTable MeasurePointTable = WTDataProvider.GetTable(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qToolID })))
            {
                if (MeasurePointTable.Rows.Count > 0)
                {
                    // Only that first row is kept; a tool without measuring points leaves
                    // MeasurePoint untouched.
                    toolData.MeasurePoint = new MeasurePoint(MeasurePointTable.Rows[0]);
                }
            }

            // Walks the parts in ascending Pos order and accumulates the assembly offsets; each
            // part's offset is rotated by the angle built up by the parts before it.
            foreach (ToolParts tp in toolData.PartsArray)
            {
                Part part = GetPart(tp);
                // AddFirst puts each part at the front, so Parts ends up in descending Pos order
                // while PartsArray stays ascending.
                toolData.Parts.AddFirst(part);
                part.ToolPart = tp;

                // If several parts carry the cutter or name-giving flag, the last one in Pos order
                // wins; for the adapter flag the first one wins, because PartHold is only set
                // while still null.
                if (tp.Cutter) toolData.PartCut = part;
                if (tp.NG) toolData.PartNG = part;
                if (tp.Adapter && toolData.PartHold == null) toolData.PartHold = part; // Define the Holding partnr, to avoid overlap of holding parts in 3D Simulation.

                // Parts with mask number 15 add nothing to sumarcinfl, but they still feed the
                // per-axis sums and the shifts below.
                if (part.MaskNr != 15)
                {
                    if (UseZeroAdjustmentVal)
                    {
                        // For example, with AdjArcVal 0 and ArcInfluence 90 this adds 0, because
                        // only a null adjustment falls back to the part value.
                        toolData.sumarcinfl += tp.AdjArcVal.GetValueOrDefault(part.ArcInfluence);
                    }
                    else
                    {
                        // Here a stored 0 falls back to the part value, so the same example adds
                        // 90; .Value throws if the adjustment is null.
                        toolData.sumarcinfl += (tp.AdjArcVal.Value == 0) ? part.ArcInfluence : tp.AdjArcVal.Value;
                    }
                }

                toolData.sumarcinflX += part.ArcInfluenceX; // ArcInfluenceX: Zero Adjust on Angle for X-Part (Revolver)
                toolData.sumarcinflY += part.ArcInfluence; // ArcInfluence: Zero Adjust on Angle for Y-Part
                toolData.sumarcinflZ += part.ArcInfluenceZ; // ArcInfluenceZ: Zero Adjust on Angle for circular Z-Part

                // The X, Z and angle values follow the same fallback rule as the angle sum above;
                // Y always comes straight from the part.
                double posXval = UseZeroAdjustmentVal ? tp.AdjXVal.GetValueOrDefault(part.XInfluence) : ((tp.AdjXVal.Value == 0) ? part.XInfluence : tp.AdjXVal.Value);
                double posZval = UseZeroAdjustmentVal ? tp.AdjZVal.GetValueOrDefault(part.ZInfluence) : ((tp.AdjZVal.Value == 0) ? part.ZInfluence : tp.AdjZVal.Value);
                double posYval = part.YInfluence;
                double posArcval = UseZeroAdjustmentVal ? tp.AdjArcVal.GetValueOrDefault(part.ArcInfluence) : ((tp.AdjArcVal.Value == 0) ? part.ArcInfluence : tp.AdjArcVal.Value);

                // Rotates the part's (X, Z) offset by the angle of the preceding parts. For
                // example, with SumArcInfluence 90, posXval 10 and posZval 5, shiftX = 0·10 + 1·5
                // = 5 and shiftZ = 0·5 − 1·10 = −10.
                double shiftX = Math.Cos(toolData.SumArcInfluence * Math.PI / 180) * posXval + Math.Sin(toolData.SumArcInfluence * Math.PI / 180) * posZval;
                double shiftZ = Math.Cos(toolData.SumArcInfluence * Math.PI / 180) * posZval - Math.Sin(toolData.SumArcInfluence * Math.PI / 180) * posXval;

                toolData.ToolShiftX += shiftX;
                // The Y offset is summed without rotation.
                toolData.ToolShiftY += posYval;
                toolData.ToolShiftZ += shiftZ;
                // The angle is added only after the shifts, so a part's own angle turns only the
                // parts that follow it.
                toolData.SumArcInfluence += posArcval;
            }

            // Without an adapter flag the part with the lowest position holds the tool.
            if (toolData.PartHold == null && toolData.PartsArray.Count > 0)
            {
                // Sorts PartsArray in place by ascending Pos and takes its first entry; GetPart
                // loads a fresh Part object, which also replaces PartsTable.
                toolData.PartsArray.Sort(delegate(ToolParts tp1, ToolParts tp2) { return tp1.Pos.CompareTo(tp2.Pos); });
                toolData.PartHold = GetPart(toolData.PartsArray[0]);
                toolData.PartHold.ToolPart = toolData.PartsArray[0];
            }

            ////////////////////////////////////////////////////////////
            // Define the class
            ////////////////////////////////////////////////////////////
            getToolClass("Comment", ref toolData.ToolStyle, CAMID);

            // Style "00" is the ignore style (see Ignore), so such a tool is dropped silently
            // without being added to WTTools.
            if (!toolData.ToolStyle.Equals("00"))
            {
                // A tool needs a name-giving part, and either a cutter part or a name-giving part
                // with mask number 17 or 18. Otherwise it is skipped, with a message unless
                // running quietly.
                if (toolData.PartNG == null || (toolData.PartNG.MaskNr != 17 && toolData.PartNG.MaskNr != 18 && toolData.PartCut == null))
                {
                    if (!WTCAMInterfaceApp.Quiet) System.Windows.Forms.MessageBox.Show("There is no \"isCutting\" or no \"isNameGiving\" flag defined (in Tool " +
                            toolID + "). The tool will not be exported.", WTCAMInterfaceApp.AppBaseName);

                    return;
                }
            }
            else
            {
                // exit generateTool Method without adding tool to the export list
                return;
            }

            // PartNG and PartHold are both non-null here: the check above guarantees a name-giving
            // part, and with at least one part PartHold was set in the loop or by the fallback.
            // Equal IDs mark a single-piece tool.
            toolData.IsMonoBlockTool = toolData.PartNG.ID == toolData.PartHold.ID;

            #region 'Read parameters from ToolsTable'

            wtDpGetField("Design", ref toolData.Design);
            wtDpGetField("DMC", ref toolData.DMC);
            wtDpGetField("CRadius", ref toolData.CRadius);
            wtDpGetField("LColl", ref toolData.LColl);
            wtDpGetField("Sense", ref toolData.Sense);
            wtDpGetField("Sort", ref toolData.Sort);
            wtDpGetField("Descript", ref toolData.Descript);
            wtDpGetField("Name", ref toolData.ClassesName);
            wtDpGetField("Coolent", ref toolData.Coolent);
            if (wtDP.Version >= new Version(7, 2) && wtDP.Version < new Version(8, 0)) // Versions where "CenterCut" field is broken.
            {
                // In this version range the flag is derived instead of read: a name-giving part
                // with zero CWidth counts as center cutting.
                toolData.CenterC = (toolData.PartNG.CWidth == 0);
            }
            else wtDpGetField("CenterCut", ref toolData.CenterC);
            wtDpGetField("ToolLength", ref toolData.Length);
            wtDpGetField("Teeth", ref toolData.Teeth);
            wtDpGetField("X1", ref toolData.X1);
            wtDpGetField("Z1", ref toolData.Z1);
            wtDpGetField("NonMetric", ref toolData.NonMetric);
            wtDpGetField("ToolWidth", ref toolData.Width);
            wtDpGetField("ToolCWidth", ref toolData.CWidth);
            wtDpGetField("p", ref toolData.p);
            wtDpGetField("DP", ref toolData.Dp);
            wtDpGetField("MaskNr", ref toolData.MaskNr);
            wtDpGetField("C1", ref toolData.C1);
            wtDpGetField("C2", ref toolData.C2);
            wtDpGetField("C3", ref toolData.C3);
            wtDpGetField("C4", ref toolData.C4);
            wtDpGetField("C5", ref toolData.C5);
            wtDpGetField("C6", ref toolData.C6);
            wtDpGetField("C7", ref toolData.C7);
            wtDpGetField("C8", ref toolData.C8);
            wtDpGetField("C9", ref toolData.C9);
            wtDpGetField("C10", ref toolData.C10);
            wtDpGetField("C11", ref toolData.C11);
            wtDpGetField("C12", ref toolData.C12);
            wtDpGetField("C13", ref toolData.C13);
            wtDpGetField("C14", ref toolData.C14);
            wtDpGetField("C15", ref toolData.C15);
            wtDpGetField("ToolCMainArc", ref toolData.CMainArc);
            wtDpGetField("ToolCArc", ref toolData.CArc);
            wtDpGetField("RColl", ref toolData.RColl);
            wtDpGetField("CLength", ref toolData.CLength);

            wtDpGetField("g", ref toolData.g);
            wtDpGetField("ToolDA", ref toolData.Da);
            wtDpGetField("ToolLA", ref toolData.La);
            // v1 is read from the same column as CArc.
            wtDpGetField("ToolCArc", ref toolData.v1);
            wtDpGetField("v2", ref toolData.v2);
            wtDpGetField("CoolentType", ref toolData.CoolantType);
            wtDpGetField("MachineNr", ref toolData.MachNr);
            wtDpGetField("OldName", ref toolData.OldName);
            wtDpGetField("Drawing", ref toolData.Drawing);
            wtDpGetField("ClassNr", ref toolData.ClassNr);
            wtDpGetField("CoolentTypeName", ref toolData.CoolentTypeName);
            wtDpGetField("Weight", ref toolData.Weight);
            wtDpGetField("Xc", ref toolData.Xc);
            wtDpGetField("MSign", ref toolData.MSign);
            wtDpGetField("ReplacedBy", ref toolData.ReplacedBy);
            wtDpGetField("MDate", ref toolData.MDate);
            wtDpGetField("Orientation", ref toolData.Orientation);
            wtDpGetField("Size", ref toolData.Size);
            wtDpGetField("StockState", ref toolData.StockState);

            // The exported ID is the tool number as text, unless the application is set to use
            // alternative codes, in which case OldName is used.
            toolData.ID = toolData.Nr.ToString();
            if (WTCAMInterfaceApp.TIDType == ToolIDType.altCode) toolData.ID = toolData.OldName;

            #endregion 'Read parameters from ToolsTable'
            // TRelation stays unset when the machine lookup returns no value, and the T-number
            // fallback below then does not apply.
            SQL = "SELECT TRelation FROM Machines WHERE Nr = @MachNr";
            DataSet dsMch = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("MachNr", null, DbType.Int32, 0, toolData.MachNr) }).DataSet;
            if (WTDataProvider.GetFieldValue(dsMch, "TRelation") != null)
            {
                toolData.MachineTRelation = Convert.ToBoolean(WTDataProvider.GetFieldValue(dsMch, "TRelation"));
            }

            ////////////////////////////////////////////////////////////////////////////////
            // Get Tool Number From Table ToolList
            ////////////////////////////////////////////////////////////////////////////////
            DataSet dsTMch = new DataSet();

            // In list context the T-number and extra list data come from the ToolList entry, and
            // the machine name is the one passed in by generateList.
            if (!string.IsNullOrEmpty(listToolID))
            {
                QueryParametersDefinition qListID = new QueryParametersDefinition("ListID", null, DbType.Int32, 0, Convert.ToInt32(listToolID));
                SQL = "SELECT T, Station, Revolver, Orientation, [Size], S, D, H, D2, H2, D3, H3, Time, OperatingTime, Rem, How, ToolQuantity, Pos, Nr FROM ToolList WHERE Nr = @ListID";

                WTDataSet TLdataSet = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qListID });
                // A ToolList entry with an empty T column gives T-number 0.
                toolData.TNumber = dtSetField_int(TLdataSet.GetFieldValue("T"));
                toolData.Machine = listMachineName;

                ToolListTable = WTDataProvider.GetTable(TLdataSet);
                if (ToolListTable.Rows.Count > 0 && ToolListTable.Rows[0] != null)
                {
                    toolData.ToolList = new ToolListData(ToolListTable.Rows[0]);
                }
            }
            else
            {
                 // Outside a list, the T-number comes from the tool row. On a machine with
                 // TRelation set, a T-number of 0 is replaced by the tool number; for example,
                 // tool 1234 with T 0 gets T 1234.
                 wtDpGetField("TNumber", ref  toolData.TNumber);
                 if (toolData.MachineTRelation.HasValue && toolData.MachineTRelation.Value && toolData.TNumber == 0)
                 {
                     toolData.TNumber = Convert.ToInt32(toolData.Nr);
                 }
                SQL = "SELECT Machines.[Name] As MachineName FROM Machines WHERE Nr = @Nr";
                dsTMch = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("Nr", null, DbType.Int32, 0, toolData.MachNr) }).DataSet;
                toolData.Machine = dtSetField_string(WTDataProvider.GetFieldValue(dsTMch, "MachineName"));
            }

            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();

            // Transfer and user-model flags are kept per CAM; a tool with no CAMTools row for this
            // CAM counts as neither transferred nor user-modelled.
            toolData.Transferred = false;
            SQL = "SELECT Transferred, UserModel FROM CAMTools WHERE CamID = @CamID AND ToolNr = @toolID";
            DataSet ds = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qCamId, qToolID }).DataSet;

            if (ds.Tables[0].Rows.Count > 0)
            {
                toolData.Transferred = dtSetField_bool(WTDataProvider.GetFieldValue(ds, "Transferred"));
                toolData.UserModel = dtSetField_bool(WTDataProvider.GetFieldValue(ds, "UserModel"));
            }
            else
            {
                toolData.UserModel = false;
                toolData.Transferred = false;
            }

            // A shape is requested unless the tool has a user model, and only if it was not yet
            // transferred or the transferred flag is ignored. For example, not user-modelled and
            // transferred, without the ignore option, gives false.
            toolData.generateShape = !toolData.UserModel && (WTCAMInterfaceApp.Ignore_TransferredFlag || !toolData.Transferred);

            // Reads the cut data before the tool is added, so a cut-data dialog can appear for
            // every exported tool.
            generateCutData(ref toolData);

            WTTools.Add(toolData);
        }


        /// <summary>
        /// Loads one part by PartID into PartsTable and builds a Part from row 0; the class name
        /// comes through a LEFT JOIN, so a part without a class still loads.
        /// </summary>
        private Part GetPart(ToolParts tp)
        {
            string SQL = "SELECT Id, Descript, Design, DMC, DMNose, MID, Length, DMConflict, DMMin, DMMax, MatchM1, MatchMMode1, MatchSize1, CFreeArc, NeckDia, " +
                "UseLength, ZNose, Sort, CLength, CArc, CMainArc, CRadius, Sense, XInfluence, YInfluence, ZInfluence, UNr, CWidth, ZConflict, ZMin, ZMax, " +
                "MaskNr, MasksSubNr, ArcInfluence, ArcInfluenceX, ArcInfluenceZ, Standard, Classes.Name AS ClassName, NonMetric, DINNorm, ISONorm, SpinArc, SpinDir, " +
                "Clutch, Keyword, AddOn FROM Parts " +
                "LEFT JOIN Classes ON Classes.Nr = Parts.UClass " +
                "WHERE ID = @PartID";
            QueryParametersDefinition qPartID = new QueryParametersDefinition("PartID", null, DbType.Int32, 0, tp.PartID);

            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            PartsTable = WTDataProvider.GetTable(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qPartID }));
            return new Part(PartsTable.Rows[0]);
        }

        /// <summary>
        /// Adds the tool's cut data. Without cut-data selection every row is added. With selection,
        /// the export mode decides the filter: Tool uses the user's last selection, List prefers
        /// the remembered material over the list's own, and Machine uses only the remembered
        /// material, so a first tool gets the dialog. A tool with no cut data gets nothing.
        /// </summary>
        private void generateCutData(ref toolDataContainer toolData)
        {
            Dictionary<int, cutDataContainer> cutData = GetToolCutData(toolData.Nr);
            if (WTCAMInterfaceApp.SelectCutData)
            {
                int? mNr = null;
                int? mcNr = null;

                if (cutData.Count > 0)
                {
                    switch (WTCAMInterfaceApp.ExportAs)
                    {
                        case ExportType.Tool:
                            selectToolCutData(toolData, cutData);
                            break;
                        case ExportType.List:
                            // For example, with no remembered material (_MatNr null or 0) the
                            // material number of the current tool list is used.
                            mNr = ((_MatNr.HasValue && _MatNr.Value > 0) ? _MatNr.Value : ToolList.MaterialNr);
                            mcNr = (_MatClassNr > 0) ? _MatClassNr : ToolList.MatClassNr;
                            selectCutData(toolData, cutData, mNr, mcNr);
                            break;
                        case ExportType.Machine:
                            if (_MatNr.HasValue && _MatNr.Value > 0)
                                mNr = _MatNr.Value;
                            if (_MatClassNr > 0)
                                mcNr = _MatClassNr;

                            selectCutData(toolData, cutData, mNr, mcNr);
                            break;
                        default:
                            toolData.cutData.AddRange(cutData.Values);
                            break;
                    }
                }
            }
            else
            {
                toolData.cutData.AddRange(cutData.Values);
            }
        }

        /// <summary>
        /// Returns all cut data of a tool keyed by CutData.Nr, with material, class, coolant and
        /// type-of-cut details joined in; an empty dictionary means the tool has none.
        /// </summary>
        protected Dictionary<int, cutDataContainer> GetToolCutData(long ToolNr)
        {

            string SQL = "";
            Dictionary<int, cutDataContainer> cutData = new Dictionary<int, cutDataContainer>();

            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();

            SQL = "SELECT CutData.MatClassNr, Materials.Nr AS MaterialNr, Materials.Description AS Description, Materials.Quality AS Quality, Materials.StNr, CutData.ap, CutData.ae, CutData.S, CutData.F, CutData.Vc, CutData.fz, CutData.Rem, CutData.Metric, CutData.CoolentType AS CoolentTypeNr, CoolentTypes.CoolentType AS CT, CutData.Nr, MatClasses.DMC, MatClasses.Description AS MatClassDescription, MatClasses.Quality AS MatClassQuality, MatGroups2.MatGroup1Nr, TypeOfCut.Nr AS TypeOfCutNr, TypeOfCut.TypeOfCut, CutData.DM FROM MatGroups2 INNER JOIN (Materials RIGHT JOIN (MatClasses INNER JOIN (TypeOfCut RIGHT JOIN (CoolentTypes RIGHT JOIN CutData ON CoolentTypes.Nr = CutData.CoolentType) ON TypeOfCut.Nr = CutData.TypeOfCut) ON MatClasses.Nr = CutData.MatClassNr) ON Materials.Nr = CutData.MaterialNr) ON MatGroups2.Nr = MatClasses.MatGroup2Nr WHERE (((CutData.ToolNr)=@toolID)) ORDER BY CutData.Nr;";
            QueryParametersDefinition[] param = new QueryParametersDefinition[] { new QueryParametersDefinition("toolID", null, DbType.Int32, 0, ToolNr)};
            WTDataSet wtDataSet = wtDP.OpenDataset(SQL, param);
            foreach (DataRow dr in wtDataSet.DefaultTable.Rows)
            {
                cutData.Add(Convert.ToInt32(dr["Nr"]), new cutDataContainer(dr));
            }
            return cutData;
        }

        /// <summary>
        /// Shows the cut-data form for the tool on a separate thread and blocks until that thread
        /// ends. On OK it returns the number left in TempSettings.ActiveCutDataNrT; on cancel, or
        /// when no number is set, it returns 0. Callers treat a number not in their dictionary as
        /// no selection. An exception inside the thread is stored and thrown again on the calling
        /// thread.
        /// </summary>
        private int ShowCutDataSelection(long ToolNr)
        {
            int selectedCutData = 0;
            GalviDex.Platform.WTEntities.Tool myTool = new GalviDex.Platform.WTEntities.Tool(wtDP, ToolNr);
            myTool.FillData(false);

            Exception cutDataEx = null;
            
            Thread CuttingDataThread = new Thread(delegate(object wtEntity)
                 {
                     try
                     {
                         CuttingDataForm CuttingDataF = new CuttingDataForm((GalviDex.Platform.WTEntities.WTEntity)wtEntity, true);

                         if (CuttingDataF.ShowDialog() == DialogResult.OK)
                         {
                             try
                             {
                                 // The form reports its choice only through the shared
                                 // TempSettings instance; callers preload the same property to
                                 // preselect a row.
                                 selectedCutData = ((GalviDex.Base.TempSettings.GetInstance().ActiveCutDataNrT.HasValue)
                                     ? GalviDex.Base.TempSettings.GetInstance().ActiveCutDataNrT.Value : 0);
                             }
                             catch
                             {
                                 selectedCutData = 0;
                             }
                         }
                         CuttingDataF.Close();
                         CuttingDataF.Dispose();
                         CuttingDataF = null;
                     }
                     catch (Exception ex)
                     {
                         cutDataEx = ex;
                     }

                 });

            CuttingDataThread.Start(myTool);
            CuttingDataThread.Join();

            if (cutDataEx != null) throw cutDataEx;

            return selectedCutData;
        }

        /// <summary>
        /// With no positive material or class number, the user picks from a dialog, and the choice
        /// is remembered both statically and in the user selections. Otherwise rows matching
        /// material and class are taken, falling back to rows matching the class alone. A CAM that
        /// holds one cut-data set gets a preselected dialog when there are several matches;
        /// otherwise all matches are added. With no match at all, the dialog is shown.
        /// </summary>
        private void selectCutData(toolDataContainer toolData, Dictionary<int, cutDataContainer> cutData, int? MatNr, int? MatClassNr)
        {
            int CutDataNr = 0;
            cutDataContainer cutDataContainer;

            if (!(MatNr.HasValue && MatNr.Value > 0 || MatClassNr.HasValue && MatClassNr.Value > 0))
            {
                CutDataNr = ShowCutDataSelection(toolData.Nr);
                if (cutData.TryGetValue(CutDataNr, out cutDataContainer))
                {
                    // Only this branch updates the static material, so later tools in the same run
                    // skip the unfiltered dialog.
                    _MatNr = cutDataContainer.MatNr;
                    _MatClassNr = cutDataContainer.MatClass;
                    saveMatSelections(cutDataContainer);
                    toolData.cutData.Add(cutDataContainer);
                }
                return;
            }

            List<cutDataContainer> cutDataContainers = new List<cutDataContainer>(cutData.Values);
            List<cutDataContainer> MatNrList = cutDataContainers.FindAll(delegate(cutDataContainer cd)
            {
                // Without a class number nothing matches, even when the material number matches.
                return ((cd.MatNr == MatNr) && (cd.MatClass == MatClassNr.GetValueOrDefault ()) && MatClassNr.HasValue);
            });

            if (MatNrList.Count == 0)
            {
                MatNrList = cutDataContainers.FindAll(delegate(cutDataContainer cd)
                {
                    return ((cd.MatClass == MatClassNr.GetValueOrDefault ()) && MatClassNr.HasValue);
                });
            }
            
            if (MatNrList.Count > 0)
            {
                // For example, with one cut-data set per CAM tool and three matches, the first
                // match is preselected and the user confirms or changes it; with exactly one match
                // it is added directly.
                if (NumOfCutDataInCAMTool == 1 && MatNrList.Count > NumOfCutDataInCAMTool)
                {
                    GalviDex.Base.TempSettings.GetInstance().ActiveCutDataNrT = MatNrList[0].Nr;
                    CutDataNr = ShowCutDataSelection(toolData.Nr);
                    if (cutData.TryGetValue(CutDataNr, out cutDataContainer))
                    {
                        toolData.cutData.Add(cutDataContainer);
                        saveMatSelections(cutDataContainer);
                    }
                }
                else
                {
                    toolData.cutData.AddRange(MatNrList);
                }
            }
            else
            {
                CutDataNr = ShowCutDataSelection(toolData.Nr);
                if (cutData.TryGetValue(CutDataNr, out cutDataContainer))
                {
                    toolData.cutData.Add(cutDataContainer);
                    saveMatSelections(cutDataContainer);
                }
            }

        }

        /// <summary>
        /// Preselects a cut-data row for the user's last material and class (0 when unset), falling
        /// back to class only and then to the tool's first cut-data row, and always shows the
        /// dialog. The caller only gets here when the dictionary is non-empty, so index 0 exists.
        /// </summary>
        private void selectToolCutData(toolDataContainer toolData, Dictionary<int, cutDataContainer> cutData)
        {
            int MatNr = (GalviDex.Base.AppUserSelections.GetInstance().SelMaterialNr.HasValue) ? GalviDex.Base.AppUserSelections.GetInstance().SelMaterialNr.Value : 0;
            int MatClassNr = (GalviDex.Base.AppUserSelections.GetInstance().SelMatClassNr.HasValue) ? GalviDex.Base.AppUserSelections.GetInstance().SelMatClassNr.Value : 0;

            int CutDataNr = 0;

            List<cutDataContainer> cutDataContainers = new List<cutDataContainer>(cutData.Values);
            List<cutDataContainer> MatNrList = cutDataContainers.FindAll(delegate(cutDataContainer cd)
            {
                return ((cd.MatNr == MatNr) && (cd.MatClass == MatClassNr));
            });

            if (MatNrList.Count == 0)
            {
                MatNrList = cutDataContainers.FindAll(delegate(cutDataContainer cd)
                {
                    return (cd.MatClass == MatClassNr);
                });
            }

            GalviDex.Base.TempSettings.GetInstance().ActiveCutDataNrT = (MatNrList.Count > 0) ? MatNrList[0].Nr : cutDataContainers[0].Nr;
            CutDataNr = ShowCutDataSelection(toolData.Nr);
            cutDataContainer cutDataContainer;
            if (cutData.TryGetValue(CutDataNr, out cutDataContainer))
            {
                toolData.cutData.Add(cutDataContainer);
                saveMatSelections(cutDataContainer);
            }
        }

        /// <summary>
        /// Writes to the shared user-selection instance, which selectToolCutData reads to preselect
        /// the next tool.
        /// </summary>
        private void saveMatSelections(cutDataContainer cdc)
        {
            GalviDex.Base.AppUserSelections.GetInstance().SelMaterialNr = cdc.MatNr;
            GalviDex.Base.AppUserSelections.GetInstance().SelMatClassNr = cdc.MatClass;
        }

        /// <summary>
        /// Checks that the list exists, then loads its header into ToolList before generating any
        /// tool, since the List mode of generateCutData reads ToolList. Each ToolList entry is
        /// passed to generateTool with the list ident, the machine name and the entry's own Nr, in
        /// Pos then ToolNr order. A tool listed twice is generated twice.
        /// </summary>
        public virtual void generateList(string listID)
        {
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();

            if (wtDP.OpenDataset("SELECT Nr FROM ToolLists WHERE Nr = @listID", new QueryParametersDefinition[] { new QueryParametersDefinition("listID", null, DbType.Int32, 0, listID) }).DefaultTable.Rows.Count == 0)
            {
                throw new WTException(string.Format("Tool list Nr. {0} doesn't exist in LanriNor database.", listID));
            }

            String SQL = "SELECT Nr, ToolNr FROM ToolList WHERE ToolListNr = @listID ORDER BY Pos, ToolNr;";
            DataTable dt = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("listID", null, DbType.Int32, 0, listID) }).DefaultTable;

            QueryParametersDefinition qListID = new QueryParametersDefinition("Nr", null, DbType.Int32, 0, Convert.ToInt32(listID));
            SQL = "SELECT Nr, Ident, Descript, GDate, MDate, GSign, MSign, MachineNr, MatClassNr, MaterialNr, [Order], Who, NCP,Rem, TDate, FileName, InfoLink, IsJobToolList FROM ToolLists WHERE Nr = @Nr";
            DataTable dtTl = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { qListID }).DefaultTable;
            // Row 0 exists because the existence check above already found this list number.
            ToolList = new toolListDataContainer(dtTl.Rows[0]);
			
            SQL = "SELECT Machines.Name AS MachineName FROM Machines INNER JOIN ToolLists ON Machines.Nr = ToolLists.MachineNr WHERE (((ToolLists.Nr)=@listID));";
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            string Machine = dtSetField_string(WTDataProvider.GetFieldValue(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("listID", null, DbType.Int32, 0, listID) }).DefaultTable.DataSet, "MachineName"));

            foreach (DataRow dr in dt.Rows)
            {
                //TLID here is the reference in the table Toollist for ToolNr
                generateTool(dr["ToolNr"].ToString(), ToolList.Ident, Machine, dr["Nr"].ToString());
            }
        }

        /// <summary>
        /// Resolves a list ident to its number and exports it; if several lists share the ident,
        /// the first row returned is used.
        /// </summary>
        public virtual void generateListByIdent(string listIdent)
        {
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();

            DataTable dt = wtDP.OpenDataset("SELECT Nr FROM ToolLists WHERE Ident = @Ident", new QueryParametersDefinition[] { new QueryParametersDefinition("Ident", null, DbType.String, 0, listIdent) }).DefaultTable;
            if (dt.Rows.Count == 0)
            {
                throw new WTException(string.Format("Tool list with name '{0}' doesn't exist in LanriNor database.", listIdent));
            }

            generateList(dt.Rows[0]["Nr"].ToString());
        }

        /// <summary>
        /// Checks that the machine exists and throws WTException if not, then exports all its
        /// tools.
        /// </summary>
        public virtual void generateMachine(string machineID)
        {
            if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
            string SQL = "SELECT Nr FROM Machines WHERE Nr = @machineID";

            using (DataTable dt = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("machineID", null, DbType.Int32, 0, machineID) }).DefaultTable)
            {
                if (dt.Rows.Count == 0)
                {
                    throw new WTException(string.Format("Machine Nr. {0} doesn't exist in LanriNor database.", machineID));
                }
            }
            GenerateMachineDirect(machineID);
        }

        /// <summary>
        /// Exports every tool whose MachineNr matches, in tool-number order, through the public
        /// generateTool, so each T-number comes from the tool row; there is no existence check
        /// here.
        /// </summary>
        protected void GenerateMachineDirect(string machineID)
        {
            String SQL = "SELECT Nr as ToolNr FROM Tools WHERE MachineNr = @machineID ORDER BY Nr;";

            DataTable dt = wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("machineID", null, DbType.Int32, 0, machineID) }).DefaultTable;

            foreach (DataRow dr in dt.Rows)
            {
                generateTool(dr["ToolNr"].ToString());
            }
        }

        /// <summary>
        /// Subclasses override this to accept extra command-line switches; returning false means
        /// none were handled.
        /// </summary>
        public virtual bool HandleNonStandardArgs(string[] cmdArgs)
        {
            return false;
        }

        /// <summary>
        /// Requests DXF shape files; generateGeo requests geo files through the same worker path.
        /// </summary>
        public virtual void generateShapes()
        {
            startShapeBW(true);
        }
        public virtual void generateGeo()
        {
            startShapeBW(false);
        }

        /// <summary>
        /// Chooses between one program call per tool (with progress and cancel) and a single call
        /// that covers the whole tool, list or machine. In the per-tool mode the progress dialog
        /// blocks this thread until the worker closes it or the user cancels. In the single-call
        /// mode this returns at once, and callers wait on WaitForShape.
        /// </summary>
        private void startShapeBW(bool GenerateDXF)
        {
            // The short-circuit means the shape program's version is read only when the
            // old-parameter flag is off; reading it throws if the file is missing.
            bool ShapeWithoutListMachineParam = IFDataGenerator.UseOldWTShapeParameters || !CheckShapeExeVersion();
            WaitForShape = new ManualResetEvent(false);

            bwgs.DoWork += delegate(object s, DoWorkEventArgs e)
            {
                GenerateShapes(GenerateDXF, ShapeWithoutListMachineParam);
            };

            if (ShapeWithoutListMachineParam)
            {
                bwgs.ProgressChanged += new ProgressChangedEventHandler(bwgs_ProgressChanged);
                bwgs.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwgs_RunWorkerCompleted);
            }

            bwgs.WorkerReportsProgress = ShapeWithoutListMachineParam;
            bwgs.WorkerSupportsCancellation = ShapeWithoutListMachineParam;
            bwgs.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwgs_RunWorkerCompleted);

            bwgs.RunWorkerAsync(GenerateDXF);

            // Cancel only requests cancellation; GenerateShapes reacts by ending the whole process
            // with exit code 1.
            if (ShapeWithoutListMachineParam && IFDataGenerator.sprog.ShowDialog() == DialogResult.Cancel)
            {
                bwgs.CancelAsync();
            }
        }

        /// <summary>
        /// Throws if the shape program is missing or carries a 0.0.0 file version; otherwise it
        /// reports whether the single-call switches can be used.
        /// </summary>
        private bool CheckShapeExeVersion()
        {
            if (!File.Exists(ShapeExePath)) throw new Exception("File not found:\n" + ShapeExePath);

            FileVersionInfo vi = FileVersionInfo.GetVersionInfo(ShapeExePath);
            if (vi.FileMajorPart == 0 && vi.FileMinorPart == 0 && vi.FileBuildPart == 0)
                throw new Exception("Version nr. of shape module not found in:\n" + ShapeExePath);

            // Packs the file version into one number, e.g. 3.0.1 gives 3*100 + 0*10 + 1 = 301 and
            // 2.9.9 gives 299. Versions that score 301 or more get the /L, /M and /CAMID switches;
            // below that, shapes are made one tool at a time with /T.
            return (vi.FileMajorPart * 100 + vi.FileMinorPart * 10 + vi.FileBuildPart >= 301);
        }

        /// <summary>
        /// Closes the progress dialog; on a worker error it shows the message with its stack trace
        /// and ends the process with exit code 2.
        /// </summary>
        void bwgs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IFDataGenerator.sprog.Close();
            if (e.Error != null)
            {
                System.Windows.Forms.MessageBox.Show("Error while creating tool assembly shapes:\n" + e.Error.Message + "\n" + e.Error.StackTrace,
                    Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                Environment.Exit(2);
            }
        }

        private void bwgs_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Receives values from 0 to 100 from the per-tool loop in GenerateShapes.
            IFDataGenerator.sprog.pbar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs the shape program in the models folder to write &lt;tool number&gt;.dxf or .geo
        /// files, then records every file that now exists in CAMtools. The finally block signals
        /// WaitForShape even when starting the program throws.
        /// </summary>
        private void GenerateShapes(bool GenerateDXF, bool ShapeWithoutListMachineParam)
        {
            string ext = (GenerateDXF) ? "dxf" : "geo";
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = ShapeExePath;
            psi.WorkingDirectory = IFDataGenerator.UserModelsPath;
            // The folder goes in quotes, so a path with spaces stays one argument; trailing
            // backslashes are doubled, so they don't escape the closing quote.
            string modelsArg = "\"" + System.Text.RegularExpressions.Regex.Replace(UserModelsPath, @"\\+$", "$0$0") + "\"";

            try
            {
                if (ShapeWithoutListMachineParam)
                {// OBRETIX!NC still did not support switches /L and /M
                    int p = 0;

                    foreach (toolDataContainer td in WTTools)
                    {
                        // Exits the whole process at once, so WaitForShape and the CAMtools
                        // records for the remaining tools are left as they are.
                        if (bwgs.CancellationPending) Environment.Exit(1);
                        string shapePath = Path.Combine(IFDataGenerator.UserModelsPath, td.Nr.ToString() + "." + ext);
                        // A tool is redrawn when it asked for a shape, or when its file is missing
                        // even though it did not ask for one.
                        if (td.generateShape || !File.Exists(shapePath))
                        {
                            // For example, tool 42 in geo mode gives "/T 42 /GEO /P " followed by
                            // the quoted models folder; each call is waited on for at most ten
                            // seconds.
                            psi.Arguments = "/T " + td.Nr + " /" + ext.ToUpperInvariant() + " /P " + modelsArg;
                            using (Process shape = Process.Start(psi))
                                shape.WaitForExit(10000);
                        }
                        // Called for every tool, but it records only when the shape file exists.
                        UpdateCAMToolsTable(shapePath, td.Nr);
                        p++;
                        // For example, after the third of four tools this reports 75.
                        bwgs.ReportProgress((int)((p / (double)WTTools.Count) * 100));
                    }
                    return;
                }

                // The single call covers the whole tool, list or machine that was exported; /ITF
                // passes on the option to ignore the transferred flag.
                switch (WTCAMInterfaceApp.ExportAs)
                {
                    case ExportType.Tool:
                        psi.Arguments = "/T " + WTCAMInterfaceApp.parsedArgs.tool;
                        break;
                    case ExportType.List:
                        psi.Arguments = "/L " + ToolList.Nr;
                        break;
                    case ExportType.Machine:
                        psi.Arguments = "/M " + WTCAMInterfaceApp.parsedArgs.machine;
                        break;
                }
                psi.Arguments += " /" + ext.ToUpperInvariant() + " /P " + modelsArg + " /SHOWPROGRESS" + (WTCAMInterfaceApp.Ignore_TransferredFlag ? " /ITF" : "");
                psi.Arguments += " /CAMID " + CAMID;

                // No timeout here: the worker waits until the shape program ends.
                using (Process shape = Process.Start(psi))
                    shape.WaitForExit();

                foreach (toolDataContainer td in WTTools)
                {
                    UpdateCAMToolsTable(Path.Combine(UserModelsPath, td.Nr.ToString() + "." + ext), td.Nr);
                }
            }
            finally { WaitForShape.Set(); }
        }

        /// <summary>
        /// Marks a tool as transferred for this CAM only when its shape file exists, updating the
        /// CAMtools row if there is one and inserting it otherwise.
        /// </summary>
        private void UpdateCAMToolsTable(string ShapeFilePath, long ToolNr)
        {
            if (File.Exists(ShapeFilePath))
            {
                string SQL = "SELECT Count(*) as inCAMtools FROM CAMtools WHERE ToolNr = @toolID AND CamID = @CAMID";
                if (!wtDP.IsConnectionActive) wtDP.OpenConnection();

                int cnt = (int)WTDataProvider.GetFieldValue(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] {
                    new QueryParametersDefinition("toolID", null, DbType.Int32, 0, ToolNr),
                    new QueryParametersDefinition("CAMID", null, DbType.Int32, 0, CAMID) }).DataSet, "inCAMtools");

                if (cnt > 0)
                {
                    SQL = "UPDATE CAMtools SET CAMtools.Transferred = 1 WHERE CAMtools.ToolNr = @toolID AND CAMtools.CAMID = @CAMID;";
                    if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
                }
                else
                {
                    SQL = "INSERT INTO CAMtools (ToolNr, CamID, Transferred) VALUES (@toolID, @CAMID, 1);";
                    if (!wtDP.IsConnectionActive) wtDP.OpenConnection();
                }
                wtDP.ExecuteNonQuery(SQL, new string[] { "toolID", "CAMID" }, new object[] { ToolNr, CAMID });
            }
        }

        /// <summary>
        /// Same lookup with the class-configuration dialog allowed.
        /// </summary>
        protected CAMTool GetCAMToolType(toolDataContainer td)
        {
            return GetCAMToolType(td, false);
        }

        /// <summary>
        /// Finds the CAM tool type for a tool's class style. The first declared type whose
        /// '|'-separated old names contain the style (case-insensitive), or whose StyleId equals it
        /// exactly, is cloned. An old-name match, or no match, opens the style selector unless that
        /// is suppressed. A returned type is never the ignore style "00".
        /// </summary>
        protected CAMTool GetCAMToolType(toolDataContainer td, bool IgnoreClassConfig)
        {
            CAMTool result = null;
            bool found = false;
            CAMTool oldCAMTool = null;

            // Returns null before any lookup when no types are declared or the tool's style is the
            // ignore style.
            if (CAMToolTypes.Count == 0 || td.ToolStyle.Equals("00")) return null;

            foreach (CAMTool ct in CAMToolTypes)
            {
                List<string> oldCT = new List<string>(ct.OldStyleToolType.Split(new char[] { '|' }));
                // Within each type, old names are tested before StyleId; the loop stops at the
                // first type that matches either way.
                if (oldCT.Exists(delegate(string s) { return s.Equals(td.ToolStyle, StringComparison.InvariantCultureIgnoreCase); }))
                {
                    found = true;
                    oldCAMTool = (CAMTool)ct.Clone();
                    break;
                }
                else if (ct.StyleId == td.ToolStyle)
                {
                    result = (CAMTool)ct.Clone();
                    break;
                }
            }

            // The dialog is shown when nothing matched, or when only an old name matched, so the
            // user confirms the new type; the old match is passed in as the suggestion.
            if (((result == null) || found) && !IgnoreClassConfig && !WTCAMInterfaceApp.Quiet)
            {
                StyleSelector ss = new StyleSelector(CAMToolTypes, td, oldCAMTool);
                ss.store = store;
                if (ss.ShowDialog() == DialogResult.OK)
                {
                    result = (CAMTool)ss.SelectedToolType.Clone();
                    // With "store" checked and a known class, the choice is written into the class
                    // comment, and all tools already collected from that class get the new style.
                    if (ss.store && td.ClassNr.HasValue)
                    {
                        string classCfg = " /" + CAMTag + result.StyleId;
                        string SQL = "SELECT Classes.Comment FROM Classes WHERE Classes.Nr = @ClassNr;";
                        // Comments over 255 characters only raise a warning; the update below
                        // still runs.
                        if ((WTDataProvider.GetFieldValue(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("@ClassNr", null, DbType.Int32, 0, td.ClassNr) }).DataSet, "Comment").ToString().Length > 255) 
                            && !WTCAMInterfaceApp.Quiet)
                            System.Windows.Forms.MessageBox.Show(string.Format("Too many Settings defined in Class {0}", td.ClassNr), WTCAMInterfaceApp.AppBaseName,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        string[] oldCCfg = WTDataProvider.GetFieldValue(wtDP.OpenDataset(SQL, new QueryParametersDefinition[] { new QueryParametersDefinition("@ClassNr", null, DbType.Int32, 0, td.ClassNr) }).DataSet, "Comment").ToString().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        string NewCCfg = "";
                        string cfPar = "";
                        // Keeps every setting that does not belong to this CAM's tag. For example,
                        // "/XY05 /AB12" with tag AB and new style 07 becomes "/XY05 /AB07".
                        foreach (string cp in oldCCfg)
                        {
                            cfPar = cp.Trim();
                            if (!string.IsNullOrEmpty(cfPar) && !cfPar.StartsWith(CAMTag, StringComparison.InvariantCultureIgnoreCase))
                            {
                                NewCCfg += " /" + cfPar;
                            }
                        }
                        NewCCfg = NewCCfg.Trim();
                        foreach (toolDataContainer other in WTTools)
                        {
                            if (other.ClassNr == td.ClassNr)
                            {
                                other.ToolStyle = result.StyleId;
                            }
                        }

                        SQL = "UPDATE Classes SET Classes.Comment = @NewClass WHERE Classes.Nr = @ClassNr;";
                        wtDP.ExecuteNonQuery(SQL,new string[]{"@NewClass","@ClassNr"}, new object[]{NewCCfg + classCfg, td.ClassNr});
                    }

                    // The dialog's "store" state becomes the default for the next dialog.
                    IFDataGenerator.store = ss.store;
                }
                else
                {
                    // Cancelling the dialog gives no type for this tool.
                    return null;
                }
            }

            // A normal match wins over an old-name match, and choosing the ignore style in the
            // dialog yields null.
            if (result != null && !result.StyleId.Equals("00")) return result;
            if (oldCAMTool != null && !oldCAMTool.StyleId.Equals("00")) return oldCAMTool;

            return null;
        }

        #region Subclasses

        /// <summary>
        /// Type with style "00", the value generateTool and GetCAMToolType treat as "do not
        /// export"; its ToolType text "Ignore" is what ToString shows, for example in the style
        /// selector.
        /// </summary>
        public class Ignore : IFDataGenerator.CAMTool
        {
            public override string StyleId
            {
                get { return "00"; }
            }

            public override string ToolType
            {
                get { return "Ignore"; }
            }
        }

        /// <summary>
        /// Base for the CAM tool types a subclass declares: StyleId is compared with a tool's class
        /// style, and OldStyleToolType holds '|'-separated alternative names, which default to
        /// ToolType.
        /// </summary>
        public abstract class CAMTool : ICloneable
        {
            public abstract string StyleId
            { get; }

            public abstract string ToolType
            { get; }

            public virtual string OldStyleToolType
            {
                get { return ToolType; }
            }

            /// <summary>
            /// The tool this type was bound to through SetToolData.
            /// </summary>
            protected toolDataContainer Tools;

            public override string ToString()
            {
                return this.ToolType;
            }

            public virtual void SetToolData(toolDataContainer td)
            {
                Tools = td;
            }

            /// <summary>
            /// MemberwiseClone is shallow, so a clone shares the Tools reference until SetToolData
            /// is called on it.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }

        #endregion Subclasses
    }
}
