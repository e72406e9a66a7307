/*
 * Checks module license codes by hashing each code through rhc and looking the hash up in a fixed
 * table of expected hashes per code. A single lazily created instance does the loading. It reads
 * the license rows stored for DefaultHLID and adds a Hash column. It then replaces each valid
 * row's display name with the module name derived from its hash, and builds the list of current
 * modules that still have no code. CancelledLicenses records which codes a newer code supersedes:
 * those older codes never enter the not-registered list, and GetCancelledCodes finds the
 * registered rows a given code replaces. IsRegistered for Logistics defers to
 * NumberOfLicensedSites, which only asks about store-level types, so the two never recurse into
 * each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
namespace GalviDex.Base
{
    public class ModuleLicense
    {
        /// <summary>
        /// Public module identifiers; every value equals a licCode value, and the store-level
        /// members share both name and number with their licCode counterparts.
        /// </summary>
        public enum licType
        {
            LanriNor = 0x8,

            CNC_Archive = 0x9,
            
            Logistics = 0x1A,
            Logistics_2_Stores = 0xA,
            Logistics_3_Stores = 0xB,
            Logistics_4_Stores = 0xC,
            Logistics_5_Stores = 0xD,
            Logistics_6_Stores = 0xE,
            Logistics_7_Stores = 0xF,
            Logistics_8_Stores = 0x10,
            Logistics_9_Stores = 0x11,
            Logistics_Multiple_Stores = 0x12,

            CNC_Module = 0x1B,
            RCTool = 0x1C,
            Presetting = 0x1D,
            MEM = 0x1E,
            Reporting = 0x1F,
            Process = 0x20,
        }
        /// <summary>
        /// Each of the 33 members, 0x0 through 0x20, has an entry in LicenseCodes, so
        /// LicenseCodes[code] in CheckCode finds every value codeByType produces from a defined
        /// licType.
        /// </summary>
        private enum licCode
        {
            LanriNor_2012 = 0x0,
            CNC_Archive_2012 = 0x1,
            LanriNor_2013 = 0x2,
            CNC_Archive_2013 = 0x3,
            LanriNor_2014 = 0x4,
            CNC_Archive_2014 = 0x5,
            LanriNor_2015 = 0x6,
            CNC_Archive_2015 = 0x7,
            LanriNor_2016 = 0x8,
            CNC_Archive_2016 = 0x9,
            Logistics_2_Stores = 0xA,
            Logistics_3_Stores = 0xB,
            Logistics_4_Stores = 0xC,
            Logistics_5_Stores = 0xD,
            Logistics_6_Stores = 0xE,
            Logistics_7_Stores = 0xF,
            Logistics_8_Stores = 0x10,
            Logistics_9_Stores = 0x11,
            Logistics_Multiple_Stores = 0x12,
            Logistics_ = 0x13,
            CNC_Module_ = 0x14,
            RCTool_ = 0x15,
            Presetting_ = 0x16,
            MEM_ = 0x17,
            Reporting_ = 0x18,
            Process_ = 0x19,
            Logistics_2016 = 0x1A,
            CNC_Module_2016 = 0x1B,
            RCTool_2016 = 0x1C,
            Presetting_2016 = 0x1D,
            MEM_2016 = 0x1E,
            Reporting_2016 = 0x1F,
            Process_2016 = 0x20,
        }
        /// <summary>
        /// Expected rhc result per code; GetModuleName turns the key name into the module name by
        /// replacing underscores with spaces, e.g. CNC_Archive_2014 becomes "CNC Archive 2014" and
        /// Logistics_ becomes "Logistics " with a trailing space.
        /// </summary>
        private static readonly Dictionary<licCode, string> LicenseCodes = new Dictionary<licCode, string>
        {
            { licCode.LanriNor_2012                  , "F8E6373778B33D6671666A6EACDBC443" },
            { licCode.LanriNor_2013                  , "F8D1509EAB166996980CAE57B626F9B7" },
            { licCode.LanriNor_2014                  , "E01E081126B89A0691324C4857885AA1" },
            { licCode.LanriNor_2015                  , "4041C826B9503DA65F419AB946A2AC9A" },
            { licCode.LanriNor_2016                , "6377AAB260A9314E9C04E1D89CE4589A"},
            { licCode.CNC_Archive_2012             , "BE57AC75E302FD05D942F6D5F7B50216" },
            { licCode.CNC_Archive_2013             , "AFB48D37580765CB2C43DEF179806E93" },
            { licCode.CNC_Archive_2014             , "267C8CF03F42C2F3A4E388C5D29F609D" },
            { licCode.CNC_Archive_2015             , "04934021FCFAD7459917045FE839C6D5" },
            { licCode.CNC_Archive_2016             , "9A7992A99F948B33CF53FDDD64A2A678" },
            { licCode.Logistics_2016, "325C52464C2327EF39799967D6A80AF6" },
            { licCode.CNC_Module_2016, "5D9650505D83651AF161F6D816019EE9" },
            { licCode.RCTool_2016, "AA9534ED3430203B306CB2034FA3C36C" },
            { licCode.Presetting_2016, "90706E1708FFCB64E965379DB80B2F60" },
            { licCode.MEM_2016, "DCC58C51CE9E91074A9AAFB5B5B598E3" },
            { licCode.Reporting_2016, "5405086519AA10AAEE1C8280BBAB194A" },
            { licCode.Process_2016, "BC11DFA8612F8DE3CB8FDC8EC483750D" },

            { licCode.Logistics_             , "BFE51B64DD8B3CB0320CEE1B75FCAFCE" },
            { licCode.CNC_Module_            , "DE35DEF9DFE3D8034FBB8DADAE24376D" },
            { licCode.RCTool_                , "ED3C08887296C815416BA10B3CBFD96D" },
            { licCode.Presetting_            , "4BF8C79934B57FF42FC6599F1A513A45" },
            { licCode.MEM_                   , "EDCF9D4F27DEBB3226CCADF5DF7807DF" },
            { licCode.Reporting_             , "1CCA081DEC0023D2F006FDC4A39C3A26" },
            { licCode.Process_               , "B106FF02233AC9E96FC9B1FD6E615CCD" },

            { licCode.Logistics_2_Stores     , "1733296184C03C72D0225D83169521FD" },
            { licCode.Logistics_3_Stores     , "D46EC039461891CD222DE1F57BF6E1B4" },
            { licCode.Logistics_4_Stores     , "09A9350D8DB924108C120D7102646689" },
            { licCode.Logistics_5_Stores     , "1842D370CB947785F05F77D700573479" },
            { licCode.Logistics_6_Stores     , "57D3ECC247DD94ACE78F62E88C5FA17B" },
            { licCode.Logistics_7_Stores     , "669E50518528107BB4A62EEC3BA40FD2" },
            { licCode.Logistics_8_Stores     , "C4E4E771CD39ED186E1AFC9E40466D98" },
            { licCode.Logistics_9_Stores     , "2778B479679CC5509BCC1AA80E9218E3" },
            { licCode.Logistics_Multiple_Stores , "AE50C9C18F020B7884CD9FEA4612B425" },
        };
        /// <summary>
        /// Each key supersedes the codes in its array; a store level cancels every lower level plus
        /// both plain Logistics codes. A code that appears in any array is left out of the
        /// not-registered list, which leaves 9 starting names: LanriNor 2016, CNC Archive 2016,
        /// Logistics Multiple Stores and the six other 2016 modules.
        /// </summary>
        private static readonly Dictionary<licCode, licCode[]> CancelledLicenses = new Dictionary<licCode, licCode[]>
        {
            { licCode.CNC_Archive_2016, new []{licCode.CNC_Archive_2015, licCode.CNC_Archive_2014, licCode.CNC_Archive_2013, licCode.CNC_Archive_2012} },
            { licCode.LanriNor_2016, new []{licCode.LanriNor_2015, licCode.LanriNor_2014, licCode.LanriNor_2013, licCode.LanriNor_2012} },

            { licCode.Logistics_Multiple_Stores, new []{licCode.Logistics_9_Stores, licCode.Logistics_8_Stores, licCode.Logistics_7_Stores, licCode.Logistics_6_Stores, licCode.Logistics_5_Stores, licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_9_Stores, new []{licCode.Logistics_8_Stores, licCode.Logistics_7_Stores, licCode.Logistics_6_Stores, licCode.Logistics_5_Stores, licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_8_Stores, new []{licCode.Logistics_7_Stores, licCode.Logistics_6_Stores, licCode.Logistics_5_Stores, licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_7_Stores, new []{licCode.Logistics_6_Stores, licCode.Logistics_5_Stores, licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_6_Stores, new []{licCode.Logistics_5_Stores, licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_5_Stores, new []{licCode.Logistics_4_Stores, licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_4_Stores, new []{licCode.Logistics_3_Stores, licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_3_Stores, new []{licCode.Logistics_2_Stores, licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_2_Stores, new []{licCode.Logistics_, licCode.Logistics_2016} },
            { licCode.Logistics_2016, new []{licCode.Logistics_} },
            { licCode.CNC_Module_2016, new []{licCode.CNC_Module_} },
            { licCode.RCTool_2016, new []{licCode.RCTool_} },
            { licCode.Presetting_2016, new []{licCode.Presetting_} },
            { licCode.MEM_2016, new []{licCode.MEM_} },
            { licCode.Reporting_2016, new []{licCode.Reporting_} },
            { licCode.Process_2016, new []{licCode.Process_} },
        };
        /// <summary>
        /// HLID value that refresh filters the Licenses table by.
        /// </summary>
        public static readonly string DefaultHLID = new string('0', 8);
        /// <summary>
        /// Written into PastePreTxt, so pasted license lines must carry this exact number.
        /// </summary>
        public const int LicenseVersion = 130;

        /// <summary>
        /// Rows of Lic, DisplayName and the computed Hash; refresh assigns a new table, so a
        /// reference obtained earlier from GetAllRegisteredDT keeps the old rows.
        /// </summary>
        private DataTable registered;

        /// <summary>
        /// PasteHeader and PasteFooter bracket the block GetClipboardLicenses scans.
        /// </summary>
        public const string PasteHeader = "--- Beginning of License Information ---";
        public const string PasteFooter = "--- End of License Information ---";
        /// <summary>
        /// Evaluates to "DA205 130 ", including the trailing space that separates it from the first
        /// code.
        /// </summary>
        public static string PastePreTxt { get { return "DA205 " + LicenseVersion + " "; } }

        /// <summary>
        /// Works only because every licType value equals the licCode of the current code for that
        /// module, e.g. LanriNor 0x8 is LanriNor_2016 and Logistics 0x1A is Logistics_2016.
        /// </summary>
        private static licCode codeByType(licType lt)
        {
            return (licCode)((int)lt);
        }

        /// <summary>
        /// Maps each distinct code found on the clipboard to its module name. With ignoreIllegals,
        /// unknown codes are kept and map to an empty name; otherwise the first unknown code throws
        /// WTIllegalLicenseException and nothing is returned.
        /// </summary>
        public static Dictionary<string, string> GetClipboardLicenses(bool ignoreIllegals = false)
        {
            var txt = Clipboard.GetText();
            var read = false;
            var dict = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(txt))
            {
                var headerIndex = txt.IndexOf(PasteHeader);
                // Points just past the last footer, so the text of several header/footer pairs is
                // taken in one substring.
                var footerIndex = txt.LastIndexOf(PasteFooter) + PasteFooter.Length;

                if (headerIndex >= 0 && footerIndex > headerIndex)
                {
                    // Lines are split on Environment.NewLine only, and empty lines are dropped.
                    foreach (var entryTxt in txt.Substring(headerIndex, footerIndex - headerIndex).Split(new string[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // The flag is switched on at each header line and off at each footer line
                        // before the line is used, so footer lines and text between a footer and
                        // the next header are skipped.
                        if (entryTxt.Contains(PasteHeader))
                            read = true;
                        if (entryTxt.Contains(PasteFooter))
                            read = false;

                        if (read)
                        {
                            // Leading spaces and '>' quote markers are stripped, so indented or
                            // quoted lines still match the prefix.
                            var entry = entryTxt.TrimStart(new[] { ' ', '>' });
                            if (entry.StartsWith(PastePreTxt))
                            {
                                // Codes follow the prefix separated by spaces, several per line;
                                // e.g. "> DA205 130 A B" yields codes A and B.
                                foreach (var lic in entry.Substring(PastePreTxt.Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    if (ignoreIllegals || CheckCode(lic.Trim()))
                                    {
                                        // A code that appears more than once is added only once.
                                        if (!dict.ContainsKey(lic.Trim()))
                                            dict.Add(lic.Trim(), GetModuleName(lic.Trim()));
                                    }
                                    else
                                        throw new WTIllegalLicenseException();
                                }
                            }
                        }
                    }
                }
            }

            // Empty when the clipboard has no text or no header.
            return dict;
        }
        
        /// <summary>
        /// Given a code, returns the Lic values of registered rows whose codes that code
        /// supersedes; e.g. a Logistics 4 Stores code returns the registered codes for 3 Stores, 2
        /// Stores, Logistics_ and Logistics_2016.
        /// </summary>
        public static string[] GetCancelledCodes(string licCode)
        {
            // The code must be known: when no table hash matches, ElementAt(0) on the empty
            // sequence throws.
            var licenseCode = LicenseCodes.Where(kv => kv.Value == rhc(licCode)).Select(kv => kv.Key).ElementAt(0);
            if (CancelledLicenses.ContainsKey(licenseCode))
            {
                var cancelHashes = CancelledLicenses[licenseCode].Select(licTypeOut => LicenseCodes[licTypeOut]);
                // Compares against the Hash column filled by refresh, ignoring case; if no
                // instance exists yet, this call creates it and loads the database.
                return getInstance().registered.AsEnumerable().Where(dr => ListExtensions.Contains(cancelHashes, dr["Hash"].ToString(), StringComparison.InvariantCultureIgnoreCase)).Select(dr => dr["Lic"].ToString()).ToArray();
            }

            // A code that supersedes nothing gives an empty array.
            return new string[0] { };
        }

        /// <summary>
        /// Created on the first call to getInstance and reused afterwards; only Refresh reloads its
        /// data.
        /// </summary>
        private static ModuleLicense instance;

        /// <summary>
        /// Because the constructor loads, the first static call that needs the instance queries the
        /// database.
        /// </summary>
        private ModuleLicense()
        {
            refresh();
        }

        private static ModuleLicense getInstance()
        {
            if (instance == null)
                instance = new ModuleLicense();
            return instance;
        }

        /// <summary>
        /// Every comparison with LicenseCodes and with the Hash column goes through this: the MD5
        /// of "lic#" followed by the code, passed through StringExtensions.Reverse.
        /// </summary>
        private static string rhc(string lc)
        {
            return StringExtensions.Reverse(Hashing.ComputeMD5ForString("lic#" + lc));
        }

        /// <summary>
        /// True when sc equals rhc of this machine's serial number, compared with case-sensitive
        /// string equality.
        /// </summary>
        public static bool CheckSerial(string sc)
        {
            string hid;
            HardwareProtection.GetSerialNo(out hid);

            return rhc(hid) == sc;
        }

        private WTDataProvider wtdp;
        /// <summary>
        /// Space-separated names of uncancelled modules that lack a registered code;
        /// GetNonRegisteredList hands out this list itself, and refresh replaces it with a new one.
        /// </summary>
        private List<string> notRegistered = new List<string>();

        private void refresh()
        {
            wtdp = WTDataProvider.GetDefaultInstance();
            var query = "SELECT Lic, DisplayName FROM Licenses WHERE HLID = '{0}' ORDER BY DisplayName";
            registered = wtdp.OpenDataTable(query, DefaultHLID);
            // Hash is a computed column that exists only in memory.
            registered.Columns.Add("Hash", typeof(string));

            // Over 1000 rows, the table is swapped for one with the same two columns, no rows and
            // no Hash column; with no rows the loop below does nothing and every IsRegistered
            // lookup returns false.
            if (registered.Rows.Count > 1000)
                registered = wtdp.OpenDataTable("SELECT Lic, DisplayName FROM Licenses WHERE 0=1");

            // Starts from the 9 current module names; valid registered rows remove theirs below.
            notRegistered = LicenseCodes.Keys.Except(CancelledLicenses.Values.SelectMany(i => i)).Select(lic => lic.ToString().Replace("_", " ")).ToList();

            foreach (DataRow dr in registered.Rows)
            {
                // An invalid code gives an empty name, so its row keeps the DisplayName from the
                // database and removes nothing.
                var moduleName = GetModuleName(dr["Lic"].ToString());
                dr["Hash"] = rhc(dr["Lic"].ToString());
                if (!string.IsNullOrEmpty(moduleName))
                    dr["DisplayName"] = moduleName;

                // A registered superseded code, e.g. Logistics 2016, removes nothing because its
                // name was never in the list.
                if (notRegistered.Contains(moduleName))
                    notRegistered.Remove(moduleName);
            }

            notRegistered.Sort();
            // Sorts only DefaultView; IsRegistered builds its own DataView over the unsorted rows.
            registered.DefaultView.Sort = "DisplayName ASC";
        }

        /// <summary>
        /// A matching DisplayName alone is not enough: the matching row's Lic (column 0) is hashed
        /// again and must equal that exact code, so a row with a wrong code but the same stored
        /// DisplayName is rejected. E.g. licType.Presetting (0x1D) maps to Presetting_2016 and is
        /// looked up as "Presetting 2016".
        /// </summary>
        public static bool IsRegistered(licType lt)
        {
            try
            {
                // some module has a higher store level than what the logistics license supports?
                if (licType.Logistics == lt && NumberOfLicensedSites() > 1)
                    return true;

                var dView = new DataView(getInstance().registered);
                dView.RowFilter = string.Format("[DisplayName] = '{0}'", codeByType(lt).ToString().Replace("_", " "));
                
                // Only the first matching row is checked.
                if (dView.Count > 0)
                    return CheckCode(codeByType(lt), dView[0][0].ToString());
                else
                    return false;
            }
            catch
            {
                // Any failure, including a database error while the instance is first created,
                // reads as not registered.
                return false;
            }
        }
        
        /// <summary>
        /// Returns the live table, so changes made by callers are seen by IsRegistered and
        /// GetCancelledCodes.
        /// </summary>
        public static DataTable GetAllRegisteredDT()
        {
            return getInstance().registered;
        }

        public static List<string> GetNonRegisteredList()
        {
            return getInstance().notRegistered;
        }

        /// <summary>
        /// If no instance exists yet, the constructor loads once and this call loads again.
        /// </summary>
        public static void Refresh()
        {
            getInstance().refresh();
        }

        /// <summary>
        /// True for any listed code, including superseded ones.
        /// </summary>
        private static bool CheckCode(string lc)
        {
            return LicenseCodes.ContainsValue(rhc(lc));
        }

        /// <summary>
        /// True only for the one code lCode.
        /// </summary>
        private static bool CheckCode(licCode lCode, string lc)
        {
            return rhc(lc) == LicenseCodes[lCode];
        }


        /// <summary>
        /// Searches all 33 hashes in turn and returns string.Empty when none matches.
        /// </summary>
        public static string GetModuleName(string lc)
        {
            var licenseHash = rhc(lc);
            foreach (var kv in LicenseCodes)
            {
                if (licenseHash == kv.Value)
                    return kv.Key.ToString().Replace("_", " ");
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the highest store level registered: 9999 for multiple stores, else the highest
        /// of 9 down to 2, else 1. E.g. with only a 4 Stores code, 9 through 5 fail and 4 is
        /// returned.
        /// </summary>
        public static int NumberOfLicensedSites()
        {
            if (IsRegistered(licType.Logistics_Multiple_Stores))
                return 9999;

            for (var i = 9; i >= 2; i--)
            {
                // Builds the licType name from the loop number; Logistics_2_Stores through
                // Logistics_9_Stores all exist, so Enum.Parse finds each.
                if (IsRegistered((licType) Enum.Parse(typeof (licType), string.Format("Logistics_{0}_Stores", i))))
                    return i;
            }

            return 1;
        }
    }

    /// <summary>
    /// Thrown by GetClipboardLicenses on the first unknown code unless illegal codes are ignored.
    /// </summary>
    public class WTIllegalLicenseException : WTException
    {
        public WTIllegalLicenseException() : base("Illegal License Code found!") { }
    }
}
