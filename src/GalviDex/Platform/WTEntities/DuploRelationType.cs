namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// How a duplo of the net requirement relates to the one it replaces. The netting algorithm
    /// (GalviDex.CalcServices) that names the values is not in the tree: values show as numbers.
    /// </summary>
    public enum DuploRelationType
    {
    }
}
