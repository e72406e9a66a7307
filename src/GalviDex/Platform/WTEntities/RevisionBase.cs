using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// One revision of a revisioned entity.
    /// </summary>
    public abstract class RevisionBase : WTEntity
    {
        protected RevisionBase() { }

        protected RevisionBase(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
