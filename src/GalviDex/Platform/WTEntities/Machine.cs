using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A machine of table Machines.
    /// </summary>
    [DBTable("Machines", "ID", KeyName = "Nr")]
    public class Machine : WTEntity
    {
        /// <summary>
        /// Feeds and speeds are shown for tool lists of this machine.
        /// </summary>
        [DBFieldBool]
        public bool ShowFS { get; set; }

        /// <summary>
        /// The preset file definition of the machine.
        /// </summary>
        [DBFieldString]
        public string PresetFileDef { get; set; }

        public Machine() { }

        public Machine(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
