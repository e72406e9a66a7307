/*
 * Prints records by writing their IDs into the IDList table and then launching the external
 * reporting application, which reads that list. Print shows the call order: SetParameter fills the
 * table, then LaunchWTReporting starts the report. One instance is cached and replaced when a
 * different data provider is passed. FillIdList fills the same table from the rows of a grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using GalviDex.Base;
using GalviDex.Base.UI.Controls;

using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform {
  public class WTPrint {
    private static WTPrint instance;

    private WTDataProvider WTDP { get; set; }

    private WTPrint(WTDataProvider wtdp) { WTDP = wtdp; }

    public static WTPrint GetInstance(WTDataProvider wtdp) {
      // A call with a different provider replaces the cached instance, so later calls use the
      // newest provider.
      if (instance == null || instance.WTDP != wtdp)
        instance = new WTPrint(wtdp);
      return instance;
    }

    private void SetParameter(object val) {
      if (WTDP == null)
        throw new WTPrintException("Error! WTPrint has not been initialized properly.");

      try {
        // Empties the whole ID list first, so it holds only the values of this call.
        new WTDIDListEntry(null, 0).DBDeleteAll();

        // Every item of an enumerable gets its own entry; any other value is stored as one entry.
        if (val is IEnumerable)
          foreach (object valItem in (val as IEnumerable)) {
            WTDIDListEntry.GetFrom(valItem).DBInsert();
          }
        else
          WTDIDListEntry.GetFrom(val).DBInsert();
      }
      catch (InvalidCastException e) {
        // Conversion and table errors are wrapped in WTPrintException with the original kept as
        // inner exception.
        throw new WTPrintException("WTPrint.SetParameter: Provided value cannot be casted to long, see inner exception for details", e);
      }
      catch (InvalidOperationException e) {
        throw new WTPrintException("WTPrint.SetParameter: Operation with IDList table failed, see inner exception for details", e);
      }
    }

    /// <summary>
    /// Default selector that keeps every row; VisibleDGVRows keeps only visible ones.
    /// </summary>
    public static bool AllDGVRows(DataGridViewRow dr) { return true; }

    public static bool VisibleDGVRows(DataGridViewRow dr) { return dr.Visible; }

    public static List<object> FillIdList(WTDataProvider wtdp,
      WTDataBoundDataGridViewBase dgv, Func<DataGridViewRow, bool> rowSelectionCriteria = null, bool loadIntoDB = true)
    {
      if (rowSelectionCriteria == null) rowSelectionCriteria = AllDGVRows;
      var entry = new WTDIDListEntry(wtdp, 0);
      // The table is cleared even when loadIntoDB is false, so that call leaves IDList empty.
      entry.DBDeleteAll();

      var results = new List<object>(dgv.Counter);
      foreach (DataGridViewRow row in dgv.Rows) {
        if (rowSelectionCriteria(row)) {
          // Each bound item must be a DataRowView; the value is read from the column named by
          // ValueMember.
          object value = (row.DataBoundItem as DataRowView)[dgv.ValueMember];
          results.Add(value);

          if (loadIntoDB) {
            // One entry object is reused: its ID is overwritten and inserted again for each
            // selected row.
            entry.ID = Convert.ToInt32(value);
            entry.DBInsert();
          }
        }
      }

      return results;
    }

    public void LaunchWTReporting(string reportTreeLocation) {
      // Uses the culture of the "WT" language.
      LaunchWTReporting(reportTreeLocation, WTLanguage.GetInstance("WT").culture);
    }

    public void LaunchWTReporting(string reportTreeLocation, string culture) {
      if (WTDP == null)
        throw new WTPrintException("Error! WTPrint has not been initialized properly.");

      try {
        var launcher = new WTReportingAppLauncher();
        // WTDataProvider may be provided as well, but this needs the whole connector to be re-initialized
        launcher.LaunchWTApp(" /id:IDList /location:root\\" +reportTreeLocation, "Admin"
                             ,culture
                            );
      }
      catch (Exception e) {
        // Any launch failure is rethrown as WTPrintException.
        throw new WTPrintException("WTPrint error occurs when launching WT-Reporting app, see inner exception for details", e);
      }
    }

    public static void Print(WTDataProvider wtdp, object keyValueOrList, string reportTreeLocation) {
      var wtprint = WTPrint.GetInstance(wtdp);
      wtprint.SetParameter(keyValueOrList);
      wtprint.LaunchWTReporting(reportTreeLocation);
    }
  }



  public class WTPrintException : Exception {
    public WTPrintException() : base("WTPrint operation failed.") { }
    public WTPrintException(string message) : base(message) { }
    public WTPrintException(string message, Exception innerException) : base(message, innerException) { }
  }
}
