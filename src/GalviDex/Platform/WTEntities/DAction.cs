namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Action the net requirement plans for a duplo (-1: none). The netting algorithm that names
    /// the values is not in the tree: values show as numbers.
    /// </summary>
    public enum DAction
    {
    }
}
