namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The workstation the application runs on (LanriNorApp.Workstation).
    /// </summary>
    public class Workstation
    {
    }
}
