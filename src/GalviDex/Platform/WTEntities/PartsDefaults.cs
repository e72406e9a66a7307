/*
 * Holds PartsDefaults entries at three levels: field only (PART), field plus mask, and field plus
 * submask, with a virtual ROOT above them. SortIndex joins the field name with the zero-padded
 * submask and mask numbers. An ordinal sort on it groups each field's entries. PartsDefaultsCache
 * loads one shared, sorted list and indexes it by SortIndex, so lookups fall back from submask to
 * mask to field-only keys. PartsDefaultsTree walks the same list in order and builds a per-field
 * tree, inserting virtual parents where a level is missing. Because the list is shared, Add and
 * Remove on the cache change what a later tree load sees.
 */
#region Using Directives

using JetBrains.Annotations;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

using GalviDex.Base;

#endregion

namespace GalviDex.Platform.WTEntities
{
    [DBTable ( "PartsDefaults", "ID", KeyName = "Nr" )]
    public class PartsDefaults : AnyTypeData, IComparable<PartsDefaults>
    {
        #region Private Fields

        private short? _masksSubNr;
        private MasksSub _masksSub;
        private short? _maskNr;
        /// <summary>
        /// Virtual entries exist only in memory; DBInsert and DBUpdate skip them and return 0.
        /// </summary>
        public bool IsVirtual = false;
        /// <summary>
        /// Set through TreeLevel = ROOT; once true, TreeLevel reports ROOT whatever numbers are
        /// set.
        /// </summary>
        public bool IsRoot = false;

        #endregion Private Fields

        #region Public Properties

        [DBFieldNullableShort]
        public short? MasksSubNr
        {
            get => _masksSubNr;
            set
            {
                // The number is stored first so that FMasksSub loads the new submask. A set
                // submask then pins MaskNr to that submask's mask. Clearing the submask leaves
                // MaskNr unchanged.
                if ( _masksSubNr != value ) {
                    _masksSubNr = value;
                    if ( _masksSubNr.HasValue && _maskNr != FMasksSub.MaskNr )
                        _maskNr = FMasksSub.MaskNr;
                }
            }
        }

        #endregion Public Properties

        #region Protected Properties

        protected MasksSub FMasksSub
        {
            get
            {
                // A null cache gives a null Nr, so a set number with nothing cached triggers a
                // load. A cached submask with a cleared number is dropped, and FillData runs only
                // when something was loaded.
                if ( _masksSub?.Nr != MasksSubNr ) {
                    if ( MasksSubNr != null )
                        _masksSub = new MasksSub ( WTDP, MasksSubNr.Value );
                    else
                        _masksSub = null;
                    _masksSub?.FillData ( );
                }
                return _masksSub;
            }
        }

        #endregion Protected Properties

        #region Public Properties

        [DBFieldNullableShort]
        public short? MaskNr
        {
            get => _maskNr;
            set
            {
                // While a submask is set, any other value is replaced by the submask's own mask
                // number, so the two numbers cannot disagree.
                if ( MasksSubNr != null && value != FMasksSub.MaskNr )
                    _maskNr = FMasksSub.MaskNr;
                else
                    _maskNr = value;
            }
        }

        [DBFieldString ( DefaultValue = null )]
        public string FieldName { get; set; }

        [DBFieldBool ( DefaultValue = true )]
        public bool InheritValues { get; set; }

        public bool IsHiddenDefined
        {
            // Reads true if Hidden or InheritValues is set, but the setter writes only
            // InheritValues, so setting false can still read back true when Hidden is set.
            get => Hidden | InheritValues;
            set => InheritValues = value;
        }

        /// <summary>
        /// A non-inheriting entry counts as having a value whatever the base reports;
        /// GetBestValueMatch selects by this.
        /// </summary>
        public override bool HasValue => base.HasValue | !InheritValues;

        [DBFieldBool ( DefaultValue = false )]
        public bool Hidden { get; set; }

        /// <summary>
        /// The level comes from the most specific setting: the ROOT flag first, then a submask,
        /// then a mask, else PART. The setter only clears numbers below the chosen level and sets
        /// none, so MASK or SUBMASK read back only once the matching numbers are present.
        /// </summary>
        public PDTREE_LEVEL TreeLevel
        {
            get
            {
                if ( IsRoot )
                    return PDTREE_LEVEL.ROOT;
                if ( MasksSubNr != null )
                    return PDTREE_LEVEL.SUBMASK;
                if ( MaskNr != null )
                    return PDTREE_LEVEL.MASK;
                return PDTREE_LEVEL.PART;
            }
            set
            {
                switch ( value ) {
                    case PDTREE_LEVEL.ROOT:
                        // Marks the entry virtual as well but leaves any numbers in place.
                        IsRoot = IsVirtual = true;
                        break;
                    case PDTREE_LEVEL.PART:
                        // Assignment runs right to left, so MasksSubNr is cleared first; the
                        // MaskNr setter then no longer pins the mask to a submask and accepts
                        // null.
                        MaskNr = MasksSubNr = null;
                        break;
                    case PDTREE_LEVEL.MASK:
                        MasksSubNr = null;
                        break;
                    case PDTREE_LEVEL.SUBMASK:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException ( nameof ( TreeLevel ), value, null );
                }
            }
        }

