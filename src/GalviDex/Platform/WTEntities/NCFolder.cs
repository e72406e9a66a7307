using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A folder of NC programs for one machine (table NCFolders).
    /// </summary>
    [DBTable("NCFolders", "Nr")]
    public class NCFolder : WTEntity
    {
        [DBFieldString]
        public string Name { get; set; }

        [DBFieldString]
        public string Descript1 { get; set; }

        [DBFieldInt]
        public int NCMachineNr { get; set; }

        public NCFolder() : base(null, 0) { }

        public NCFolder(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
