using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// An entity that a catalog update creates by key.
    /// </summary>
    public interface IUpdatableFromCat
    {
        WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue);
    }
}