        internal String SortIndex => GetSortIndex ( FieldName, MaskNr, MasksSubNr );

        #endregion Public Properties

        #region Public Methods

        public static string GetSortIndex ( String fieldName, short? maskNr, short? masksSubNr )
        {
            // Null numbers format as empty text. Field "Len" alone gives "Len++", mask 5 gives
            // "Len++0000000005", and submask 12 with mask 5 gives "Len+0000000012+0000000005".
            // Because '+' sorts before digits, an ordinal sort puts the field-only entry first,
            // then the mask-only entries by mask, then the submask entries by submask.
            return $"{fieldName}+{masksSubNr:0000000000}+{maskNr:0000000000}";
        }

        public override int DBInsert ( )
        {
            // Virtual entries are never written and report 0. A real entry must name its field,
            // since FieldName leads the sort key.
            if ( IsVirtual )
                return 0;
            if ( String.IsNullOrEmpty ( FieldName ) )
                throw new ArgumentException ( nameof ( FieldName ) + " must be set before" );
            return base.DBInsert ( );
        }

        public override int DBUpdate ( )
        {
            return IsVirtual ? 0 : base.DBUpdate ( );
        }

        public override String ToString ( )
        {
            return $"{base.ToString ( )}, FieldName='{FieldName}', MaskNr={MaskNr}, MasksSubNr={MasksSubNr}, " +
                   $"{InheritValues.DebugStr ( "InheritValues", "NOT InheritValues" )}, {Hidden.DebugStr ( "HIDDEN", "Visible" )}" +
                   $"{IsVirtual.DebugStr ( ", VIRTUAL", "" )}{IsRoot.DebugStr ( ", ROOT", "" )}, SI={SortIndex}";
        }

        public int CompareTo ( PartsDefaults other )
        {
            // Uses the same ordinal SortIndex order as DefaultSort.
            return String.Compare ( SortIndex, other.SortIndex, StringComparison.Ordinal );
        }

        public String DebugPrint
        {
            // Indents four spaces per step of the TreeLevel value.
            get => $"{' '.Repeat ( 4 * (int)TreeLevel )}{this}";
        }

        /// <summary>
        /// Builds an unsaved placeholder for a missing level above this entry and copies FieldName.
        /// For MASK it takes the mask number from this entry's submask, which reads FMasksSub. For
        /// PART the TreeLevel setter leaves both numbers null.
        /// </summary>
        internal PartsDefaults GetVirtualParent ( PDTREE_LEVEL treeLevel )
        {
            var result = new PartsDefaults
                         {
                             FieldName = FieldName,
                             TreeLevel = treeLevel,
                             IsVirtual = true
                         };
            if ( treeLevel == PDTREE_LEVEL.MASK )
                result.MaskNr = FMasksSub.MaskNr;
            return result;
        }

        internal Boolean IsChildOf ( PartsDefaults parent )
        {
            // Any entry one level below the root belongs to the root regardless of field.
            // Otherwise the field must match: a MASK belongs to its field's PART, and a SUBMASK
            // only to the MASK with the same MaskNr.
            if ( TreeLevel == parent.TreeLevel + 1 && parent.IsRoot )
                return true;
            if ( FieldName != parent.FieldName )
                return false;
            return TreeLevel == PDTREE_LEVEL.MASK && parent.TreeLevel == PDTREE_LEVEL.PART ||
                   MaskNr == parent.MaskNr && TreeLevel == PDTREE_LEVEL.SUBMASK && parent.TreeLevel == PDTREE_LEVEL.MASK;
        }

        #endregion Public Methods
    }

    public class PartsDefaultsList : WTDataBoundList<PartsDefaults>
    {
        #region Public Constructors

        public PartsDefaultsList ( ) : base ( null ) { }

        #endregion Public Constructors

        #region Public Methods

