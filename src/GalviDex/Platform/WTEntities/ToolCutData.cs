using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Cut data of a tool; the active one is kept as ActiveCutDataNrT.
    /// </summary>
    public class ToolCutData : CutData10, ITempSettingBound
    {
        public ToolCutData() { }

        public ToolCutData(WTDataProvider wtdp, long nr = 0) : base(wtdp, nr) { }

        public string SettingName() { return "ActiveCutDataNrT"; }
    }
}
