using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// This class represents one entry in the main selection table Licenses. It has fixed
    /// primary key column but has table name as variable, because configurable tables
    /// are defined in this table. This class provides 3 ways how to obtain requested
    /// Licenses: by using Nr, by using database Row and by using Name. Nr and database
    /// Row are optimal methods how to acquire one Licenses entry if they are extendable
    /// This class provides high extendability.
    /// </summary>
    [GalviDex.Base.DBTable("Licenses", "ID", KeyName = "Nr")]
    public class Licenses : WTDataBoundWithNumNoAutoKey
    {
        [GalviDex.Base.DBFieldInt]
        public long Nr { get; set; }
        [GalviDex.Base.DBFieldString]
        public string DisplayName { get; set; }
        [GalviDex.Base.DBFieldString]
        public string Lic { get; set; }
        [GalviDex.Base.DBFieldString]
        public string HLID { get; set; }
        [GalviDex.Base.DBFieldBLOB]
        public byte[] ECLic { get; set; }
        [GalviDex.Base.DBFieldInt]
        public int V { get; set; }

        /// <summary>
        /// Default constructor without use of security key. If primary key field is autonumber,
        /// this constructor should be used and security key set to false.
        /// </summary>
        /// <param name="_wtdp">DataProvider object</param>
        /// <param name="_activeNr">Initial Nr parameter value</param>
        private Licenses(WTDataProvider _wtdp = null, int _activeNr = 0)
            : base(_wtdp)
        { Nr = _activeNr; }

        /// <summary>
        /// Performs selection of Licenses specified by license key and HLID.
        /// </summary>
        /// <param name="wtdp">Database provider with opened connection</param>
        /// <param name="LicKey"></param>
        /// <param name="HLID"></param>
        /// <returns></returns>
        private static Licenses GetLicenseByKeyAndHLID(WTDataProvider wtdp, string LicKey, string HLID)
        {
            string sql = "SELECT Nr FROM Licenses WHERE Lic = @LicenseKey AND HLID = @HLID";
            using (var DS = wtdp.OpenDataset(sql, new string[] { "@LicenseKey", "@HLID" }, new object[] { LicKey, HLID }))
            {
                if (DS.IsEmpty())
                    return null;

                //Is Dataset not empty, return row Nr field value
                var res = new Licenses(wtdp, DS.GetFieldValue<int>("Nr"));
                res.FillData(false);
                return res;
            }
        }

        public static void AddLicense(string lc, string[] codesToBeRemovedOnSuccess = default(string[]))
        {
            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();

            codesToBeRemovedOnSuccess = codesToBeRemovedOnSuccess ?? new string[0];

            // The existing-entry lookup uses eight zeros as the HLID, but a new entry gets
            // ModuleLicense.DefaultHLID; the two only match when DefaultHLID has that same value.
            var isEntry = GetLicenseByKeyAndHLID(wtdp, lc, new string('0', 8));
            if (isEntry == null)
            {
                isEntry = new Licenses(wtdp);
                isEntry.Nr = isEntry.GetLastKey(false) + 1;
                isEntry.Lic = lc;
                isEntry.HLID = ModuleLicense.DefaultHLID;
            }
            // V is set on found and new entries alike before the save.
            isEntry.V = 130;
            // The old codes are removed only when the save reports at least one affected row, so a
            // failed save leaves them in place.
            if (isEntry.DBUpdateOrInsert() > 0 &&
                codesToBeRemovedOnSuccess.Length > 0)
            {
                // Each old code is deleted only for DefaultHLID; rows with the same code under
                // another HLID are kept.
                foreach (var codeToBeRemovedOnSuccess in codesToBeRemovedOnSuccess)
                    wtdp.ExecuteNonQuery("DELETE FROM Licenses WHERE Lic = @LicenseKey AND HLID = @HLID",
                        new string[] { "@LicenseKey", "@HLID" },
                        new object[] { codeToBeRemovedOnSuccess, ModuleLicense.DefaultHLID });
            }
        }
    }
}
