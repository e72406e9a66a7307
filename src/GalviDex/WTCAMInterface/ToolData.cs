using System;
using System.Collections.Generic;
using System.Data;

namespace GalviDex.WTCAMInterface
{
    /// <summary>
    /// One tool assembly to export, filled by IFDataGenerator.generateTool from the Tools row, its
    /// parts and its cutting data. Public fields, because the generator fills them by ref.
    /// </summary>
    public class toolDataContainer
    {
        public long Nr;
        public string ID;
        public int TNumber;
        public string Machine;
        public int MachNr;
        public bool? MachineTRelation;
        /// <summary>The NX class from the class comment ("/UG&lt;StyleId&gt;"); empty when none is set.</summary>
        public string ToolStyle = "";
        public string Design, Descript, Sort, ClassesName, OldName, Drawing, CoolentTypeName, MSign, Size;
        public double DMC, CRadius, LColl, Length, X1, Z1, Width, CWidth, p, Dp, CMainArc, CArc, RColl, CLength,
            Da, La, v1, v2, Weight, Xc, g, Teeth;
        public int Sense, MaskNr, Orientation;
        public bool Coolent, CenterC, NonMetric;
        public string C1, C2, C3, C4, C5, C6, C7, C8, C9, C10, C11, C12, C13, C14, C15;
        public int? CoolantType, ClassNr, ReplacedBy, StockState;
        public DateTime MDate;
        /// <summary>The tool list entry, when the tool is exported as part of a tool list.</summary>
        public ToolListData ToolList;
        public bool Transferred, UserModel, generateShape, IsMonoBlockTool;
        public List<cutDataContainer> cutData = new List<cutDataContainer>();
        /// <summary>The parts in ascending Pos.</summary>
        public List<ToolParts> PartsArray = new List<ToolParts>();
        /// <summary>The parts in descending Pos.</summary>
        public LinkedList<Part> Parts = new LinkedList<Part>();
        public MeasurePoint MeasurePoint;
        public Part PartNG, PartCut, PartHold;
        public double sumarcinfl, sumarcinflX, sumarcinflY, sumarcinflZ, ToolShiftX, ToolShiftY, ToolShiftZ, SumArcInfluence;
    }

    /// <summary>
    /// A part of the tool assembly: a row of the Parts query in IFDataGenerator.GetPart.
    /// </summary>
    public class Part
    {
        public int ID;
        /// <summary>The tool's ToolParts entry of this part, set by the caller.</summary>
        public ToolParts ToolPart;
        public int MaskNr, MasksSubNr;
        public bool Clutch, Standard;
        public double ArcInfluence, ArcInfluenceX, ArcInfluenceZ, XInfluence, YInfluence, ZInfluence, CArc, CFreeArc,
            CLength, CMainArc, CRadius, CWidth, DMC, DMConflict, DMNose, Length, MatchM1, MatchSize1, NeckDia,
            UseLength, ZConflict, ZNose;

        public Part(DataRow dr)
        {
            ID = IFDataGenerator.dtSetField_int(dr["ID"]);
            MaskNr = IFDataGenerator.dtSetField_int(dr["MaskNr"]);
            MasksSubNr = IFDataGenerator.dtSetField_int(dr["MasksSubNr"]);
            Clutch = IFDataGenerator.dtSetField_bool(dr["Clutch"]);
            Standard = IFDataGenerator.dtSetField_bool(dr["Standard"]);
            ArcInfluence = IFDataGenerator.dtSetField_double(dr["ArcInfluence"]);
            ArcInfluenceX = IFDataGenerator.dtSetField_double(dr["ArcInfluenceX"]);
            ArcInfluenceZ = IFDataGenerator.dtSetField_double(dr["ArcInfluenceZ"]);
            XInfluence = IFDataGenerator.dtSetField_double(dr["XInfluence"]);
            YInfluence = IFDataGenerator.dtSetField_double(dr["YInfluence"]);
            ZInfluence = IFDataGenerator.dtSetField_double(dr["ZInfluence"]);
            CArc = IFDataGenerator.dtSetField_double(dr["CArc"]);
            CFreeArc = IFDataGenerator.dtSetField_double(dr["CFreeArc"]);
            CLength = IFDataGenerator.dtSetField_double(dr["CLength"]);
            CMainArc = IFDataGenerator.dtSetField_double(dr["CMainArc"]);
            CRadius = IFDataGenerator.dtSetField_double(dr["CRadius"]);
            CWidth = IFDataGenerator.dtSetField_double(dr["CWidth"]);
            DMC = IFDataGenerator.dtSetField_double(dr["DMC"]);
            DMConflict = IFDataGenerator.dtSetField_double(dr["DMConflict"]);
            DMNose = IFDataGenerator.dtSetField_double(dr["DMNose"]);
            Length = IFDataGenerator.dtSetField_double(dr["Length"]);
            MatchM1 = IFDataGenerator.dtSetField_double(dr["MatchM1"]);
            MatchSize1 = IFDataGenerator.dtSetField_double(dr["MatchSize1"]);
            NeckDia = IFDataGenerator.dtSetField_double(dr["NeckDia"]);
            UseLength = IFDataGenerator.dtSetField_double(dr["UseLength"]);
            ZConflict = IFDataGenerator.dtSetField_double(dr["ZConflict"]);
            ZNose = IFDataGenerator.dtSetField_double(dr["ZNose"]);
        }

