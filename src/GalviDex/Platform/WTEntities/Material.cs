/*
 * Maps one row of table Materials, found by its Nr column, to an entity with three string columns,
 * shaped like MatClass.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A material of table Materials.
    /// </summary>
    [DBTable("Materials", "ID", KeyName = "Nr")]
    public class Material : WTEntity
    {
        [DBFieldString]
        public string StNr { get; set; }

        [DBFieldString]
        public string Description { get; set; }

        [DBFieldString]
        public string Quality { get; set; }

        public Material() { }

        /// <summary>
        /// Sets only the key Nr; the string columns stay unset.
        /// </summary>
        public Material(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
