/*
 * Represents a JobDuplos row that pairs a job id with a duplo id, plus an optional ToolListTool
 * and a How string; each setter raises a property change notification. A static list, filled
 * lazily by one query through the shared WTDataProvider.WTDP, holds the job/duplo pairs the query
 * selects. The first read of ToolDuplosUsedInJobs runs the query, and later reads reuse the result
 * until the setter replaces it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GalviDex.Base;

#endregion

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    ///  Bereits Ausgehobene Wkz die später in Jobs liegen müssen nachproduziert werden
    /// </summary>
    [DBTable ( "JobDuplos", "ID" )]
    public class JobDuplos : WTEntity
    {
        #region Private Fields

        private int _JobId;
        private int _DuploId;
        private int? _ToolListTool;
        protected String _How;
        /// <summary>
        /// Stays null until the first read; setting it to null makes the next read run the query
        /// again.
        /// </summary>
        private static List<JobDuplos> _toolDuplosUsedInJobs;

        #endregion
        #region Public Properties

        [DBFieldLong ( Autonumber = true )]
        public Int64 ID { get => Nr; set => Nr = value; }

        /// <summary>
        /// Narrows the 64-bit Nr; Convert.ToInt32 throws OverflowException when Nr lies outside the
        /// Int32 range.
        /// </summary>
        public Int32 IDAsInt { get => Convert.ToInt32 ( Nr ); set => Nr = value; }

        [DBFieldInt]
        public Int32 JobId { get => _JobId; set { _JobId = value; OnPropertyChanged ( nameof ( JobId ) ); } }

        [DBFieldInt]
        public Int32 DuploId { get => _DuploId; set { _DuploId = value; OnPropertyChanged ( nameof ( DuploId ) ); } }

        [DBFieldNullableLong]
        public Int32? ToolListTool { get => _ToolListTool; set { _ToolListTool = value; OnPropertyChanged (nameof(ToolListTool)); } }

        [DBFieldString]
        public String How { get => _How; set { _How = value; OnPropertyChanged (nameof(How)); } }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Passes a null provider and 0 as the active number; the query below builds its rows with
        /// this constructor.
        /// </summary>
        public JobDuplos ( ) : base ( null, 0 ) { }

        public JobDuplos ( WTDataProvider _wtdp, Int64 _activeNr ) : base ( _wtdp, _activeNr ) { }

        #endregion Public Constructors
        /// <summary>
        /// ToList materializes the iterator, so the table is read once and disposed before the list
        /// is cached.
        /// </summary>
        public static List<JobDuplos> ToolDuplosUsedInJobs { get => _toolDuplosUsedInJobs ?? (_toolDuplosUsedInJobs = GetToolDuplosUsedInJobs().ToList()); set => _toolDuplosUsedInJobs = value; }

        private static IEnumerable<JobDuplos> GetToolDuplosUsedInJobs ( )
        {
            // A row qualifies when ToolListTool is not null and Jobs.Status is strictly between 30
            // and 70. Either the current location's LocationTypeId or its parent location's
            // LocationTypeId must also be 3. The LEFT JOIN keeps current locations that have no
            // parent.
            using ( var table = WTDataProvider.WTDP.OpenDataTable ( @"SELECT ToolDuplos.Id AS DuploId, Jobs.Id AS JobId FROM Jobs INNER JOIN (((Locations AS CurLocation INNER JOIN ToolDuplos ON CurLocation.LocationId = ToolDuplos.CurLoc) INNER JOIN JobDuplos ON ToolDuplos.Id = JobDuplos.DuploId) LEFT JOIN Locations AS UpLocationOfCurLocation ON CurLocation.UpLocationId = UpLocationOfCurLocation.LocationId) ON Jobs.Id = JobDuplos.JobId WHERE NOT (JobDuplos.ToolListTool IS NULL) AND (CurLocation.LocationTypeId = 3 OR UpLocationOfCurLocation.LocationTypeId = 3) AND Jobs.Status>30 AND Jobs.Status<70" ) ) {
                // Only DuploId and JobId are filled; ID, ToolListTool and How keep their defaults.
                foreach (DataRow row in table.Rows )
                    yield return new JobDuplos ( ) { DuploId = row.Field<int> ( "DuploId" ), JobId = row.Field<int> ( "JobId" ) };
            }
        }

    }
}
