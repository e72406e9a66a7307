/*
 * Extends a tool duplo row with planning and display data for a job: the next location and place,
 * the job's status, tool description, drawing, sort, size and original tool life, and the parts
 * the tool needs. After the base row is loaded, FillData calls SetRelatedData, which loads the
 * tool, current and next location, next place and job by their ids and copies selected values into
 * read-only properties. Two constructors copy objects property by property through reflection, and
 * Clone makes a shallow copy. RequiredParts and RequiredInserts each run a per-tool parts query on
 * first access and keep the resulting RequiredPartsList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    public class NettoCalcDuplo : ToolDuplo, ICloneable
    {
        /// <summary>
        /// A public field, not a property, so the reflection-based copy constructors leave it at
        /// zero; SetRelatedData fills it from the loaded job.
        /// </summary>
        public int JobStatus;

        public int NextLocationId
        {
            get;
            set;
        }

        public int NextLocationPlaceId
        {
            get;
            set;
        }

        public int JobId
        {
            get;
            set;
        }

        public int ToolListToolNr
        {
            get;
            set;
        }

        public string Descript { get; private set; }

        public byte[] Drawing
        {
            get;
            private set;
        }

        public string Sort
        {
            get;
            private set;
        }

        public int Size
        {
            get;
            private set;
        }

        public TimeSpan OrgToolLife { get; private set; }

        public string CurLocationName
        {
            get;
            private set;
        }

        public string NextLocationName
        {
            get;
            private set;
        }

        public int NextLocationPlaceDim1
        {
            get;
            private set;
        }

        public int NextLocationPlaceDim2
        {
            get;
            private set;
        }

        public int NextLocationPlaceDim3
        {
            get;
            private set;
        }

        public short? DisassemblyState
        {
            get;
            set;
        }

        public int DActionId
        {
            get;
            set;
        }

        public int? RebuildToolNr
        {
            get;
            set;
        }

        public int? RebuildDuploNr
        {
            get;
            set;
        }

        public NettoCalcDuplo ReplacedDuplo
        {
            get;
            set;
        }

        public DuploRelationType RelationType
        {
            get;
            set;
        }

        /// <summary>
        /// Plain fields, so the copy constructors do not carry them over; AlternativeCounterString
        /// shows them as available then total, for example 2 and 5 give "2 (5)".
        /// </summary>
        public int AlternativesCount;
        public int AvailableAlternativesCount;

        /// <summary>
        /// Set only by SetRelatedData: true when the next place's default tool and default duplo
        /// match this duplo.
        /// </summary>
        public bool Fixed
        {
            get; private set;
        }

        public List<AlternativeTool> AlternativeTools
        {
            get;
            set;
        }

        public string AlternativeCounterString => $"{this.AvailableAlternativesCount} ({this.AlternativesCount})";

        public override string ToString()
        {
            // The cast to DAction shows the enum name, or the plain number when DActionId is not a
            // defined member.
            return $"{GetType().Name}({this.ID}): JobId={this.JobId}, ToolNr='{this.ToolNr}', DuploNr={this.DuploNr}, {(DAction)this.DActionId}, OS={GetOriginStatesString(this.OriginState)}, DS={GetOriginStatesString(this.DisassemblyState)}";
        }

        /// <summary>
        /// Formats a nullable state as an optional minus sign plus the name of its magnitude. For
        /// -3 the sign is "-", and the rest is the OriginStates name for 3 if defined, otherwise
        /// "3". Null compares as not below zero and is treated as 0.
        /// </summary>
        private static string GetOriginStatesString(short? state)
        {
            var sign = state < 0 ? "-" : "";
            var value = Math.Abs(state ?? 0);
            return sign + (Enum.IsDefined(typeof(OriginStates), value) ? ((OriginStates)value).ToString() : value.ToString());
        }

        #region loadings
        public NettoCalcDuplo() { }

        public NettoCalcDuplo(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        /// <summary>
        /// Copies every public property of the source whose same-named property on this object has
        /// a setter. The values go through the setters, so ToolDuplo's setter side effects, such as
        /// loading the tool for ToolNr and recording the first DuploNr, run on the new object.
        /// Public fields are not copied.
        /// </summary>
        public NettoCalcDuplo(GalviDex.Platform.WTEntities.ToolDuplo baseToBeCopied)
        {
            baseToBeCopied.GetType().GetProperties().ToList().ForEach(prop =>
            {
                if (GetType().GetProperty(prop.Name).CanWrite == true)
                {
                    GetType().GetProperty(prop.Name).SetValue(this, prop.GetValue(baseToBeCopied, null), null);
                }
            });
        }

        /// <summary>
        /// Copy all properties of the big class in to the small class or copy only the properties they have in common
        /// </summary>
        /// <param name="source"></param>
        public NettoCalcDuplo(NettoCalcDuplo source)
        {
            // Same reflection copy as the ToolDuplo constructor; because the source is a
            // NettoCalcDuplo, planning properties such as NextLocationId, JobId, ReplacedDuplo and
            // AlternativeTools come across as well, with ReplacedDuplo and the list shared rather
            // than duplicated.
            source.GetType().GetProperties().ToList().ForEach(prop =>
            {
                if (GetType().GetProperty(prop.Name).CanWrite == true)
                {
                    GetType().GetProperty(prop.Name).SetValue(this, prop.GetValue(source, null), null);
                }
            });
        }

        /// <summary>
        /// Takes care of setting all the properties, which are not defined via setter and getter from a DB Table.  
        /// </summary>
        public void SetRelatedData()
        {
            // Each related object is built from an id on this duplo and filled quietly;
            // NextLocationId, NextLocationPlaceId and JobId must therefore be set before this
            // runs.
            var thisTool = new Tool_allData(this.WTDP, this.ToolNr);
            thisTool.FillData(true);
            var location = new Location(this.WTDP, this.CurLoc);
            location.FillData(true);
            var nextLocation = new Location(this.WTDP, this.NextLocationId);
            nextLocation.FillData(true);
            var nextLocationPlace = new LocationPlace(this.WTDP, this.NextLocationPlaceId);
            nextLocationPlace.FillData(true);
            var job = new Job(this.WTDP, this.JobId);
            job.FillData(true);
            this.JobStatus = job.Status;

            this.Descript = thisTool.Descript;
            this.Drawing = thisTool.Drawing;
            this.Sort = thisTool.Sort;
            this.Size = (int)thisTool.Size;
            this.OrgToolLife = thisTool.ToolLife;
            this.CurLocationName = location.Name;
            this.NextLocationName = nextLocation.Name;
            this.NextLocationPlaceDim1 = nextLocationPlace.Dim1;
            this.NextLocationPlaceDim2 = nextLocationPlace.Dim2;
            this.NextLocationPlaceDim3 = nextLocationPlace.Dim3;
            // Example: a next place with DefTool 17 and DefDuploNr 0 makes every duplo of tool 17
            // fixed there; with DefDuploNr 2 only duplo 2 of tool 17 is fixed.
            this.Fixed = nextLocationPlace.DefTool == this.ToolNr
                         && (nextLocationPlace.DefDuploNr == 0 || nextLocationPlace.DefDuploNr == this.DuploNr);
        }

        public override void FillData(bool beQuiet = false)
        {
            // The base row is always loaded with false, whatever beQuiet says, and the related
            // data is loaded only after it, since SetRelatedData reads ToolNr, CurLoc and the
            // other ids from that row.
            base.FillData(false);
            this.SetRelatedData();
        }

        public object Clone()
        {
            // MemberwiseClone copies fields only, so the clone shares AlternativeTools,
            // ReplacedDuplo and any already cached parts lists with the original.
            return this.MemberwiseClone();
        }

        private RequiredPartsList requiredParts;
        private RequiredPartsList requiredInserts;

        /// <summary>
        /// Both lists are queried on first access and then kept; a later change of ToolNr does not
        /// reload them.
        /// </summary>
        public RequiredPartsList RequiredParts => this.requiredParts ?? (this.requiredParts = GetRequiredPartsList("Parts.MeasurePoint = 0 AND Parts.UActiv <> 0", this.ToolNr));

        public RequiredPartsList RequiredInserts => this.requiredInserts ?? (this.requiredInserts = GetRequiredPartsList("Parts.Cutter <> 0 AND Parts.NameGiving = 0", this.ToolNr));

        private static RequiredPartsList GetRequiredPartsList(string whereClause, int toolNr, int? siteNr = null)
        {
            // Sums ToolParts.Nbr per part for this tool, for example two rows for part 5 with Nbr
            // 2 and 1 give Required 3. The UNION supplies a row with stock 0 and available 0 for
            // every part that has no SiteParts entry at the site, so the inner join keeps such
            // parts. The site defaults to Site.CurrentNr.
            var query = @"SELECT ToolParts.PartId, SUM(ToolParts.Nbr) AS Required, Parts.Descript, Stock, Available FROM (ToolParts INNER JOIN Parts ON Parts.Id = ToolParts.PartId) INNER JOIN "
            + $"(SELECT SiteParts.PartId, SiteParts.Stock, SiteParts.Available FROM SiteParts WHERE SiteParts.SiteNr = {siteNr ?? Site.CurrentNr} "
            + @"UNION "
            + $"SELECT Parts.Id, 0, 0 FROM Parts WHERE Id NOT IN (SELECT PartId FROM SiteParts WHERE SiteParts.SiteNr={siteNr ?? Site.CurrentNr}) "
            + $") AS FSP ON FSP.PartId = Parts.Id "
            + $"WHERE {whereClause} AND ToolParts.ToolNr = {toolNr} "
            + $"GROUP BY ToolParts.PartId, Descript, Stock, Available";
            // The query runs on the default data provider instance, not on the WTDP of the duplo
            // that asked for the list.
            return new RequiredPartsList().Load(WTDataProvider.GetDefaultInstance().OpenDataTable(query));
        }

        #endregion
    }

    public class LogisticsPart : BookingInfoBase
    {
        public int PartId { get; set; }
        public int Required
        {
            // Required is stored in the inherited Ordered value, so reading or writing either one
            // affects the other.
            get => this.Ordered;
            set => this.Ordered = value;
        }

        public override string ToString()
        {
            return $"{GetType().Name}({this.PartId}): Stock={this.Stock}, Available={this.Available}, Required={this.Required}";
        }
    }

    public class RequiredPartsList : List<LogisticsPart>
    {
        public RequiredPartsList Load(System.Data.DataTable dt)
        {
            // Appends one LogisticsPart per row to this list and returns the same list, so a
            // second call adds to what is already there.
            foreach (var row in dt.AsEnumerable())
            {
                try
                {
                    this.Add(new LogisticsPart
                    {
                        Available = row.FValue<short>("Available"),
                        Stock = row.FValue<short>("Stock"),
                        PartId = row.Field<int>("PartId"),
                        Required = row.FValue<int>("Required")
                    });
                }
                catch (InvalidCastException e)
                {
                    // A failed cast is written to the console and rethrown; rows read before the
                    // failing one stay in the list.
                    Console.WriteLine(e);
                    throw;
                }
            }

            return this;
        }
    }
}
