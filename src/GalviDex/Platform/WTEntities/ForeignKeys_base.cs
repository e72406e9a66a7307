/*
 * Models a cutting-data record whose machining values recalculate each other and convert between
 * inch and metric units, with lazily loaded material, material class and coolant entities. Setting
 * Metric rescales the length and speed fields. Calc recomputes dependent values after a single
 * field changes: it derives spindle speed S from Vc and DM and feed F from fz, Teeth and S, or
 * works in the reverse direction. CutData10 adds a cut type, the part variants store their number
 * under a different active-entity key, and the two lists add, remove and bulk-delete records in
 * both memory and the CutData table.
 */
using System;
using System.Data;
using GalviDex.Base;


namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// CutData tends to have lots of unmaintained fields. However long we can do our best.
    /// </summary>
    [DBTable("CutData", "ID", KeyName = "Nr")]
    [ChildRelation("CustomData", "CutDataNr", false, DeleteChild = true)]
    public class CutData : WTEntity
    {
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region DB fields

        private float _Vc;
        [DBFieldFloat]
        public float Vc
        {
            get { return _Vc; }
            // Like most setters here, it notifies only on a real change, so assigning the same
            // value raises no event.
            set { if (_Vc != value) { _Vc = value; OnPropertyChanged("Vc"); } }
        }

        private float _ap;
        [DBFieldFloat]
        public float ap
        {
            get { return _ap; }
            set { if (_ap != value) { _ap = value; OnPropertyChanged("ap"); } }
        }

        private float _ae;
        [DBFieldFloat]
        public float ae
        {
            get { return _ae; }
            set { if (_ae != value) { _ae = value; OnPropertyChanged("ae"); } }
        }

        private float _DM;
        [DBFieldFloat]
        public float DM
        {
            get { return _DM; }
            set { if (_DM != value) { _DM = value; OnPropertyChanged("DM"); } }
        }

        private float _fz;
        [DBFieldFloat]
        public float fz
        {
            get { return _fz; }
            set { if (_fz != value) { _fz = value; OnPropertyChanged("fz"); } }
        }

        /// <summary> Virtual computed property. </summary>
        public float Threads
        {
            get
            {
                // Example: fz 0.25 gives 4; a zero or negative fz gives 0 instead of dividing.
                if (fz > 0) return (1F / fz);
                else return 0;
            }
        }

        private TimeSpan _Time;
        [DBFieldTimeSpan(DBFieldName = "[Time]", DefaultValue = null)]
        public TimeSpan Time
        {
            get { return _Time; }
            set { SetField<TimeSpan>(ref _Time, value); }
        }

        /// <summary> Virtual computed property. </summary>
        public string TimeString
        {
            get { return Time.ToDisplayString("s"); }
            set 
            {
                TimeSpan ts;
                // Text that does not parse leaves Time unchanged.
                if (WTTimeSpanFormatter.TryParse(value, "s", out ts))
                    Time = ts;
            }
        }

        private float _P;
        [DBFieldFloat]
        public float P
        {
            get { return _P; }
            set { if (_P != value) { _P = value; OnPropertyChanged("P"); } }
        }

        private float _L;
        [DBFieldFloat]
        public float L
        {
            get { return _L; }
            set { if (_L != value) { _L = value; OnPropertyChanged("L"); } }
        }

        private float _tc;
        [DBFieldFloat]
        public float tc
        {
            get { return _tc; }
            set { if (_tc != value) { _tc = value; OnPropertyChanged("tc"); } }
        }

        private int _Teeth;
        [DBFieldInt]
        public int Teeth
        {
            get { return _Teeth; }
            set
            {
                _Teeth = value;
                // Zero or negative counts become 1, and for MaskNr 5, 6 or 7 any value becomes 1.
                // MaskNr is read at assignment time, so it must be set before Teeth for that rule
                // to apply.
                if (value <= 0) _Teeth = 1;
                // for masks 5 6 7 teeth are always 1 and fz is feed per revolution
                if (MaskNr == 5 || MaskNr == 6 || MaskNr == 7) _Teeth = 1;
            }
        }

        private float _F;
        [DBFieldFloat]
        public float F
        {
            get { return _F; }
            set { if (_F != value) { _F = value; OnPropertyChanged("F"); } }
        }

        private int _S;
        [DBFieldInt]
        public int S
        {
            get { return _S; }
            set { if (_S != value) { _S = value; OnPropertyChanged("S"); } }
        }

        /// <summary>
        /// Calc recognizes this name as the trigger for recomputing from S.
        /// </summary>
        public const string S_DataMemberName = "SAsSingle";
        public float SAsSingle
        {
            get { return S; }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even: 2.5
            // becomes 2 and 3.5 becomes 4.
            set { S = Convert.ToInt32(value); }
        }

        public static bool GetFS(int toolNr, int? materialNr, ref float feed, ref int speed)
        {
            // Takes the first matching CutData row for the tool, narrowed to the material when one
            // is given, through the default provider rather than this record's provider.
            using (WTDataSet data = WTDataProvider.GetDefaultInstance().OpenDataset(String.Format("SELECT TOP 1 F AS Feed, S AS Speed FROM CutData WHERE ToolNr = {0}", toolNr) +
                                                                                     (materialNr.HasValue ? String.Format(" AND MaterialNr={0}", materialNr.Value) : "")))
            {
                bool isEmpty = data.IsEmpty();
                // feed and speed keep their incoming values when no row matches; the return value
                // tells the caller which case happened.
                if (!isEmpty)
                {
                    feed = data.GetFieldValue<float>("Feed");
                    speed = data.GetFieldValue<int>("Speed");
                }
                return !isEmpty;
            }
        }

        private bool _Metric;
        [DBFieldBool]
        public bool Metric
        {
            get { return _Metric; }
            set
            {
                // Only an actual change converts the stored values, so setting the same unit twice
                // does not rescale twice.
                if (_Metric != value)
                {
                    log.Debug("Changing Metric value and recalculating all CutData accordingly");
                    _Metric = value;
                    CalcInchMetricValues();
                }
            }
        }

        private string _Rem;
        [DBFieldString]
        public string Rem
        {
            get { return _Rem; }
            set { if (_Rem != value) { _Rem = value; OnPropertyChanged("Rem"); } }
        }

        /// <summary>
        /// FillDataFromSource does not read this from the row, so it keeps whatever callers assign;
        /// the Teeth setter reads it.
        /// </summary>
        public int MaskNr;

        private Material _Material;

        public string DMC
        {
            get
            {
                // Without a material class, DMC reads as an empty string and writes to it are
                // dropped.
                if (MatClass == null) return "";
                return MatClass.DMC;
            }
            set
            {
                if (MatClass != null)
                    MatClass.DMC = value;
            }
        }

        public string MatNorm1Name
        {
            get
            {
                // The configured material field name wins; otherwise the StNr member is used.
                if (!string.IsNullOrEmpty(AppUserSettings.GetInstance().MaterialField1))
                {
                    return AppUserSettings.GetInstance().MaterialField1;
                }
                else
                {
                    return "StNr";
                }
            }
        }

        public string MatNorm1
        {
            get
            {
                // Reads the Material member named by MatNorm1Name. A missing material or a null
                // value reads as an empty string, and writes are dropped when there is no
                // material.
                return Material?.GetFieldOrPropertyValueByName(MatNorm1Name)?.ToString() ?? "";
            }
            set
            {
                if (Material != null)
                    Material.SetFieldOrPropertyValueByName(MatNorm1Name, value);
            }
        }

        /// <summary>
        /// Ersetzt durch universelle Materialnorm MatNorm1
        /// dient jetzt nur noch fürs AusgabeProgramm
        /// </summary>
        public string StNr
        {
            get
            {
                if (Material == null) return "";
                return Material.StNr;
            }
            set
            {
                if (Material != null)
                    Material.StNr = value;
            }
        }

        private int? _MaterialNr;
        [DBFieldInt(DefaultValue = null)]
        public int? MaterialNr
        {
            get { return _MaterialNr; }
            set { _MaterialNr = value; }
        }

        public Material Material
        {
            get
            {
                // A null MaterialNr clears the cache; otherwise the Material is reloaded only when
                // its number differs from the cached one.
                if (MaterialNr == null)
                    _Material = null;
                else
                    if ((_Material == null) || (MaterialNr != _Material.Nr))
                    {
                        // Convert.ToInt64 widens the nullable number, which is known to be
                        // non-null on this branch.
                        _Material = new Material(WTDP, Convert.ToInt64(MaterialNr));
                        _Material.FillData(false);
                    }
                return _Material;
            }
        }

        private long _MatClassNr;
        [DBFieldLong]
        public long MatClassNr
        {
            get { return _MatClassNr; }
            set { if (_MatClassNr != value) { _MatClassNr = value; OnPropertyChanged("MatClassNr"); } }
        }

        private MatClass _MatClass;
        public MatClass MatClass
        {
            get
            {
                // Same caching as Material, with 0 meaning no class.
                if (MatClassNr == 0) 
                    _MatClass = null;
                else
                    if ((_MatClass == null) || (MatClassNr != _MatClass.Nr))
                    {
                        _MatClass = new MatClass(WTDP, MatClassNr);
                        _MatClass.FillData(false);
                    }
                return _MatClass;
            }
        }

        public string MatDescription
        {
            get
            {
                // The material class takes priority; Material is consulted only when there is no
                // class.
                if (MatClass == null)
                {
                    if (Material == null) return "";
                    return Material.Description;
                }
                return MatClass.Description;
            }
        }

        public string MatQuality
        {
            get
            {
                if (MatClass == null)
                {
                    if (Material == null) return "";
                    return Material.Quality;
                }
                return MatClass.Quality;
            }
        }
                
        private int _CoolentType;
        [DBFieldInt]
        public int CoolentType
        {
            get { return _CoolentType; }
            set { if (_CoolentType != value) { _CoolentType = value; OnPropertyChanged("CoolentType"); } }
        }

        private CoolentType _CoolentTypeInstance;
        protected CoolentType CoolentTypeInstance
        {
            get
            {
                // Same caching as Material, with 0 meaning no coolant.
                if (CoolentType == 0)
                    _CoolentTypeInstance = null;
                else
                    if ((_CoolentTypeInstance == null) || (CoolentType != _CoolentTypeInstance.Nr))
                    {
                        _CoolentTypeInstance = new CoolentType(WTDP, CoolentType);
                        _CoolentTypeInstance.FillData(false);
                    }
                return _CoolentTypeInstance;
            }
        }

        public string CoolentTypeName
        {
            get
            {
                if (CoolentTypeInstance != null)
                    return CoolentTypeInstance.CoolentName;

                // A dash is returned when CoolentType is 0.
                return "-";
            }
        }

        #region Relation fields

        private int? _ToolNr;
        [DBFieldInt(DefaultValue = null)]
        public int? ToolNr
        {
            get { return _ToolNr; }
            // A 0 is stored as null, so a record read with ToolNr 0 has no tool.
            set { _ToolNr = value == 0 ? null : value; }
        }

        private int? _PartId;
        [DBFieldInt(DefaultValue = null)]
        public int? PartId
        {
            get { return _PartId; }
            set { _PartId = value == 0 ? null : value; }
        }

        #endregion

        #endregion Fields

        #region Constructors

        public CutData() : base() { }

        /// <summary>
        /// This constructor is protected, so outside code creates a provider-bound record through a
        /// subclass such as CutData10.
        /// </summary>
        protected CutData(WTDataProvider wtdp = null, long nr = 0) : base (wtdp, nr) { }
        
        #endregion

        public override string ToString()
        {
            return String.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}'",
                                  GetType().Name, Nr, Rem, Teeth, Metric, MaterialNr, MatClassNr, ToolNr, PartId, CoolentTypeName);
        }

        public override void FillDataFromSource(DataRow dr)
        {
                // Metric is set first, so any rescaling it triggers acts on values that the
                // following lines overwrite; loaded values are never converted.
                Metric = WTDataProvider.GetFieldValue<Boolean>(dr, "Metric");
                Vc = WTDataProvider.GetFieldValue<Single>(dr, "Vc");
                ap = WTDataProvider.GetFieldValue<Single>(dr, "ap");
                ae = WTDataProvider.GetFieldValue<Single>(dr, "ae");
                // Teeth goes through its setter, so a stored 0 becomes 1.
                Teeth = WTDataProvider.GetFieldValue<Int32>(dr, "Teeth");
                DM = WTDataProvider.GetFieldValue<Single>(dr, "DM");
                fz = WTDataProvider.GetFieldValue<Single>(dr, "fz");
                Time = DBFieldTimeSpan.GetFromDBValue(WTDataProvider.GetFieldValue(dr, "Time"));
                P = WTDataProvider.GetFieldValue<Single>(dr, "P");
                S = WTDataProvider.GetFieldValue<Int32>(dr, "S");
                F = WTDataProvider.GetFieldValue<Single>(dr, "F");
                L = WTDataProvider.GetFieldValue<Single>(dr, "L");
                tc = WTDataProvider.GetFieldValue<Single>(dr, "tc");
                Rem = WTDataProvider.GetFieldValue<string>(dr, "Rem");
                MaterialNr = WTDataProvider.GetFieldValue<int?>(dr, "MaterialNr");
                MatClassNr = WTDataProvider.GetFieldValue<Int64>(dr, "MatClassNr");
                // PartId and ToolNr are read as integers, and their setters turn a 0 into null.
                PartId = WTDataProvider.GetFieldValue<Int32>(dr, "PartId");
                ToolNr = WTDataProvider.GetFieldValue<Int32>(dr, "ToolNr");
                CoolentType = WTDataProvider.GetFieldValue<Int32>(dr, "CoolentType");
        }

        #region Calculation functions

        public void Calc(string fieldName)
        {
            try
            {
                log.Info(String.Format("Changed: {0}", fieldName));

                // Each case recomputes only the values derived from the changed field. DM or Vc
                // give a new S and then F; Teeth or fz give a new F; S gives Vc and fz; F gives
                // fz. L and unknown names change nothing.
                switch (fieldName)
                {
                    case "DM":
                        Calc_S();
                        Calc_F();
                        break;
                    case "Vc":
                        Calc_S();
                        Calc_F();
                        break;
                    case "L":
                        break;
                    case "Teeth":
                        Calc_F();
                        break;
                    case "fz":
                        Calc_F();
                        break;
                    case S_DataMemberName:
                        Calc_Vc();
                        Calc_fz();
                        break;
                    case "F":
                        Calc_fz();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as CalculationException, with the original exception as
                // the inner exception.
                throw new CalculationException("Calculation failed.\n" + ex.Message, ex);
            }
        }
                
        private void Calc_tc()
        {
            log.Info("        ...calculating tc");
            // Example: L 120 and F 600 give tc = 120 * 60 / 600 = 12; an F of 0 or less gives 0.
            if (F > 0)
                tc = L * 60 / F;
            else 
            {
                tc = 0;
                log.Info("        ...skipped (F == 0)");
            }
        }
       
        public void Set_DM_Z(float dmc, int z)
        {
            DM = dmc;
            Teeth = z;
            // S is computed before F because F uses the new S.
            Calc_S();
            Calc_F();
        }

        private void Calc_S()
        {
            log.Info("        ...calculating S");
            // Example with IsMetric true: Vc 100 and DM 10 give S = 100 * 1000 / (π * 10) ≈ 3183.
            if (DM > 0)
                S = Convert.ToInt32(Vc * RotationCoeff / (Math.PI * DM));
            else 
            { 
				S = 0;
				log.Info("        ...skipped (DM == 0)");
			}
        }

        private void Calc_F()
        {
            log.Info("        ...calculating F");
            // Example: fz 0.05, Teeth 4 and S 3183 give F ≈ 636.6.
            F = fz * Teeth * S;
        }

        private void Calc_Vc()
        {
            log.Info("        ...calculating Vc");
            // Inverse of Calc_S: DM 10, S 3183 and coefficient 1000 give Vc ≈ 100.
            Vc = Convert.ToSingle(Math.PI * DM * S / RotationCoeff);
        }
        
        private void Calc_fz()
        {
            log.Info("        ...calculating fz");
            // Inverse of Calc_F: F 636.6, Teeth 4 and S 3183 give fz ≈ 0.05.
            if (Teeth > 0 && S > 0)
                fz = F / (Teeth * S);
            else 
            {
                fz = 0;
                log.Info("        ...skipped (Teeth or S == 0)");
			}
        }

        public bool IsMetric
        {
            // IsMetric is the negation of the stored Metric flag, and both setters go through
            // Metric, so the conversion runs whichever one is set.
            get { return !Metric; }
            set { Metric = !value; }
        }

        /// <summary>
        /// Runs after Metric has already changed, so IsMetric gives the target units. Lengths,
        /// L among them, use 25.4 per inch, and Vc uses 3.28084 per foot.
        /// </summary>
        private void CalcInchMetricValues()
        {
            try
            {
                // Example: turning IsMetric on turns DM 0.5 into 12.7 and Vc 328.084 into 100; S,
                // Teeth, P and tc are not rescaled.
                if (IsMetric)
                {
                    ap *= 25.4F;
                    ae *= 25.4F;
                    DM *= 25.4F;
                    F *= 25.4F;
                    fz *= 25.4F;
                    
                    Vc /= 3.28084F;
                    L *= 25.4F;
                }
                else
                {
                    ap /= 25.4F;
                    ae /= 25.4F;
                    DM /= 25.4F;
                    F /= 25.4F;
                    fz /= 25.4F;
                    
                    Vc *= 3.28084F;
                    L /= 25.4F;
                    
                }
            }
            catch (Exception ex)
            {
                log.Error("An error while applying Metric/Inch mode has occured", ex);
                throw new CalculationException("An error while applying Metric/Inch mode has occured", ex);
            }
        }

        private int RotationCoeff
        {
            get
            {
                // Returns 1000 when IsMetric is true, otherwise 12; Calc_S and Calc_Vc both use
                // it.
                if (IsMetric) return 1000;
                else return 12;
            }
        }

        public virtual void StoreActiveCutDataNrPT()
        {
            // The base always throws; CutData10 and the part classes override it to store their
            // number.
            throw new NotImplementedException("CutData.StoreActiveCutDataNrPT() must not ever be called");
        }

        public void FillFromCutter(Cutter cutter)
        {
            // Metric is copied first so its rescaling runs before the cutter values overwrite DM,
            // ap, ae and fz; Teeth still goes through its minimum-of-1 rule.
            Metric = cutter.NonMetric;
            DM = cutter.DMC;
            Teeth = cutter.Teeth;
            ap = cutter.ap;
            ae = cutter.ae;
            fz = cutter.fz;
        }

        #endregion
    }

    #region Boundaries Related

    /// <summary>
    /// Shares the CutData table and its CustomData child rule with its base, and adds TypeOfCut.
    /// </summary>
    [DBTable("CutData", "ID", KeyName = "Nr")]
    [ChildRelation("CustomData", "CutDataNr", false, DeleteChild = true)]
    public class CutData10 : CutData
    {
        protected int _TypeOfCut;
        [DBFieldInt]
        public int TypeOfCut 
        {
            get { return _TypeOfCut; }
            set 
            {
                _TypeOfCut = value;
                // Reloads the TypeOfCut entity only when the number changes; 0 means none.
                if (_TypeOfCut == 0)
                    TypeOfCutInstance = null;
                else if ((TypeOfCutInstance == null) || (_TypeOfCut != TypeOfCutInstance.Nr))
                {
                    TypeOfCutInstance = new TypeOfCut(WTDP, Convert.ToInt32(value));
                    TypeOfCutInstance.FillData(false);
                }
            }
        }

        private TypeOfCut TypeOfCutInstance;
        public string TypeOfCutName
        {
            get
            {
                // Empty when no cut type is set.
                return TypeOfCutInstance?.Name ?? "";
            }
        }

        public override void FillDataFromSource(DataRow dr)
        {
            base.FillDataFromSource(dr);
            // Read after the base fields; its setter loads the matching TypeOfCut entity.
            TypeOfCut = WTDataProvider.GetFieldValue<int>(dr, "TypeOfCut");
        }

        public override string ToString()
        {
            return String.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}', TypeOfCutName='{10}'",
                                  GetType().Name, Nr, Rem, Teeth, Metric, MaterialNr, MatClassNr, ToolNr, PartId, CoolentTypeName, TypeOfCutName);
        }

        #region Constructors

        public CutData10() : base() { }

        public CutData10(WTDataProvider wtdp = null, long nr = 0)
            : base(wtdp, nr) { }
        #endregion  Constructors

        public override void StoreActiveCutDataNrPT()
        {
            ActiveEntity<ToolCutData>.KeyValue = NrAsInt;       //overriden, photo2tool may still use it
        }
    }

    /// <summary>used to 'denormalize'-copy cutdetailted specific for specific tool or part</summary>
    public class PartCutData : CutData, ITempSettingBound
    {
        public PartCutData(WTDataProvider wtdp = null, long nr = 0) : base(wtdp, nr) { }
        public PartCutData() { }
        public override void StoreActiveCutDataNrPT()
        {
            // Stores the number under the PartCutData active key, which PartCutData10 also uses.
            ActiveEntity<PartCutData>.KeyValue = NrAsInt;
        }
        /// <summary>
        /// Name of the setting this type is bound to through ITempSettingBound.
        /// </summary>
        public string SettingName() { return "ActiveCutDataNrP"; }
    }

    /// <summary>used to 'denormalize'-copy cutdetailted specific for specific tool or part</summary>
    public class PartCutData10 : CutData10
    {
        public PartCutData10(WTDataProvider wtdp = null, long nr = 0) : base(wtdp, nr) { }
        public override void StoreActiveCutDataNrPT()
        {
            ActiveEntity<PartCutData>.KeyValue = NrAsInt;       //overriden, photo2tool may still use it
        }
    }

    public class CutDataList : ForeignEntitiesList<CutData>
    {
        public CutDataList(WTDataProvider wtdp = null, long toolPartId = 0) : base(wtdp, Convert.ToInt32(toolPartId)) { }

        /// <summary>
        /// The item is added to the list before the insert, so a failing insert leaves it in the
        /// list; the returned Nr is the one after DBInsert.
        /// </summary>
        public override long DBAdd(CutData cutData)
        {
            Add(cutData);
            cutData.DBInsert();
            return cutData.Nr;
        }

        public override void DBRemove(CutData cutData)
        {
            // The item is deleted from the database before the list, so a failing delete keeps it
            // in the list.
            cutData.DBDelete();
            Remove(cutData);
        }

        public override void DBRemoveAll()
        {
            // Clears memory first, then deletes every CutData row whose column named by
            // ItemKeyName equals ParentId, passed as a parameter.
            Clear();
            WTDP.ExecuteNonQuery("DELETE FROM CutData " +
                                 "WHERE " + ItemKeyName + "=@" + ItemKeyName, new string[] { ItemKeyName }, new object[] { ParentId });
        }
    }

    /// <summary>
    /// Container with extension.
    /// </summary>
    public class CutDataList10 : ForeignEntitiesList<CutData10>
    {
        public CutDataList10(WTDataProvider wtdp = null, long toolPartId = 0) : base(wtdp, Convert.ToInt32(toolPartId)) { }

        /// <summary>
        /// Same add and remove order as CutDataList.
        /// </summary>
        public override long DBAdd(CutData10 cutData)
        {
            Add(cutData);
            cutData.DBInsert();
            return cutData.Nr;
        }

        public override void DBRemove(CutData10 cutData)
        {
            cutData.DBDelete();
            Remove(cutData);
        }

        public override void DBRemoveAll()
        {
            Clear();
            // Same bulk delete as CutDataList, also aimed at the CutData table.
            WTDP.ExecuteNonQuery("DELETE FROM CutData " +
                                 "WHERE " + ItemKeyName + "=@" + ItemKeyName, new string[] { ItemKeyName }, new object[] { ParentId });
        }

        public CutDataList10 GetSorted(Comparison<CutData10> comparison = null)
        {
            // Without a comparison it uses CompareForSort; the list is sorted in place and the
            // same instance is returned.
            comparison = comparison ?? CompareForSort;
            Sort(comparison);
            return this;
        }

        public static int CompareForSort(CutData10 cd1, CutData10 cd2)
        {
            // Orders by DMC text, then ap, then ae, then Nr. Example: equal DMC with ap 2 against
            // 3 gives a negative result. DMC is empty for records without a material class, so
            // those records order among themselves by the later keys.
            int result = cd1.DMC.CompareTo(cd2.DMC);
            if (result == 0)
            {
                result = cd1.ap.CompareTo(cd2.ap);
                if (result == 0)
                {
                    result = cd1.ae.CompareTo(cd2.ae);
                    if (result == 0)
                    {
                        // Nr as the last key gives distinct records a definite order.
                        result = cd1.Nr.CompareTo(cd2.Nr);
                        if (result == 0)
                        {
                            return 0;
                        }
                    }
                }
            }
            return result;
        }

    }

    #endregion Boundaries Related
}
