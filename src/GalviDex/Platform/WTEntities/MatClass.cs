/*
 * Maps one row of table MatClasses, found by its Nr column, to an entity with three string columns
 * bound through the DBFieldString attributes.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A material class of table MatClasses.
    /// </summary>
    [DBTable("MatClasses", "ID", KeyName = "Nr")]
    public class MatClass : WTEntity
    {
        [DBFieldString]
        public string DMC { get; set; }

        [DBFieldString]
        public string Description { get; set; }

        [DBFieldString]
        public string Quality { get; set; }

        public MatClass() { }

        /// <summary>
        /// Sets only the key Nr; the string columns stay unset.
        /// </summary>
        public MatClass(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
