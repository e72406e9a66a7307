namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Where a part validation rule applies: to all parts, to the parts of a mask, or to those of a
    /// submask.
    /// </summary>
    public enum PartsValidationScope
    {
        Generic,
        Loose,
        Direct
    }
}
