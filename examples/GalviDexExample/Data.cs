using System;
using System.Data;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;

namespace GalviDexExample
{
    /// <summary>The data core's jobs: settings, licences, data paths, on the database file DB.</summary>
    static class Data
    {
        /// <summary>Opens the database file as the default provider.</summary>
        internal static WTDataProvider Open(string db)
        {
            return WTDataProvider.WTDP = new WTOleDbDataProvider(db);
        }

        /// <summary>settings DB: session and local settings to the database and back, and the XML copy; user 1's
        /// settings to the database and back, and user 2's as they are then.</summary>
        public static int Settings(string[] args)
        {
            var wtdp = Open(args[1]);
            var ts = TempSettings.GetInstance();
            ts.UserName = Environment.UserName;
            ts.WriteToDB(wtdp, 0);
            ts.ReRead(wtdp, 0);
            var ls = LocalSettings.GetInstance();
            ls.ReReadFromXml();
            ls.WriteToDB(wtdp, 0);
            ls.ReRead(wtdp, 0);
            ls.WriteToXml();
            Console.WriteLine("TempSettings.UserName={0}; LocalSettings.PreviousUser={1} SiteNr={2} UseAutoLogon={3}; XML copy in {4}",
                ts.UserName, ls.PreviousUser, ls.SiteNr, ls.UseAutoLogon, WTIO.WTApplicationDataDirectory);
            Console.WriteLine("ProcessTempSettings.UserName={0}", ProcessTempSettings.GetInstance().UserName);
            var us = AppUserSettings.GetInstance();
            us.ReRead(wtdp, 1);
            us.WriteToDB(wtdp, 1);
            Console.WriteLine("AppUserSettings of user 1: MaterialField1={0} MaterialField2={1} MasterOwnerNr={2}", us.MaterialField1, us.MaterialField2, us.MasterOwnerNr);
            us.ReRead(wtdp, 2);
            Console.WriteLine("AppUserSettings of user 2: MaterialField1={0} MaterialField2={1} MasterOwnerNr={2}", us.MaterialField1, us.MaterialField2, us.MasterOwnerNr);
            return 0;
        }

        /// <summary>licences DB: which modules are licensed, and how many sites.</summary>
        public static int Licences(string[] args)
        {
            Open(args[1]);
            foreach (ModuleLicense.licType lt in Enum.GetValues(typeof(ModuleLicense.licType)))
                Console.WriteLine("{0}: {1}", lt, ModuleLicense.IsRegistered(lt) ? "licensed" : "not licensed");
            Console.WriteLine("Licensed sites: {0}", ModuleLicense.NumberOfLicensedSites());
            return 0;
        }

        /// <summary>datapaths DB [WORKSTATION]: sets up all data paths (and the workstation's) and lists them.
        /// The default configuration files InitAll copies last come with the drawing options; until then it
        /// reports them missing.</summary>
        public static int DataPaths(string[] args)
        {
            var wtdp = Open(args[1]);
            int ws = args.Length > 2 ? int.Parse(args[2]) : 1;
            try
            {
                DataPathHelper.InitAll(ws);
            }
            catch (System.IO.IOException e)
            {
                Console.Error.WriteLine(e.Message);
            }
            foreach (DataRow r in wtdp.OpenDataTable(wtdp.GetQuery.S_DataPaths(ws)).Rows)
                Console.WriteLine("{0,-4} {1,-18} {2}", r["Nr"], r["DPName"], r["DataPath"]);
            return 0;
        }
    }
}
