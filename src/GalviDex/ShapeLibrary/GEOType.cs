namespace GalviDex.ShapeLibrary
{
    /// <summary>
    /// Kind of an outline segment; the numbers are the TYPE values of a .geo file.
    /// </summary>
    public enum GEOType
    {
        line = 1,
        /// <summary>An arc (centre, radius, start and end angle).</summary>
        circle = 2,
        /// <summary>A start-point entry, left out of the shape groups.</summary>
        point = 3
    }
}
