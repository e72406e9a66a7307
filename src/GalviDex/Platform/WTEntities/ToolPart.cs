using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{

    #region ToolPart

    /// <summary>
    /// Class representing part data for a tool as saved in the Parts table and its related key and reference tables.
    /// </summary>
    [DBTable("", "ID", TableName = "ToolParts", KeyName = "ToolNr, Pos")]
    public class ToolPartBase : WTDataBoundWithCompoundKey
    {
        /// <summary>
        /// Passes null explicitly because the optional-argument constructor below would otherwise
        /// make a parameterless call ambiguous.
        /// </summary>
        public ToolPartBase() : base(null)
        {
        }

        public ToolPartBase(WTDataProvider wtdp) : base(wtdp)
        {
        }

        /// <summary>
        /// Sets the two compound-key parts, ToolNr and Pos, that the DBTable attribute names as the
        /// key.
        /// </summary>
        public ToolPartBase(WTDataProvider wtdp = null, int toolNr= 0, short pos = 0) : base(wtdp) 
        {
            ToolNr = toolNr;
            Pos = pos;
        }

        #region Reference Data

        /// <summary>
        /// The tool number referencing Tools
        /// </summary>
        [DBFieldLong]
        public long ToolNr { get; set; }

        /// <summary>
        /// The position number defining the Nr column in Parts, TPs and TParts as well as referencing the Tool's position number
        /// </summary>
        [DBFieldShort(DefaultValue = null)]
        public short Pos { get; set; }

        /// <summary>
        /// The <see cref="PartID"/> (referencing Parts)
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int PartID { get; set; }

        #endregion

        private short _Nbr;
        /// <summary>
        /// Anzahl
        /// 
        /// Field 4, Property: Nbr, DBElementID: 1918
        /// </summary>
        [DBFieldShort (DefaultValue = (short)1)]
        public short Nbr
        {
            get { return _Nbr; }
            set
            {
                // These setters have no equality guard, so every assignment, including one that
                // loads the same value, raises OnPropertyChanged.
                _Nbr = value;
                OnPropertyChanged("Nbr");
            }
        }


        private string _How;
        /// <summary>
        /// Einbauart
        /// 
        /// Field 5, Property: How, DBElementID: 1355
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string How
        {
            get { return _How; }
            set
            {
                _How = value;
                OnPropertyChanged("How");
            }
        }

        private float? _AdjDMVal;
        /// <summary>
        /// DM (nur bei Werkzeugmontage): Neu einzustellender Durchmesser als absolutes Maß (bei Digitalisierung)
        /// 
        /// Field 7, Property: AdjDMVal, DBElementID: 523
        /// </summary>
        [DBFieldFloat(DefaultValue = null)]
        public float? AdjDMVal
        {
            get { return _AdjDMVal; }
            set
            {
                _AdjDMVal = value;
                OnPropertyChanged("AdjDMVal");
            }
        }

        private float? _AdjZVal;
        /// <summary>
        /// LW1/LO (nur bei Werkzeugmontage): Neu einzustellender Wert als absolutes Maß (bei Digitalisierung)
        /// 
        /// Field 8, Property: AdjZVal, DBElementID: 524
        /// </summary>
        [DBFieldFloat(DefaultValue = null)]
        public float? AdjZVal
        {
            get { return _AdjZVal; }
            set
            {
                _AdjZVal = value;
                OnPropertyChanged("AdjZVal");
            }
        }

        private float? _AdjArcVal;
        /// <summary>
        /// CO (nur bei Werkzeugmontage): Neu einzustellender Wert als absolutes Maß (bei Digitalisierung)
        /// 
        /// Field 9, Property: AdjArcVal, DBElementID: 525
        /// </summary>
        [DBFieldFloat(DefaultValue = null)]
        public float? AdjArcVal
        {
            get { return _AdjArcVal; }
            set
            {
                _AdjArcVal = value;
                OnPropertyChanged("AdjArcVal");
            }
        }

        private float? _AdjXVal;
        /// <summary>
        /// LW2 (nur bei Werkzeugmontage): Neu einzustellender Wert als absolutes Maß (bei Digitalisierung)
        /// 
        /// Field 10, Property: AdjXVal, DBElementID: 526
        /// </summary>
        [DBFieldFloat(DefaultValue = null)]
        public float? AdjXVal
        {
            get { return _AdjXVal; }
            set
            {
                _AdjXVal = value;
                OnPropertyChanged("AdjXVal");
            }
        }


        public override string ToString()
        {
            // Identifies the row by its compound key plus PartID.
            return string.Format("{0}: ToolNr={1}, PartID={2}, Pos={3}", base.ToString(), ToolNr, PartID, Pos);
        }
    }


    /// <summary>
    /// Master data for a single part, keyed by ID in the Parts table.
    /// </summary>
    [DBTable("Parts", "ID", KeyName = "ID")]
    public class PartData : WTDataBound
    {
        public PartData(WTDataProvider wtdp = null, int id = 0)
            : base(wtdp)
        {
            ID = id;
        }

        #region Data

        /// <summary>
        /// Die Artikel-ID und Primärschlüssel in der Artikel-Tabelle (nur for internal use)
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public int ID { get; set; }

        /// <summary>
        /// Einbauart
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string How { get; set; }

        /// <summary>
        /// Metrisches Maßsystem: true = nicht metrisch (also imperial)
        /// </summary>
        [DBFieldBool]
        public bool NonMetric { get; set; }

        [DBFieldBool]
        public bool AdjDM { get; set; }

        /// <summary>
        /// DM verändert/gemessen
        /// </summary>
        [DBFieldBool]
        public bool DMChange { get; set; }

        /// <summary>
        /// Namensgeber
        /// </summary>
        [DBFieldBool]
        public bool NameGiving { get; set; }

        /// <summary>
        /// wichtig für Vermessung
        /// </summary>
        [DBFieldBool]
        public bool MeasurePoint { get; set; }

        /// <summary>
        /// Durchmesser Countval
        /// </summary>
        [DBFieldFloat]
        public float DMC { get; set; }

        /// <summary>
        /// untere Toleranz Durchmesser-Abweichung
        /// </summary>
        [DBFieldFloat]
        public float DMMin { get; set; }

        /// <summary>
        /// obere Toleranz Durchmesser-Abweichung
        /// </summary>
        [DBFieldFloat]
        public float DMMax { get; set; }

        [DBFieldBool]
        public bool AdjArc { get; set; }

        [DBFieldFloat]
        public float CArc { get; set; }

        /// <summary>
        /// Probleme durch arc= ?
        /// </summary>
        [DBFieldShort]
        public short ArcInfluence { get; set; }

        /// <summary>
        /// Probleme durch Z= ?
        /// </summary>
        [DBFieldFloat]
        public float ZInfluence { get; set; }

        /// <summary>
        /// Probleme durch x= ?
        /// </summary>
        [DBFieldFloat]
        public float XInfluence { get; set; }

        /// <summary>
        /// LW1/LO übernehmen? Wichtig für Vermessung !
        /// Bohrer/Abstecher nicht übernehmen
        /// </summary>
        [DBFieldBool]
        public bool AdjZ { get; set; }

        /// <summary>
        /// Pr“fMaxZ
        /// </summary>
        [DBFieldFloat]
        public float ZMax { get; set; }

        /// <summary>
        /// PrŸfMinZ
        /// </summary>
        [DBFieldFloat]
        public float ZMin { get; set; }

        /// <summary>
        /// Winkelstellung-Adapter?
        /// </summary>
        [DBFieldBool]
        public bool Adapter { get; set; }

        /// <summary>
        /// Kupplung?
        /// </summary>
        [DBFieldBool]
        public bool Clutch { get; set; }

        /// <summary>
        /// Schneidenverstellung?
        /// </summary>
        [DBFieldBool]
        public bool Cutter { get; set; }

        /// <summary>
        /// Welche Schnitttiefen sollen verwendet werden
        /// </summary>
        [DBFieldShort]
        public short MaskNr { get; set; }

        /// <summary>
        /// Externe Informationen - Verlinkung
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string InfoLink2 { get; set; }

        /// <summary>
        /// Externe Informationen - Verlinkung
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string InfoLink3 { get; set; }

        #endregion

        protected PartCutDataList _CutDataList;
        public PartCutDataList CutDataList
        {
            get
            {
                if (_CutDataList == null)
                {
                    _CutDataList = new PartCutDataList(WTDP);
                }
                // Reloads only when the cached list belongs to a different part ID, so changing ID
                // swaps the cut data on the next read.
                if (_CutDataList.ParentId != ID)
                {
                    _CutDataList.Load(ID);
                    // After each reload every entry receives this part's MaskNr; a later change to
                    // MaskNr is not pushed to a list that is already loaded.
                    foreach (PartCutData pcd in _CutDataList)
                    {
                        pcd.MaskNr = MaskNr;
                    }
                }
                return _CutDataList;
            }
        }

        protected PartCutDataList10 _CutDataList10;
        public PartCutDataList10 CutDataList10
        {
            get
            {
                if (_CutDataList10 == null)
                {
                    _CutDataList10 = new PartCutDataList10(WTDP);
                }
                // Same reload-on-ID-change rule as CutDataList, but for the PartCutDataList10
                // variant.
                if (_CutDataList10.ParentId != ID)
                {
                    _CutDataList10.Load(ID);
                    foreach (PartCutData10 pcd in _CutDataList10)
                    {
                        pcd.MaskNr = MaskNr;
                    }
                }
                return _CutDataList10;
            }
        }
    }


    /// <summary>
    /// A <see cref="IComparer{ToolPart}"/>, comparing instances taking only the <see cref="ToolPart.Pos"/> into account.
    /// </summary>
    public class PosComparer : IComparer<ToolPart>
    {
        public static PosComparer DefaultComparer
        {
            // A fresh Lazy is built on every access, so each call returns a new comparer rather
            // than a shared instance.
            get { return new Lazy<PosComparer>().Value; }
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of <paramref name="x"/> and <paramref name="y"/>, as shown in the following table.Value Meaning Less than zero<paramref name="x"/> is less than <paramref name="y"/>.Zero<paramref name="x"/> equals <paramref name="y"/>.Greater than zero<paramref name="x"/> is greater than <paramref name="y"/>.
        /// </returns>
        public int Compare(ToolPart x, ToolPart y)
        {
            // Compares by Pos alone, so two parts at the same position compare as equal whatever
            // their PartID; a null argument throws.
            return x.Pos.CompareTo(y.Pos);
        }
    }

    /// <summary>
    /// A <see cref="IComparer{ToolPart}"/>, comparing / equating instances taking the <see cref="ToolPartBase.PartID"/> and <see cref="ToolPart.Pos"/> into account (in that order)
    /// </summary>
    public class PartPosComparer : IEqualityComparer<ToolPart>, IComparer<ToolPart>
    {
        public static PartPosComparer DefaultComparer
        {
            get { return new Lazy<PartPosComparer>().Value; }
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of <paramref name="x"/> and <paramref name="y"/>, as shown in the following table.Value Meaning Less than zero<paramref name="x"/> is less than <paramref name="y"/>.Zero<paramref name="x"/> equals <paramref name="y"/>.Greater than zero<paramref name="x"/> is greater than <paramref name="y"/>.
        /// </returns>
        public int Compare(ToolPart x, ToolPart y)
        {
            // Ordering is by PartID first and Pos second: for example (PartID 5, Pos 2) sorts
            // before (PartID 7, Pos 1).
            if (x.PartID != y.PartID)
            {
                return x.PartID.CompareTo(y.PartID);
            }
            return x.Pos.CompareTo(y.Pos);
        }


        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// Returns true if the specified objects are equal, otherwise false.
        /// </returns>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        public bool Equals(ToolPart x, ToolPart y)
        {
            // Equality follows Compare, so it stays consistent with the ordering and with
            // GetHashCode.
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
        /// <exception cref="ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public int GetHashCode(ToolPart obj)
        {
            // Widening to long before the shift keeps a large PartID from overflowing; PartID 3
            // with Pos 2 gives 3 << 16 = 196608, plus 2 = 196610. Equal PartID and Pos always hash
            // the same.
            return (((long)obj.PartID << 16) + obj.Pos).GetHashCode();
        }
    }

    /// <summary>
    /// A tool part joined with its Parts master data; the meta descriptor writes back only the
    /// ToolParts columns.
    /// </summary>
    [DBMetaDescriptor(typeof(ToolPartMetaDescriptor))]
    public class ToolPart : ToolPartBase
    {
        public ToolPart()
        {
        }

        public ToolPart(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// Input field P&lt;n&gt; (nr of data (0 or 1)
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string Owner { get; set; }

        /// <summary>
        ///	Original Artikel-Nr.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? UNr { get; set; }

        /// <summary>
        /// Artikelnummer
        /// </summary>
        [DBFieldString]
        public string MID { get; set; }

        /// <summary>
        /// Input field Pd&lt;n&gt; (descript.)
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string Descript { get; set; }

        /// <summary>
        /// Input field Ps&lt;n&gt; (sort)
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string Sort { get; set; }

        /// <summary>
        ///	Input field Pd&lt;n&gt; (design) erste 20 Zeichen der Bezeichnung
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string Design { get; set; }

        /// <summary>
        ///	Input field Pi&lt;n&gt; (data-ID)
        /// </summary>
        [DBFieldString(DefaultValue = null)]
        public string UID { get; set; }

        /// <summary>
        /// Metrisches Maßsystem: true = nicht metrisch (also imperial)
        /// </summary>
        [DBFieldBool(DefaultValue = false)]
        public bool NonMetric { get; set; }

        /// <summary>
        /// Probleme durch Z= ?
        /// </summary>
        [DBFieldFloat]
        public float ZInfluence { get; set; }

        /// <summary>
        ///	Preisgruppe
        /// </summary>
        [DBFieldShort(DefaultValue = null)]
        public short OwnerNr { get; set; }

        /// <summary>
        /// Artikelgewicht
        /// </summary>
        [DBFieldFloat]
        public float PRTWeight { get; set; }

        /// <summary>
        /// effektiver Arbeitspreis
        /// </summary>
        [DBFieldFloat]
        public float OPrice { get; set; }

        public float Weight
        {
            // Total weight for this position: for example Nbr 3 × PRTWeight 0.5 = 1.5.
            get { return Nbr * PRTWeight; }
        }

        public float ActualPrice
        {
            // A nonzero OwnerNr (price group) uses the part's OPrice; otherwise it uses the
            // current site's price, so Nbr 2 with OwnerNr 0 and site price 10 gives 20.
            get { return OwnerNr != 0 ? Nbr * OPrice : Nbr * Price; }
        }

        public float Price
        {
            get
            {
                // Falls back to 0 when the current site has no used SitePart record.
                return currentSitePart != null ? currentSitePart.Price : 0;
            }
        }

        public string Place
        {
            get
            {
                // Falls back to an empty string when there is no used SitePart record for the
                // current site.
                return currentSitePart != null ? currentSitePart.Place : "";
            }
        }

        /// <summary>
        /// Gets the <see cref="SitePart"/> of <see cref="Site.CurrentNr"/> that is used (PSUsed).
        /// </summary>
        private SitePart currentSitePart
        {
            get
            {
                // When several records match, the first one with PSUsed for Site.CurrentNr wins;
                // each call goes back through SiteParts.
                return SiteParts.FirstOrDefault(sp => sp.SiteNr == Site.CurrentNr  && sp.PSUsed);
            }
        }


        /// <summary>
        /// Gets the site parts.
        /// </summary>
        private SitePartsList SiteParts
        {
            get
            {
                if (_SiteParts == null)
                    _SiteParts = new SitePartsList(WTDP);
                // Reloads the site list whenever PartID no longer matches the loaded one, so a
                // PartID change takes effect on the next read.
                if (PartID != _SiteParts.PartID)
                {
                    _SiteParts.Load(PartID);
                }
                return _SiteParts;
            }
        }

        #region internal Detail-Data from Parts

        /// <summary>
        /// AddOn?
        /// </summary>
        [DBFieldBool]
        public bool AddOn { get; set; }

        /// <summary>
        /// Einbaufolge
        /// </summary>
        [DBFieldShort(DefaultValue = (short)1)]
        public short Following { get; set; }

        /// <summary>
        /// Probleme durch arc= ?
        /// </summary>
        [DBFieldShort]
        public short ArcInfluence { get; set; }

        /// <summary>
        /// Has measure coolent hole
        /// </summary>
        [DBFieldBool]
        public bool Coolent { get; set; }

        /// <summary>
        /// Probleme durch X= ?
        /// </summary>
        [DBFieldFloat]
        public float XInfluence { get; set; }


        private PartData _Part;

        public PartData Part
        {
            get
            {
                // Loaded lazily from the database only once; a later change to PartID does not
                // reload a PartData that is already cached.
                if (_Part == null)
                {
                    _Part = new PartData(WTDP, PartID);
                    // The setter lets a list loader inject a partial PartData and skip this
                    // database round trip.
                    _Part.FillData(true);                
                }
                return _Part;                
            }
            set
            {
                _Part = value;
            }
        }

        /// <summary>
        /// Maßgenauer Einsatz (DItem=0) Nicht Namensgeber, aber mit Durchmesserveränderung 
        /// </summary>
        public bool IsInsert { get { return (!Part.NameGiving && Part.Cutter); } }
        #endregion

        #region Part Matching

        [DBFieldInt(DefaultValue = null)]
        public int? MatchM1 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchMMode1 { get; set; }

        [DBFieldFloat]
        public float MatchSize1 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC1 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode1 { get; set; }

        [DBFieldFloat]
        public float MatchCMin1 { get; set; }

        [DBFieldFloat]
        public float MatchCMax1 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC2 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode2 { get; set; }

        [DBFieldFloat]
        public float MatchCMin2 { get; set; }

        [DBFieldFloat]
        public float MatchCMax2 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC3 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode3 { get; set; }

        [DBFieldFloat]
        public float MatchCMin3 { get; set; }

        [DBFieldFloat]
        public float MatchCMax3 { get; set; }


        #endregion

        public override string ToString()
        {
            return string.Format("{0}: OwnerNr={1}, UNr={2}, MID='{3}'", base.ToString(), this.OwnerNr, this.UNr, this.MID);
        }

        private class ToolPartMetaDescriptor : WTDataBoundWithCompoundKeyMetaDescriptor
        {
            public ToolPartMetaDescriptor(WTDataProvider wtdp) : base(wtdp)
            {
            }

            protected override string GetUpdateFieldsList()
            {
                // Only the ToolParts columns are written; the joined Parts and Owner columns are
                // read-only for this entity.
                return "PartID, Nbr, How, AdjDMVal, AdjZVal, AdjArcVal, AdjXVal";
            }

            protected override string GetInsertFieldsAsString()
            {
                // Inserts add the key columns Pos and ToolNr, which updates leave out because they
                // identify the row.
                return GetUpdateFieldsList() + ", Pos, ToolNr";
            }
        }

        private AppUserSelections AUS = AppUserSelections.GetInstance();
        private SitePartsList _SiteParts;
    }
    #endregion

    #region BindingToolPartList

    /// <summary>
    /// List of ToolPart per given toolNr. The Nr is set to the toolNr as well.
    /// </summary>
    public class BindingToolPartList : WTDataBoundList<ToolPart>
    {
        private readonly int toolNr;

        public BindingToolPartList(WTDataProvider wtdp, int toolNr) : base(wtdp)
        {
            this.toolNr = toolNr;
        }

        #region Overrides of WTDataBoundList<ToolPart>

        /// <summary>
        /// Gets the query.
        /// </summary>
        protected override string GetQuery()
        {
            // ToolNr is an int, so the concatenated filter is always numeric; the WHERE on
            // Tools.Nr discards the unmatched rows the RIGHT JOIN would keep. Order is by Pos.
            return "SELECT Tools.Nr, ToolParts.ToolNr, ToolParts.PartID, ToolParts.Pos, ToolParts.Nbr, ToolParts.AdjXVal, ToolParts.AdjZVal, ToolParts.AdjDMVal, ToolParts.AdjArcVal, Parts.Sort, Parts.Design, Parts.Descript, ToolParts.How, Parts.UNr, Parts.MID, Parts.UID, Parts.NonMetric, Parts.ZInfluence, Parts.OwnerNr, Owner.OName AS Owner, Parts.Weight AS PRTWeight, Parts.OPrice, Tools.Weight, Tools.Price AS ToolPrice, Parts.AddOn, Parts.MeasurePoint, Parts.Following, Parts.ArcInfluence, Parts.Coolent, Parts.XInfluence, Parts.MatchM1, Parts.MatchMMode1, Parts.MatchSize1, Parts.MatchC1, Parts.MatchCMode1, Parts.MatchCMin1, Parts.MatchCMax1, Parts.MatchC2, Parts.MatchCMode2, Parts.MatchCMin2, Parts.MatchCMax2, Parts.MatchC3, Parts.MatchCMode3, Parts.MatchCMin3, Parts.MatchCMax3 FROM Owner RIGHT JOIN (Tools RIGHT JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr) ON Owner.Nr = Parts.OwnerNr"
                               + " WHERE Tools.Nr=" + toolNr + " ORDER BY Tools.Nr, ToolParts.Pos;";
        }

        #endregion
    }

    /// <summary>
    /// Retrieve alle Parts for the master tool and all already 'used' tools.
    /// D. h. all parts an "alle linken" Parts (aka "main parts").
    /// (Based on LanriNor 5.x procedure CheckLPart(PartMoveTool))
    /// BUG: LanriNor 4.x and 5.x ignores the second level tools! For 3rd and more levels it becomes more complicated! --> GBN 165750
    /// </summary>
    public class UsedToolPartList : WTDataBoundList<ToolPart>
    {
        private readonly int masterToolNr;

        public UsedToolPartList(WTDataProvider wtdp, int masterToolNr) : base(wtdp)
        {
            this.masterToolNr = masterToolNr;
        }

        #region Overrides of WTDataBoundList<ToolPart>

        /// <summary>
        /// Gets the query.
        /// </summary>
        protected override string GetQuery()
        {
            // Takes the non-add-on, non-measure-point parts of every tool that shares any part
            // with the master tool. Only one level of sharing is followed.
            string query =
                "SELECT ToolParts.*, Parts.AddOn, Parts.MeasurePoint, Parts.Namegiving, Parts.Cutter FROM Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID" +
                string.Format(" WHERE AddOn=0 AND MeasurePoint=0 AND ToolNr IN (SELECT ToolNr FROM ToolParts WHERE PartID IN" +
                "(SELECT PartID FROM ToolParts WHERE ToolNr = {0}))", masterToolNr) + " ORDER BY ToolNr, Pos;";

            return query;
        }

        protected override void LoadDataRow(DataRow dr, WTDataBound entity)
        {
            // The DB metadata is switched to ToolPartBase so that only the ToolParts.* columns are
            // mapped, because the joined Parts columns are not all in this query.
            entity.DBMeta = WTDataBound.GetDBMeta(typeof(ToolPartBase));
            base.LoadDataRow(dr, entity);
            ((ToolPart)entity).AddOn = dr.Field<bool>("AddOn");
            ((ToolPart)entity).Part = new PartData(null, dr.Field<int>("PartID")) { NameGiving = dr.Field<bool>("Namegiving"), Cutter = dr.Field<bool>("Cutter"), MeasurePoint = dr.Field<bool>("MeasurePoint") };
        }

        #endregion
    }
    #endregion

}
