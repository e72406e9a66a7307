namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// States of ToolDuplos.OriginState (a SMALLINT; a negative value marks a repurposed duplo).
    /// The netting algorithm that names the values is not in the tree: values show as numbers.
    /// </summary>
    public enum OriginStates : short
    {
    }
}
