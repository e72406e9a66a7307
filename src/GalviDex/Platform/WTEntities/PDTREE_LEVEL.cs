namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The levels of the part defaults tree, each one below the previous.
    /// </summary>
    public enum PDTREE_LEVEL
    {
        ROOT = 0,
        PART,
        MASK,
        SUBMASK
    }
}
