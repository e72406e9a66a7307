/*
 * Checks module licences that are stored in the database and pasted through the clipboard. With no
 * valid code, no module is registered and one site is counted. A stored unknown code is listed but
 * licenses nothing. Codes are read from the clipboard only when the paste header format is
 * present, and unknown codes are refused unless illegal codes are ignored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class LicenceTests
    {
        /// <summary>
        /// The fixture is taken only so that the shared database is set up for these tests.
        /// </summary>
        public LicenceTests(DataFixture f) { }

        /// <summary>
        /// Puts text on the clipboard and reads the licence codes from it, on an STA thread.
        /// </summary>
        private static Exception ReadClipboard(string text, bool ignoreIllegals, out int count)
        {
            Exception ex = null;
            int n = 0;
            // The clipboard needs an STA thread; any exception is caught and returned because an
            // exception thrown on this worker thread would not reach the test.
            var t = new Thread(() =>
            {
                try
                {
                    Clipboard.SetText(text);
                    n = ModuleLicense.GetClipboardLicenses(ignoreIllegals).Count;
                }
                catch (Exception e) { ex = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            // The count is read after Join, so the value written by the thread is complete.
            count = n;
            return ex;
        }

        private static string Pasted(string code)
        {
            // Builds the pasted text line by line: header, pre-text followed by the code, then
            // footer.
            return string.Join(Environment.NewLine, ModuleLicense.PasteHeader, ModuleLicense.PastePreTxt + code, ModuleLicense.PasteFooter);
        }

        [Fact]
        public void WithoutAValidCodeNoModuleIsLicensedAndAnUnknownCodeIsRefused()
        {
            ModuleLicense.Refresh();
            foreach (ModuleLicense.licType lt in Enum.GetValues(typeof(ModuleLicense.licType)))
                Assert.False(ModuleLicense.IsRegistered(lt));
            // Without any licence, one site is counted.
            Assert.Equal(1, ModuleLicense.NumberOfLicensedSites());

            int count;
            Assert.IsType<WTIllegalLicenseException>(ReadClipboard(Pasted("NOTACODE123"), false, out count));
        }

        [Fact]
        public void AStoredUnknownCodeLicensesNothingAndIsReadOnlyWhenIllegalsAreIgnored()
        {
            Licenses.AddLicense("UNKNOWN42");
            ModuleLicense.Refresh();
            Assert.Equal("UNKNOWN42", ModuleLicense.GetAllRegisteredDT().Rows.Cast<System.Data.DataRow>().Single()["Lic"]);
            Assert.False(ModuleLicense.IsRegistered(ModuleLicense.licType.LanriNor));
            Assert.Contains("LanriNor 2016", ModuleLicense.GetNonRegisteredList());

            int count;
            Assert.Null(ReadClipboard(Pasted("UNKNOWN42 OTHER7"), true, out count));
            Assert.Equal(2, count);
            Assert.Null(ReadClipboard("DA205 130 UNKNOWN42", false, out count));
            Assert.Equal(0, count);
            // Empties the table and refreshes so that later tests start with no stored licence.
            WTDataProvider.WTDP.ExecuteNonQuery("DELETE FROM Licenses");
            ModuleLicense.Refresh();
        }
    }
}
