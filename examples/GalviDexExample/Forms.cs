using System;
using System.Reflection;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.Info;
using GalviDex.Base.UI;
using GalviDex.Base.UI.Controls;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;

[assembly: AssemblyCopyright("Copyright (c) GalviDex example")]
[assembly: AssemblyVersionDescription("GalviDex library example")]
[assembly: AssemblySVNDate("2026-12-14")]
[assembly: AssemblyRequiredLanriNorCatalog(2026, 1, 1)]

namespace GalviDexExample
{
    /// <summary>The forms base: the revision-tracking dialog, validation shown on a control, version data.</summary>
    static class Forms
    {
        /// <summary>rcsettings DB: opens the revision-tracking settings dialog; the settings are read from and saved to DB.</summary>
        public static int RCSettings(string[] args)
        {
            var wtdp = Data.Open(args[1]);
            WTApplication.Initialize(Environment.UserName, "LanriNor", "WT");
            var rcs = RevisionControlSettings.GetInstance();
            rcs.ReRead(wtdp, 0);
            Application.EnableVisualStyles();
            RCSettingsForm.GetInstance(rcs).ShowDialog();
            rcs.WriteToDB(wtdp, 0);
            Console.WriteLine("TrackMode={0} TrackParts={1} TrackTools={2} TrackToolLists={3}", rcs.TrackMode, rcs.TrackParts, rcs.TrackTools, rcs.TrackToolLists);
            return 0;
        }

        /// <summary>Refuses an empty value.</summary>
        class NotEmptyValidator : DummyValidator
        {
            public override object Validate(object value)
            {
                return ReturnResult(string.IsNullOrEmpty(value as string) ? new WTValidationException("A value is required") : null);
            }
        }

        /// <summary>validate [TEXT]: validates TEXT in a text box and shows the result by its background colour.</summary>
        public static int Validate(string[] args)
        {
            var box = new WTTextBox { Text = args.Length > 1 ? args[1] : "" };
            var provider = new BGColorErrorProvider(box);
            var result = new ValidatorContainer { new NotEmptyValidator() }.Validate(box.Text);
            provider.SetResult(result);
            bool hasError = provider.HasError;
            Console.WriteLine("'{0}': {1}, background {2}", box.Text, hasError ? ((Exception)result).Message : "valid", box.BackColor.Name);
            provider.Reset();
            Console.WriteLine("reset: background {0}", box.BackColor.Name);
            return hasError ? 1 : 0;
        }

        /// <summary>version [DB]: version data of this program, and the reporting program's call for DB.</summary>
        public static int Version(string[] args)
        {
            Console.WriteLine("Version {0} ({1}.{2}.{3}.{4})", AppVersion.ToString(), AppVersion.Major, AppVersion.Minor, AppVersion.Build, AppVersion.Revision);
            Console.WriteLine("{0} - {1}, {2}", ApplicationProperties.ProductName, ApplicationProperties.VersionDescription, ApplicationProperties.CompanyName);
            Console.WriteLine("{0}; built {1:d}, needs catalog of {2:d}", ApplicationProperties.Copyright, ApplicationProperties.SVNDate, ApplicationProperties.RequiredLanriNorCatalog);
            var db = args.Length > 1 ? args[1] : "tools.mdb";
            Console.WriteLine("Reporting: {0}{1}", WTReportingUtil.GetWTReportingAppPath(db), WTReportingUtil.GetWTReportingCmdLine(db, "/cfg:tools", "1", "en-US"));
            return 0;
        }
    }
}
