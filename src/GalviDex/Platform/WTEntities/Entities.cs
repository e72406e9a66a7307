using System.Collections.Generic;
using GalviDex.Base;
using System.Security.Cryptography;
using System.Data.Common;
using System.Linq;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Holds the results of comparing this tool against SourceToolNr. HasInsert is true as soon as
    /// one insert part id has been collected.
    /// </summary>
    public class AlternativeTool : Tool
    {
        public int SourceToolNr = 0;
        public bool HasSameInserts = false;
        public bool HasSameNonInserts = false;
        public bool HasSameAdjustments = false;
        public List<ToolPart> DifInsertsList;
        public List<int> InsertPartIDs = new List<int>();

        public AlternativeTool() { }

        public AlternativeTool(WTDataProvider wtdp = null, long activeNr = 0) : base(wtdp, activeNr) { }

        public bool HasInsert { get { return InsertPartIDs.Any(); } }

        public override string ToString()
        {
            return string.Format(
                "{0} to {1}: HasInsert/IsWSP={2}, HasSameInserts={3}, HasSameNonInserts={4}, HasSameAdjustments={5}",
                Nr, SourceToolNr, HasInsert, HasSameInserts, HasSameNonInserts, HasSameAdjustments
                );
        }
    }


    [DBTable("Tools", "ID", KeyName = "Nr")]
    [DBMetaDescriptor(typeof(ToolCutterMetaDescriptor))]
    [ChildRelation("CustomData", "ToolNr", false, DeleteChild = true)]
    public class ToolCutter : Cutter
    {
        private class ToolCutterMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public ToolCutterMetaDescriptor(WTDataProvider wtdp) : base(wtdp) { }

            protected override string GetSelectQuery()
            {
                // TOP 1 with ORDER BY Pos DESC reads only the name-giving part with the highest
                // Pos, so ZMin comes from that part alone.
                return "SELECT TOP 1 Tools.NonMetric, Tools.CWidth, Tools.MaskNr, Tools.DMC, Tools.Teeth, Parts.ZMin, Tools.Nr AS Nr FROM Tools RIGHT JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr WHERE Tools.Nr=@Nr AND Parts.NameGiving<>0 ORDER BY ToolParts.Pos DESC;";
            }

            protected override string[] GetSelectParamNames()
            {
                return new string[] { "Nr" };
            }
        }

        [DBFieldBool]
        public override bool NonMetric
        {
            // Both accessors negate the base value. Setting true stores false in the base, and a
            // read then returns true again.
            get { return !base.NonMetric; }
            set { base.NonMetric = !value; }
        }

        public ToolCutter() { }

        public ToolCutter(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
    }

}
