namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Job type of a job template (JobMaster.JobType); it selects the step sequence. Stored as a
    /// number, 1 when none is set.
    /// </summary>
    public enum JTNr
    {
        easy = 1,
        brutto = 2,
        netto = 3,
        full = 4
    }
}
