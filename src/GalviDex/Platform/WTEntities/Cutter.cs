using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The cutting data of a tool that seed its cut data (CutData.FillFromCutter): diameter,
    /// teeth and unit system from Tools; ap, ae and fz are given by the caller.
    /// </summary>
    [DBTable("Tools", "ID", KeyName = "Nr")]
    public class Cutter : WTEntity
    {
        /// <summary>
        /// True for inch (imperial) data.
        /// </summary>
        [DBFieldBool]
        public virtual bool NonMetric { get; set; }

        [DBFieldFloat]
        public float CWidth { get; set; }

        [DBFieldShort]
        public short MaskNr { get; set; }

        [DBFieldFloat]
        public float DMC { get; set; }

        [DBFieldInt]
        public int Teeth { get; set; }

        [DBFieldFloat]
        public float ZMin { get; set; }

        public float ap { get; set; }

        public float ae { get; set; }

        public float fz { get; set; }

        public Cutter() { }

        public Cutter(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
