namespace GalviDex.ShapeLibrary
{
    /// <summary>
    /// Part of the tool a segment belongs to; the numbers are the ISCUT values of a .geo file.
    /// </summary>
    public enum GEOIsCut
    {
        none = 0,
        cutter = 1,
        shank = 2,
        /// <summary>The holder.</summary>
        adapter = 3
    }
}
