using System;
using System.Collections.Generic;
using System.IO;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    #region Documentation
    /// <summary>
    /// This class represents one entry in the main selection table DataPaths. It has fixed
    /// primary key column but has table name as variable, because configurable tables
    /// are defined in this table. This class provides 3 ways how to obtain requested
    /// DataPaths: by using Nr, by using database Row and by using Name. Nr and database
    /// Row are optimal methods how to acquire one DataPaths entry if they are extendable
    /// This class provides high extendability.
    /// </summary>
    /// <para>
    /// Fields that are not database-bound:<br />
    /// int NrAsInt-get - property which provides equivalent to Nr but in int representation, that is more suitable
    /// in many situations</para>
    /// <para>
    /// Additional functionality:<br />
    /// GetDataPathByName - returns DataPaths entry by matching Name field in database DataPaths table
    /// optional workstationId provides workstation selection. Local paths are stored by workstation</para>
    [GalviDex.Base.DBTable("DataPaths", "ID", KeyName = "Nr")]
    #endregion
    public class DataPaths : WTDataBoundWithNumNoAutoKey
    {
        #region Fields
        /// <summary>
        /// Don't set DataPath on Init()
        /// </summary>
        public bool DontSetPathOnInit;
        #endregion

        #region Properties
        /// <summary>
        /// Primary key field, which is set when dataset is created and
        /// automatic key is not set.<br />
        /// return long
        /// </summary>
        [GalviDex.Base.DBFieldInt]
        public long Nr { get; set; }

        /// <summary>
        /// see Nr, but stored in int value
        /// </summary>
        public int NrAsInt { get { return (int)Nr; } }

        /// <summary>
        /// Reference to UpNr field in the table, row, or whatever is needed. 
        /// This reference is only set to NULL initially and NULLs are not wished in resulting database.
        /// </summary>
        [GalviDex.Base.DBFieldNullableLong]
        public int? UpNr { get; set; }

        /// <summary>
        /// Position of the table / row for table selection treeview
        /// </summary>
        [GalviDex.Base.DBFieldInt]
        public int Pos { get; set; }

        /// <summary>
        /// Standard name as defined in source code sources
        /// </summary>
        [GalviDex.Base.DBFieldString]
        public string DPName { get; set; }
        /// <summary>
        /// Is directory path it self (can contain subdirectories)
        /// </summary>
        [GalviDex.Base.DBFieldBool]
        public bool IsDataPath { get; set; }
        /// <summary>
        /// Display name in user language
        /// </summary>
        [GalviDex.Base.DBFieldString]
        public string DisplayName { get; set; }
        /// <summary>
        /// Path that contains placeholder for Server Path
        /// </summary>
        [GalviDex.Base.DBFieldString]
        public string DataPath { get; set; }

        /// <summary>
        /// Workstation specific entries will be have value linked with WorkstationList
        /// </summary>
        [GalviDex.Base.DBFieldNullableLong]
        public int? WorkstationId { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty constructor for dynamic initialization
        /// </summary>
        public DataPaths()
            : base()
        {
        }

        /// <summary>
        /// Default constructor without use of security key. If primary key field is autonumber,
        /// this constructor should be used and security key set to false.
        /// </summary>
        /// <param name="_wtdp">DataProvider object</param>
        /// <param name="_activeNr">Initial Nr parameter value</param>
        public DataPaths(WTDataProvider _wtdp = null, int _activeNr = 0)
            : base(_wtdp)
        {
            // Nr is a long, so the int start value is widened; NrAsInt narrows it back and only
            // keeps its value while Nr stays within int range.
            Nr = _activeNr;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Performs selection of DataPaths specified by DPName.
        /// </summary>
        /// <param name="wtdp">Database provider with opened connection</param>
        /// <param name="dpName"></param>
        /// <param name="workstationId"></param>
        /// <returns></returns>
        public static DataPaths GetDataPathByName(WTDataProvider wtdp, string dpName, long? workstationId = null)
        {
            string sql;
            string[] paramNames;
            object[] paramValues;

            // A null workstationId matches on DPName alone, so a name stored once per workstation
            // can match any workstation's row; pass the id to get that workstation's entry.
            if (workstationId == null)
            {
                sql = "SELECT Nr FROM DataPaths WHERE DPName = @dpName";
                paramNames = new string[] { "@dpName" };
                paramValues = new object[] { dpName };
            }
            else
            {
                sql = "SELECT Nr FROM DataPaths WHERE DPName = @dpName AND WorkstationId = @wksId";
                paramNames = new string[] { "@dpName", "@wksId" };
                paramValues = new object[] { dpName, workstationId };
            }

            // Only the Nr column is selected; the full entry is loaded afterwards by FillData
            // using that key.
            using (var DS = wtdp.OpenDataset(sql, paramNames, paramValues))
            {
                // An unknown name, or a name with no row for the given workstation, yields null
                // rather than an exception.
                if (DS.IsEmpty())
                    return null;

                //Is Dataset not empty, return row Nr field value
                DataPaths result = new DataPaths(wtdp, DS.GetFieldValue<int>("Nr"));
                result.FillData(true);
                return result;
            }
        }

        #endregion

        /// <summary>
        /// This is special entity initialization method, which creates DataPaths entry struct
        /// with additional default values a then calls it's own DBUpdateOrInsert method.
        /// </summary>
        internal DataPaths Init()
        {
            DataPaths basedata;

            // Local paths are stored per workstation, so the lookup has to include WorkstationId
            // or it could pick up another workstation's row.
            if (WorkstationId != null)
                basedata = GetDataPathByName(WTDP, DPName, WorkstationId);
            else
                basedata = GetDataPathByName(WTDP, DPName);

            //GET
            if (basedata != null)
            {
                // Reusing the stored Nr makes the DBUpdateOrInsert below update the existing row
                // instead of adding a second row with the same DPName.
                Nr = basedata.Nr;

                // Taking the stored DataPath keeps a path the user already configured; only an
                // empty stored path falls through to the default below.
                DisplayName = basedata.DisplayName;
                DataPath = basedata.DataPath;
            }
            else //NEW
            {
                // A new key is the current highest key plus one, for example 17 when the last key
                // is 16, because this table has no autonumber key.
                Nr = GetLastKey(false) + 1;
                DisplayName = DPName;
            }

            // A translated caption overrides both the stored name and DPName, so DisplayName
            // follows the current language on every Init.
            string caption = WTLanguage.GetInstance("DB", false).GetEntry("DataPaths", DPName, true).Caption;
            if (!string.IsNullOrEmpty(caption))
                DisplayName = caption;

            // Entries flagged DontSetPathOnInit keep an empty path; DefUserReports and
            // LocalUserReports use this, and their default is empty anyway.
            if (string.IsNullOrEmpty(DataPath) && !DontSetPathOnInit)
                DataPath = DataPathHelper.RealPath(DataPathHelper.GetDefaultPath(DPName));

            // DBUpdateOrInsert also writes DPName and DataPath to the registry, so each Init
            // refreshes the registry copy as well as the database row.
            DBUpdateOrInsert();

            return this;
        }

        /// <summary>
        /// The registry is written before the database; if the database write fails, the registry
        /// still holds the new path.
        /// </summary>
        public override int DBUpdate()
        {
            //Set value to registry, cache will be in WTDataPaths class
            WTDataPaths.SetRegistry(DPName, DataPath);
            return base.DBUpdate();
        }

        public override int DBUpdateOrInsert()
        {
            //Set value to registry, cache will be in WTDataPaths class
            WTDataPaths.SetRegistry(DPName, DataPath);
            return base.DBUpdateOrInsert();
        }

        public override string ToString()
        {
            return string.Format(
                "DataPaths instance(Nr={0}, UpNr={1}, DPName='{2}', DataPath='{3}')",
                this.Nr, this.UpNr, this.DPName, this.DataPath);
        }
    }

    #region Documentation
    /// <summary>
    /// Provides some static get methods for extracting DataPath settings
    /// from Database
    /// </summary>
    #endregion
    public static class DataPathHelper
    {
        #region Static Variables

        /// <summary>
        /// Holds the bracketed, translated placeholder for the file server path, for example
        /// "[FileServerPath]" when no caption exists; it is set only in InitAll and RealPath
        /// depends on it.
        /// </summary>
        public static string FileServerPH;

        #endregion

        #region Static Fields

        /// <summary>
        /// Default device for servering file system that is common for program.
        /// </summary>
        public const string FSPDPName = "FileServerPath";
        private static string fsp;

        #endregion

        #region Static Properties
        /// <summary>
        /// Contains real file server path value, which is stored in DataPaths dataset
        /// with DPName field value equals to FSPDPName: "FileServerPath". This property is
        /// expected to be used in code that needs to handle with database value.
        /// </summary>
        public static string DBFileServerPath
        {
            get
            {
                // The cached value is reloaded whenever it differs from the registry copy, so a
                // path saved through DataPaths.DBUpdate is picked up on the next read.
                if (string.IsNullOrEmpty(fsp) || fsp != WTDataPaths.GetRegistry(FSPDPName))
                {
                    DataPaths dps = DataPaths.GetDataPathByName(WTDataProvider.GetDefaultInstance(), FSPDPName);
                    // With no database row, the built-in default under the application data folder
                    // is used instead.
                    if (dps == null)
                        fsp = GetDefaultPath(FSPDPName);
                    else
                        fsp = dps.DataPath;
                }

                return fsp;
            }
        }
        #endregion

        #region Init methods
        /// <summary>
        /// Initializes DataPaths dataset values. Must be performed for correct program execution.
        /// This method is normally called from Platform main selection form initialization called
        /// when login process finishes.
        /// </summary>
        public static void InitAll(int workstationId)
        {
            var languageEntry = WTLanguage.GetDefaultInstance().GetEntry("DB", "DataPaths", FSPDPName, true);
            if (!string.IsNullOrEmpty(languageEntry.Caption))
                FileServerPH = languageEntry.Caption;
            else
                FileServerPH = FSPDPName;
            // The square brackets mark the placeholder inside stored paths, so RealPath only
            // replaces the bracketed form.
            FileServerPH = "[" + FileServerPH + "]";

            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();

            //Initialize instances
            DataPaths general = new DataPaths() { WTDP = wtdp, Pos = 1, DPName = "General" };
            // The parent entries must be initialised first, because their Nr values become the
            // UpNr of the child entries below.
            general = general.Init();

            DataPaths parts = new DataPaths() { WTDP = wtdp, Pos = 2, DPName = "Parts" };
            parts = parts.Init();

            DataPaths tools = new DataPaths() { WTDP = wtdp, Pos = 3, DPName = "Tools" };
            tools = tools.Init();

            DataPaths lists = new DataPaths() { WTDP = wtdp, Pos = 4, DPName = "Lists" };
            lists = lists.Init();

            DataPaths local = new DataPaths() { WTDP = wtdp, Pos = 5, DPName = "Local" };
            local = local.Init();

            // The children's positions count from 1 inside each parent group, and the order here
            // sets the order in the selection treeview.
            var batch = new DataPaths[]
             {
                #region General Paths

                new DataPaths { WTDP = wtdp, UpNr = general.NrAsInt,   Pos = 1, DPName = DataPathHelper.FSPDPName},
                new DataPaths { WTDP = wtdp, UpNr = general.NrAsInt,   Pos = 2, DPName = "DefUserReports", DontSetPathOnInit =true },
                new DataPaths { WTDP = wtdp, UpNr = general.NrAsInt,   Pos = 3, DPName = "PresetDefs" },
                new DataPaths { WTDP = wtdp, UpNr = general.NrAsInt,   Pos = 4, DPName = "Catalogs" },

                #endregion

                #region Parts DataPaths

                new DataPaths { WTDP = wtdp, UpNr = parts.NrAsInt,     Pos = 1, DPName = "PartsLink" },
                new DataPaths { WTDP = wtdp, UpNr = parts.NrAsInt,     Pos = 2, DPName = "PartsJPG" },
                new DataPaths { WTDP = wtdp, UpNr = parts.NrAsInt,     Pos = 3, DPName = "Parts3D" },

                #endregion

                #region Tools DataPaths

                new DataPaths { WTDP = wtdp, UpNr = tools.NrAsInt,     Pos = 1, DPName = "ToolsLink" },
                new DataPaths { WTDP = wtdp, UpNr = tools.NrAsInt,     Pos = 2, DPName = "ToolsJPG" },
                new DataPaths { WTDP = wtdp, UpNr = tools.NrAsInt,     Pos = 3, DPName = "Tools3D" },

                #endregion

                #region Lists DataPaths

                new DataPaths { WTDP = wtdp, UpNr = lists.NrAsInt,     Pos = 1, DPName = "ListsLink" },

                #endregion
             };

            foreach (var dps in batch)
            {
                dps.IsDataPath = true;
                // The FileServerPath entry comes first in this batch, so later entries whose paths
                // are resolved through RealPath can already find it in the database.
                dps.Init();
            }

            // local
            SetupLocalPaths(workstationId);

            // This runs last because it needs the file server path that the calls above have just
            // stored.
            CheckAndCopyConfigFiles();
        }

        public static void CheckAndCopyConfigFiles()
        {
            string[] configFiles =
            {
                "WTComp.xml",
                "WTPresettingTool.cfg",
            };

            try
            {
                // The Conf folder is created under the file server path, while the copies go to
                // GlobalConfigDirectory; both are expected to point to the same place.
                if (!Directory.Exists(Path.Combine(WTDataPaths.FileServerPath, "Conf")))
                    Directory.CreateDirectory(Path.Combine(WTDataPaths.FileServerPath, "Conf"));

                foreach (string f in configFiles)
                {
                    // The source is the ".default" variant of each name in the application folder,
                    // for example "WTComp.default.xml" for "WTComp.xml".
                    string fromFilePath = Path.Combine(WTIO.WTApplicationRootDirectory, Path.GetFileNameWithoutExtension(f) + ".default" + Path.GetExtension(f));
                    string toFilePath = Path.Combine(WTIO.GlobalConfigDirectory, f);

                    // Existing files are never overwritten, so local edits to the configuration
                    // survive every start.
                    if (!File.Exists(toFilePath))
                        File.Copy(fromFilePath, toFilePath);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // Any IO failure or denied write, including a missing default file, is rethrown as
                // one IOException with a localised message that lists the folder and every file,
                // not only the file that failed.
                throw new IOException(string.Format(
                    WTLanguage.GetInstance("OBRETIX", false).GetMsgSafe(328, "The directory \n{0}\n isn't writeable and some configuration files are missing. Please copy following files manually from the LanriNor installation directory:\n{1}"),
                    Path.Combine(WTDataPaths.FileServerPath, "Conf"),
                    string.Join(Environment.NewLine, configFiles)
                ));
            }
        }

        public static void SetupLocalPaths(int workstationId)
        {
            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();
            DataPaths local;

            //LOCAL
            local = new DataPaths() { WTDP = wtdp, Pos = 5, DPName = "Local" };
            // The Local parent is looked up again here so this method can also be called on its
            // own, apart from InitAll.
            local = local.Init();

            var batch = new DataPaths[]
             {
                 #region LOCAL
                new DataPaths { WTDP = wtdp, UpNr = local.NrAsInt, Pos = 1, DPName = "Export", WorkstationId = workstationId },
                new DataPaths { WTDP = wtdp, UpNr = local.NrAsInt, Pos = 2, DPName = "Temp", WorkstationId = workstationId },
                new DataPaths { WTDP = wtdp, UpNr = local.NrAsInt, Pos = 3, DPName = "LocalUserReports", WorkstationId = workstationId, DontSetPathOnInit = true },
                 #endregion
             };

            foreach (var dps in batch)
            {
                dps.IsDataPath = true;
                dps.Init();
            }
        }
        #endregion

        #region DefaultPaths
        /// <summary>
        /// Returns relative path from Data directory, which is used for directories that need to have
        /// constatn path. This path belongs to first DataPath object, which defines target data source
        /// path. If there isn't no Data directory in current state, path will be empty. Even if we can't get path by its
        /// DPName, this method will return string.Empty.
        /// </summary>
        /// <param name="DPName">Path name (DPName from DataPath class) to get data for</param>
        /// <returns>path from data directory</returns>
        public static string GetDefaultPath(string DPName)
        {
            // Defaults are real paths under the application data folder, unlike
            // GetDataPathDGVDefaultPath, which returns them with the placeholder.
            string DefPath = Path.Combine(WTIO.ApplicationDataRootDirectory, "UserData\\");

            switch (DPName)
            {
                case FSPDPName:
                    return DefPath;

                case "DefUserReports":
                    return string.Empty;
                case "PresetDefs":
                    return Path.Combine(DefPath, "Presetting\\");
                case "Catalogs":
                    return DefPath;

                case "PartsLink":
                    return Path.Combine(DefPath, "Docs\\");
                case "PartsJPG":
                    return Path.Combine(DefPath, "JPG\\");
                case "Parts3D":
                    return Path.Combine(DefPath, "3D\\Parts\\");

                case "ToolsLink":
                    return Path.Combine(DefPath, "Docs\\");
                case "ToolsJPG":
                    return Path.Combine(DefPath, "JPG\\");
                case "Tools3D":
                    return Path.Combine(DefPath, "3D\\Tools\\");

                case "ListsLink":
                    return Path.Combine(DefPath, "Docs\\");

                case "Export":
                    return Path.Combine(WTIO.ApplicationDataRootDirectory, "Export\\");
                case "Temp":
                    return Path.Combine(WTIO.ApplicationDataRootDirectory, "Temp\\");
                case "LocalUserReports":
                    // LocalUserReports has the same default as DefUserReports, which is an empty
                    // string.
                    return GetDefaultPath("DefUserReports");
                default:
                    // Unknown names give an empty string, so Init leaves such an entry with an
                    // empty path.
                    return string.Empty;
            }
        }
        #endregion

        #region DG DPs
        /// <summary>
        /// This method is help method which execute in DataPathsDataGridView, 
        /// it should not be used from another context. DataPathsDataGridView
        /// refers here to get default path
        /// </summary>
        /// <param name="DPName">Path name (DPName from DataPath class) to get data for</param>
        /// <returns>path (should not be trying to access Data if any Data sources are not
        /// defined, therefore to not reference other methods in this method body)</returns>
        public static string GetDataPathDGVDefaultPath(string DPName)
        {
            switch (DPName)
            {
                case FSPDPName:
                    return GetDefaultPath(FSPDPName);

                case "DefUserReports":
                    return string.Empty;
                case "PresetDefs":
                    // These results start with FileServerPH, so they are only meaningful after
                    // InitAll has set that placeholder.
                    return FileServerPH + "Presetting\\";
                case "Catalogs":
                    return FileServerPH;

                case "PartsLink":
                    return FileServerPH + "Docs\\";
                case "PartsJPG":
                    return FileServerPH + "JPG\\";
                case "Parts3D":
                    return FileServerPH + "3D\\Parts\\";

                case "ToolsLink":
                    return FileServerPH + "Docs\\";
                case "ToolsJPG":
                    return FileServerPH + "JPG\\";
                case "Tools3D":
                    return FileServerPH + "3D\\Tools\\";

                case "ListsLink":
                    return FileServerPH + "Docs\\";

                case "Export":
                    return Path.Combine(WTIO.ApplicationDataRootDirectory, "Export\\");
                case "Temp":
                    return Path.Combine(WTIO.ApplicationDataRootDirectory, "Temp\\");
                case "LocalUserReports":
                    return GetDataPathDGVDefaultPath("DefUserReports");

                default:
                    return string.Empty;
            }
        }
        #endregion

        #region Local DP Names
        public static List<string> LocalDataPathNames
        {
            get
            {
                // A new list is built on every read, so callers may change it without affecting
                // other callers.
                return new List<string>() { "Export", "Temp", "LocalUserReports" };
            }
        }
        #endregion

        #region RealPath
        /// <summary>
        /// Replaces [FileServerPath] substring with real FileServer path from database.
        /// Database cached values must be used thanks to better performance.
        /// </summary>
        /// <param name="path">string that contains [FileServerPath] substring value after FileServer path</param>
        /// <returns>real path with variable part</returns>
        public static string RealPath(string path)
        {
            // The replacement ignores case, so "[fileserverpath]" is replaced too; a path without
            // the placeholder is returned unchanged.
            return path.Replace(FileServerPH, DBFileServerPath, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion
    }
}
