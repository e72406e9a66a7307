namespace GalviDex.Platform.WTProcess
{
    /// <summary>
    /// Whether a job step's data is complete: a step can be reached before its data is. Its name
    /// ends the status text key in the language section "JobStatus" (e.g. "E10Done").
    /// </summary>
    public enum COMPLETION
    {
        Pending = 0,
        Done = 1
    }
}
