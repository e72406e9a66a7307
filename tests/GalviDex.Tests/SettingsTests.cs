/*
 * The session, local, process and per-user settings singletons are written to the database under
 * an id and reread from it, and local settings are also written to and read from an XML copy. Each
 * test changes values after writing, so a reread must bring back the stored values. A setting set
 * to null is expected to be removed and to read back as its default.
 */
using System.IO;
using System.Xml.Linq;
using GalviDex.Base;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class SettingsTests
    {
        private readonly WTDataProvider wtdp;

        public SettingsTests(DataFixture f)
        {
            wtdp = f.Wtdp;
        }

        [Fact]
        public void SettingsGoToTheDatabaseAndTheXmlCopyAndComeBack()
        {
            var ts = TempSettings.GetInstance();
            ts.UserName = "tester";
            ts.ActiveToolNr = 7;
            ts.WTIsReady = true;
            var ls = LocalSettings.GetInstance();
            ls.PreviousUser = "anna";
            ls.SiteNr = 3;
            ls.UseAutoLogon = true;
            // The second argument selects whose settings are stored: 0 here, while users 1 and 2
            // appear below.
            ts.WriteToDB(wtdp, 0);
            ls.WriteToDB(wtdp, 0);
            // The process settings read and write the session settings they inherit.
            Assert.Equal("tester", ProcessTempSettings.GetInstance().UserName);
            ProcessTempSettings.GetInstance().WriteToDB(wtdp, 0);
            // Values are changed after writing so that ReRead must replace them with the stored
            // ones.
            ts.UserName = "other";
            ls.PreviousUser = "other";

            ts.ReRead(wtdp, 0);
            ls.ReRead(wtdp, 0);
            Assert.Equal("tester", ts.UserName);
            Assert.Equal(7, ts.ActiveToolNr);
            Assert.True(ts.WTIsReady);
            Assert.Equal("anna", ls.PreviousUser);
            Assert.Equal(3, ls.SiteNr);

            // The XML copy is WTLSet.xml in the application data folder; it is deleted when the
            // test ends.
            ls.WriteToXml();
            ls.PreviousUser = "other";
            ls.UseAutoLogon = false;
            ls.ReReadFromXml();
            Assert.Equal("anna", ls.PreviousUser);
            Assert.True(ls.UseAutoLogon);
            Assert.Equal(3, ls.SiteNr);
            File.Delete(Path.Combine(WTIO.WTApplicationDataDirectory, "WTLSet.xml"));
        }

        [Fact]
        public void AnUnsetSettingIsRemovedFromTheDatabaseAndReadsAsItsDefault()
        {
            var ts = TempSettings.GetInstance();
            var ls = LocalSettings.GetInstance();
            ts.ActiveJobMasterId = 5;
            ls.SetSetting("WorkstationName", "ws1");
            ts.WriteToDB(wtdp, 0);
            ls.WriteToDB(wtdp, 0);

            // Setting the value to null removes the setting, and the write that follows is
            // expected to delete its row; after a reread the nullable value is null, the string is
            // "" and the unset flag is false.
            ts.ActiveJobMasterId = null;
            ls.SetSetting("WorkstationName", null);
            Assert.False(ts.SettingExists("ActiveJobMasterId"));
            ts.WriteToDB(wtdp, 0);
            ls.WriteToDB(wtdp, 0);
            ts.ReRead(wtdp, 0);
            ls.ReRead(wtdp, 0);
            Assert.Null(ts.ActiveJobMasterId);
            Assert.Equal("", ls.WorkstationName);
            Assert.False(ts.CNCIsReady);

            // A user's unset setting is removed for that user alone.
            var us = AppUserSettings.GetInstance();
            us.MaterialField2 = "Quality";
            // The value is written for user 2, then null is written for user 1, and user 2's value
            // must survive that.
            us.WriteToDB(wtdp, 2);
            us.MaterialField2 = null;
            us.WriteToDB(wtdp, 1);
            us.ReRead(wtdp, 2);
            Assert.Equal("Quality", us.MaterialField2);
        }

        [Fact]
        public void AnUnsetSiteIsDroppedFromTheXmlCopyAndTheSettingsAfterItAreWritten()
        {
            var ls = LocalSettings.GetInstance();
            var xml = Path.Combine(WTIO.WTApplicationDataDirectory, "WTLSet.xml");
            Directory.CreateDirectory(WTIO.WTApplicationDataDirectory);
            // A file made by hand with SiteNr before PreviousUser; after writing with SiteNr
            // unset, that element is gone and the later element still carries the new value.
            File.WriteAllText(xml, "<LocalSettings><SiteNr>1</SiteNr><PreviousUser>old</PreviousUser></LocalSettings>");
            ls.SiteNr = null;
            ls.PreviousUser = "anna";
            ls.WriteToXml();
            var root = XDocument.Load(xml).Root;
            File.Delete(xml);
            Assert.Null(root.Element("SiteNr"));
            Assert.Equal("anna", root.Element("PreviousUser").Value);
        }
    }
}
