/*
 * Lists of job step codes in steps of ten from 0 to 80; the position of a code in JobStepAL is the
 * index used for status texts, e.g. 30 is at 3.
 */
using System.Collections;


namespace GalviDex.Platform.WTProcess {
  public class JobStep {
    public static ArrayList JobStepAL = new ArrayList {
      0, 10, 20, 30, 40, 50, 60, 70, 80
    };

    public static ArrayList JobStepALeasy = new ArrayList {
      0, 10, 50, 60, 80
    };

    /// <summary>
    /// Brutto and netto have the same codes; both leave out 20.
    /// </summary>
    public static ArrayList JobStepALbrutto = new ArrayList {
      0, 10, 30, 40, 50, 60, 70, 80
    };

    public static ArrayList JobStepALnetto = new ArrayList {
      0, 10, 30, 40, 50, 60, 70, 80
    };

    public static ArrayList JobStepALfull = new ArrayList {
      0, 10, 20, 30, 40, 50, 60, 70, 80
    };
  }
}