        internal static int? ToNullableInt(object rowField)
        {
            return rowField == DBNull.Value ? (int?)null : Convert.ToInt32(rowField);
        }
    }

    /// <summary>
    /// A ToolParts entry of the tool with its part's flags and sizes: a row of the tool's parts
    /// query. A null adjustment value means the part's own value applies.
    /// </summary>
    public class ToolParts
    {
        public int Pos, PartID, MaskNr;
        public bool NG, Cutter, Adapter;
        public double? AdjArcVal, AdjXVal, AdjZVal, AdjDMVal;
        public double DMC, ZConflict, ZInfluence;

        public ToolParts(DataRow dr)
        {
            Pos = IFDataGenerator.dtSetField_int(dr["Pos"]);
            PartID = IFDataGenerator.dtSetField_int(dr["PartID"]);
            MaskNr = IFDataGenerator.dtSetField_int(dr["MaskNr"]);
            NG = IFDataGenerator.dtSetField_bool(dr["NG"]);
            Cutter = IFDataGenerator.dtSetField_bool(dr["Cutter"]);
            Adapter = IFDataGenerator.dtSetField_bool(dr["Adapter"]);
            AdjArcVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjArcVal"]);
            AdjXVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjXVal"]);
            AdjZVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjZVal"]);
            AdjDMVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjDMVal"]);
            DMC = IFDataGenerator.dtSetField_double(dr["DMC"]);
            ZConflict = IFDataGenerator.dtSetField_double(dr["ZConflict"]);
            ZInfluence = IFDataGenerator.dtSetField_double(dr["ZInfluence"]);
        }
    }

    /// <summary>
    /// The measure point of a tool (its highest measure-point part): position and adjustments.
    /// </summary>
    public class MeasurePoint
    {
        public int Pos;
        public double? AdjDMVal, AdjZVal;

        public MeasurePoint(DataRow dr)
        {
            Pos = IFDataGenerator.dtSetField_int(dr["Pos"]);
            AdjDMVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjDMVal"]);
            AdjZVal = IFDataGenerator.dtSetField_nullableDouble(dr["AdjZVal"]);
        }
    }

    /// <summary>
    /// A cutting data record of the tool with its material (if any) and material class.
    /// </summary>
    public class cutDataContainer
    {
        public int Nr;
        public int? MatNr;
        public int MatClass;
        public double ap, Vc, fz;
        public string DMC, MatClassDesc, MatClassQuality;

        public cutDataContainer(DataRow dr)
        {
            Nr = IFDataGenerator.dtSetField_int(dr["Nr"]);
            MatNr = Part.ToNullableInt(dr["MaterialNr"]);
            MatClass = IFDataGenerator.dtSetField_int(dr["MatClassNr"]);
            ap = IFDataGenerator.dtSetField_double(dr["ap"]);
            Vc = IFDataGenerator.dtSetField_double(dr["Vc"]);
            fz = IFDataGenerator.dtSetField_double(dr["fz"]);
            DMC = IFDataGenerator.dtSetField_string(dr["DMC"]);
            MatClassDesc = IFDataGenerator.dtSetField_string(dr["MatClassDescription"]);
            MatClassQuality = IFDataGenerator.dtSetField_string(dr["MatClassQuality"]);
        }
    }

    /// <summary>
    /// The exported tool list (a ToolLists row).
    /// </summary>
    public class toolListDataContainer
    {
        public int Nr;
        public string Ident;
        public int? MaterialNr, MatClassNr;

        public toolListDataContainer(DataRow dr)
        {
            Nr = IFDataGenerator.dtSetField_int(dr["Nr"]);
            Ident = IFDataGenerator.dtSetField_string(dr["Ident"]);
            MaterialNr = Part.ToNullableInt(dr["MaterialNr"]);
            MatClassNr = Part.ToNullableInt(dr["MatClassNr"]);
        }
    }

    /// <summary>
    /// A tool's entry in the exported tool list (a ToolList row): its length (H) and radius (D)
    /// offset registers.
    /// </summary>
    public class ToolListData
    {
        public int? H, D;

        public ToolListData(DataRow dr)
        {
            H = Part.ToNullableInt(dr["H"]);
            D = Part.ToNullableInt(dr["D"]);
        }
    }

    /// <summary>
    /// Angles of turning tools.
    /// </summary>
    public static class TurningToolCalc
    {
        /// <summary>
        /// The working angle of the tool in degrees: how far its main cutting edge is set off the
        /// square to the feed direction, 90 minus the tool's main cutting-edge angle (a 95 degree
        /// tool gives -5). The callers turn it into NX's orientation angle.
        /// </summary>
        public static double WorkAngle(toolDataContainer td)
        {
            return 90 - td.CMainArc;
        }
    }
}
