/*
 * Caches localized job status texts in a three-dimensional table indexed by job type, position of
 * the step in JobStep.JobStepAL, and completion. InitializeStandardTexts must run before
 * GetStatusText; until then, and for any lookup that failed, the entry is null.
 */
using System;
using System.Linq;

using GalviDex.Base;
using GalviDex.Platform.WTEntities;


namespace GalviDex.Platform.WTProcess {
  public class Base {
    /// <summary>
    /// The first dimension has one more slot than there are job types, and the enum value is cast
    /// directly to the index.
    /// </summary>
    static string[,,] StatusText = new string[Enum.GetNames(typeof(JTNr)).Length + 1,
                                              JobStep.JobStepAL.Count,
                                              Enum.GetNames(typeof(COMPLETION)).Length];
    public static WTLanguage WTLang { get { return LanriNorApp.WTLangPCS; } }

    public static void InitializeStandardTexts() {
      // Language holen mit Übergabe DT + Status
      foreach (JTNr jt in Enum.GetValues(typeof(JTNr))) {
        foreach (int stat in JobStep.JobStepAL) {
          foreach (COMPLETION dt in Enum.GetValues(typeof(COMPLETION))) {
            try {
              // DT = Datakompletion, h.i Status ist verfügbar, aber Daten noch nicht
              StatusText[(int)jt, JobStep.JobStepAL.IndexOf(stat), (int)dt] =
                WTLang.GetEntry("JobStatus", jt.ToString().Substring(0, 1).ToUpper() + stat + dt).Caption;
            }
            catch { }
          }
        }
      }
    }

    public static string GetStatusText(JTNr jt, int stat, COMPLETION dt) {
      // A step not in JobStepAL gives index -1, which throws IndexOutOfRangeException.
      return StatusText[(int)jt, JobStep.JobStepAL.IndexOf(stat), (int)dt];
    }
  }
}