        public override void DefaultSort ( )
        {
            Sort ( ( pd1, pd2 ) => String.Compare ( pd1.SortIndex, pd2.SortIndex, StringComparison.Ordinal ) );
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Caches all entries of table <see cref="PartsDefaults" />. For easier access use <see cref="GetInstance()" />
    /// </summary>
    public class PartsDefaultsCache : Dictionary<String, PartsDefaults>
    {
        #region Private Fields

        /// <summary>
        /// One list shared by the cache and the tree, loaded on the first GetList call. Add and
        /// Remove use the field directly, so GetList must have run; the singleton ensures this
        /// through LoadData.
        /// </summary>
        private static PartsDefaultsList sourcePartsDefaultsList;
     
        /// <summary>
        /// Returned when no level matches. It is virtual, so saving it does nothing, and every
        /// caller receives the same object.
        /// </summary>
        public static readonly PartsDefaults DefaultPD = new PartsDefaults { IsVirtual = true };
        /// <summary>
        /// Built and loaded on the first GetInstance call; later calls return the same instance.
        /// </summary>
        private static readonly Lazy<PartsDefaultsCache> instance = new Lazy<PartsDefaultsCache> ( ( ) => new PartsDefaultsCache ( ).LoadData ( ) );
        private readonly Func<PartsDefaults, bool> defaultMatchFunc = pd => true;
        /// <summary>
        /// Accepts entries that are hidden or have a value.
        /// </summary>
        private readonly Func<PartsDefaults, bool> hiddenMatchFunc = pd => pd.Hidden || pd.HasValue;
        private readonly Func<PartsDefaults, bool> valueMatchFunc = pd => pd.HasValue;

        #endregion Private Fields

        #region Public Methods

        public static PartsDefaultsCache GetInstance ( )
        {
            return instance.Value;
        }

        public static PartsDefaultsList GetList ( )
        {
            if ( sourcePartsDefaultsList == null ) {
                sourcePartsDefaultsList = new PartsDefaultsList ( );
                sourcePartsDefaultsList.Load ( );
                // DefaultSort is skipped for an empty list.
                if ( sourcePartsDefaultsList.Any ( ) )
                    sourcePartsDefaultsList.DefaultSort ( );
            }
            return sourcePartsDefaultsList;
        }

        public PartsDefaultsCache LoadData ( )
        {
            Clear ( );
            // Calls the two-argument Dictionary.Add, not the overload below. Two entries with the
            // same field, mask and submask would make it throw ArgumentException.
            GetList ( ).ForEach ( pd => Add ( pd.SortIndex, pd ) );
            return this;
        }

        public void Add ( PartsDefaults pd )
        {
            // Re-sorts the shared list and then rebuilds the whole dictionary from it.
            sourcePartsDefaultsList.Add ( pd );
            sourcePartsDefaultsList.DefaultSort ( );
            LoadData ( );
        }

        public void Remove ( PartsDefaults pd )
        {
            // Removing an item keeps the order, so no re-sort is needed before the rebuild.
            sourcePartsDefaultsList.Remove ( pd );
            LoadData ( );
        }

        public PartsDefaults GetItem ( String fieldName, short? maskNr = null, short? masksSubNr = null )
        {
            // Exact lookup only; the indexer throws KeyNotFoundException when the key is absent.
            return this [ PartsDefaults.GetSortIndex ( fieldName, maskNr, masksSubNr ) ];
        }

        public PartsDefaults GetBestMatch ( String fieldName, short? maskNr = null, short? masksSubNr = null, Func<PartsDefaults, Boolean> matchFunc = null )
        {
            var sortIndex = PartsDefaults.GetSortIndex ( fieldName, maskNr, masksSubNr );
            // Tries the keys from most to least specific and returns the first one present that
            // passes matchFunc, or any present entry when matchFunc is null. For ("Len", 5, 12)
            // the order is "Len+0000000012+0000000005", then "Len++0000000005", then "Len++", and
            // finally DefaultPD.
            if ( ContainsKey ( sortIndex ) && ( matchFunc != null ? matchFunc ( this [ sortIndex ] ) : defaultMatchFunc ( this [ sortIndex ] ) ) )
                return this [ sortIndex ];
            sortIndex = PartsDefaults.GetSortIndex ( fieldName, maskNr, null );
            if ( ContainsKey ( sortIndex ) && ( matchFunc != null ? matchFunc ( this [ sortIndex ] ) : defaultMatchFunc ( this [ sortIndex ] ) ) )
                return this [ sortIndex ];
            sortIndex = PartsDefaults.GetSortIndex ( fieldName, null, null );
            if ( ContainsKey ( sortIndex ) && ( matchFunc != null ? matchFunc ( this [ sortIndex ] ) : defaultMatchFunc ( this [ sortIndex ] ) ) )
                return this [ sortIndex ];
            return DefaultPD;
        }

        public PartsDefaults GetBestValueMatch ( String fieldName, short? maskNr = null, short? masksSubNr = null )
        {
            return GetBestMatch ( fieldName, maskNr, masksSubNr, valueMatchFunc );
        }

        public PartsDefaults GetBestHiddenMatch ( String fieldName, short? maskNr = null, short? masksSubNr = null )
        {
            return GetBestMatch ( fieldName, maskNr, masksSubNr, hiddenMatchFunc );
        }

        public IEnumerable<String> GetAvailableFields ( )
        {
            // Reads the shared list, so entries added through Add are included.
            return GetList ( ).Select ( pd => pd.FieldName ).Distinct ( );
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Creates and manages an in-memory-tree of all entries of table <see cref="PartsDefaults" /> per field.<br />Usage: LoadData() must be called once
    /// before using!
    /// </summary>
    public class PartsDefaultsTree : WTTree<PartsDefaults>
    {
        /// <summary>The tree's own node holds the virtual root entry, parent of each field's part entry.</summary>
        public PartsDefaultsTree ( ) : base ( new PartsDefaults { TreeLevel = PDTREE_LEVEL.ROOT } ) { }

        #region Public Methods

        /// <summary>About module <see href="https://stackoverflow.com/questions/1486367/an-elegant-way-to-turn-a-list-into-a-tree" />.</summary>
        /// <remarks>See <seealso cref="PartsDefaults.IsChildOf" />.</remarks>
        public void LoadData ( )
        {
            // Relies on the shared list already being sorted by SortIndex, which keeps each
            // field's entries together and parents ahead of children.
            LoadTree ( PartsDefaultsCache.GetList ( ) );
        }


        private void LoadTree ( [NotNull] PartsDefaultsList pdList )
        {
            if ( pdList.Count == 0 )
                return;
            // Advances only when an entry is attached. The other branches move the cursor or
            // insert a virtual node, and the same entry is tried again.
            var i = 0;
            var fieldName = pdList [ 0 ].FieldName;
            // The cursor starts at the tree itself, whose value is the virtual ROOT.
            WTTree<PartsDefaults> actualTreeNode = this;
            while ( i < pdList.Count ) {
                var thisPD = pdList [ i ];
                if ( thisPD.FieldName == fieldName ) {
                    // At the same level as the cursor, the entry is attached as a sibling if it
                    // belongs to the cursor's parent; otherwise the cursor climbs to the field's
                    // PART node and the entry is retried.
                    if ( thisPD.TreeLevel == actualTreeNode.Value.TreeLevel ) {
                        if ( thisPD.IsChildOf ( actualTreeNode.Parent.Value ) ) {
                            i++;
                            actualTreeNode = actualTreeNode.Parent.AddChild ( thisPD );
                        }
                        else
                            actualTreeNode = actualTreeNode.GetThisOrParent ( item => item.TreeLevel == PDTREE_LEVEL.PART );
                    }
                    else if ( thisPD.TreeLevel == actualTreeNode.Value.TreeLevel + 1 ) {
                        // One level deeper, the entry is attached under the cursor, for example a
                        // SUBMASK with MaskNr 5 under the MASK 5 node. The same submask met at a
                        // MASK 7 node sends the cursor back to PART.
                        if ( thisPD.IsChildOf ( actualTreeNode.Value ) ) {
                            i++;
                            actualTreeNode = actualTreeNode.AddChild ( thisPD );
                        }
                        else
                            actualTreeNode = actualTreeNode.GetThisOrParent ( item => item.TreeLevel == PDTREE_LEVEL.PART );
                    }
                    else {
                        // On a level gap, a virtual parent one level below the cursor is inserted
                        // and entered. From PART, a SUBMASK with MaskNr 5 gets a virtual MASK 5
                        // and is attached beneath it on the next pass. A field without its own
                        // PART entry gets a virtual PART under the root.
                        actualTreeNode = actualTreeNode.AddChild ( thisPD.GetVirtualParent ( actualTreeNode.Value.TreeLevel + 1 ) );
                    }
                }
                else {
                    // For a new field, the cursor restarts at Root without advancing, so the entry
                    // is placed from the top on the next pass.
                    actualTreeNode = Root;
                    fieldName = thisPD.FieldName;
                }
            }
        }

        public void DebugPrint ( )
        {
            // Writes each node's indented DebugPrint line to the Trace listeners.
            Traverse ( pd => Trace.WriteLine ( pd.DebugPrint ) );
        }

        #endregion Public Methods
    }
}
