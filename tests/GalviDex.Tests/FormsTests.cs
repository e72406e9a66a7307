/*
 * Checks three UI-facing behaviours. Validators feed error providers that colour a box or undo the
 * last typed character. The example program's version and reporting output is checked, along with
 * a resource string. The revision control settings form is checked for saving its choices, showing
 * translated captions, restoring its position and closing on a custom window message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;
using Xunit;
using static GalviDex.Tests.DataFixture;

namespace GalviDex.Tests
{
    public class ValidationDisplayTests
    {
        /// <summary>
        /// Fails for null or "", and also for any value that is not a string, because "as" yields
        /// null.
        /// </summary>
        class NotEmptyValidator : DummyValidator
        {
            public override object Validate(object value)
            {
                return ReturnResult(string.IsNullOrEmpty(value as string) ? new WTValidationException("required") : null);
            }
        }

        class DigitsValidator : DummyValidator
        {
            public override object Validate(object value)
            {
                // Trimming digits from both ends leaves text only if some character is not a
                // digit, so "12x" leaves "x" and fails; a null value would throw on the cast.
                return ReturnResult(((string)value).Trim('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length > 0 ? new WTValidationException("digits only") : null);
            }
        }

        [Fact]
        public void ErrorProvidersShowAndResetTheValidatorsResult()
        {
            var validators = new ValidatorContainer { new NotEmptyValidator(), new DigitsValidator() };
            var box = new TextBox { Text = "" };
            var initial = box.BackColor;
            var bg = new BGColorErrorProvider(box, Color.Red);
            // For "" the container is expected to return the first validator's exception,
            // "required".
            var result = validators.Validate(box.Text);
            bg.SetResult(result);
            Assert.IsType<WTValidationException>(result);
            Assert.Equal("required", ((Exception)result).Message);
            Assert.True(bg.HasError);
            Assert.Equal(Color.Red, box.BackColor);
            // Reset clears the error and is expected to bring back the colour the box had before.
            bg.Reset();
            Assert.False(bg.HasError);
            Assert.Equal(initial, box.BackColor);

            box.Text = "12";
            // The provider is created while the text is "12"; when "12x" fails the digit check,
            // SetResult is expected to restore "12" and put the caret at its end, position 2.
            var undo = new UndoLastEnteredCharErrorProvider(box, false);
            box.Text = "12x";
            undo.SetResult(validators.Validate(box.Text));
            Assert.Equal("12", box.Text);
            Assert.Equal(2, box.SelectionStart);
        }
    }

    public class VersionAndReportingTests
    {
        [Fact]
        public void VersionDataAndReportingCallComeFromTheRunningAssemblyAndDatabase()
        {
            // Example comes from DataFixture; it runs the example program with these arguments and
            // returns what it printed.
            Example(out string output, "version", "/db/tools.mdb");
            Assert.Contains("Version 1.0.0.0 (1.0.0.0)", output);
            Assert.Contains("GalviDexExample - GalviDex library example, GalviDexExample", output);
            // The reporting command line is expected to join the folder with a backslash, quote
            // the database path and pass config, culture and user.
            Assert.Contains("/db/WT-Reporting\\WT-Reporting.exe /dbpath:\"/db/tools.mdb\" /cfg:tools /culture:en-US /user:1", output);

            Assert.Equal("Hello\nworld", new WTAppResourceManager("GalviDex.Tests.Strings", typeof(VersionAndReportingTests).Assembly).GetString("Greeting"));
        }
    }

    [Collection("data")]
    public class RCSettingsFormTests
    {
        private readonly DataFixture db;

        public RCSettingsFormTests(DataFixture db)
        {
            this.db = db;
        }


        [Fact]
        public void ChangedTrackingSettingsAreSavedAndShownAgain()
        {
            // The settings singleton is loaded for id 0 before the form is built on it.
            var rcs = RevisionControlSettings.GetInstance();
            rcs.ReRead(db.Wtdp, 0);
            // Show creates the form's controls so that Find can reach them by name.
            var f = RCSettingsForm.GetInstance(rcs);
            f.Show();
            Assert.True(Find<RadioButton>(f, "rbt_NoMode").Checked);
            Find<CheckBox>(f, "chk_Tools").Checked = true;
            Find<RadioButton>(f, "rbt_ISOMode").Checked = true;
            // OK is expected to copy the choices into the settings and to close and dispose the
            // form; writing and rereading then shows they reach the database.
            Find<Button>(f, "btn_OK").PerformClick();
            Assert.True(f.IsDisposed);
            rcs.WriteToDB(db.Wtdp, 0);
            rcs.ReRead(db.Wtdp, 0);

            f = RCSettingsForm.GetInstance(rcs);
            f.Show();
            Assert.True(Find<CheckBox>(f, "chk_Tools").Checked);
            // Parts was never ticked, so it must stay unticked after the reload.
            Assert.False(Find<CheckBox>(f, "chk_Parts").Checked);
            Assert.True(Find<RadioButton>(f, "rbt_ISOMode").Checked);
            f.Close();
        }

        [Fact]
        public void FormIsTranslatedRestoresItsPlaceAndClosesOnTheCloseMessage()
        {
            // Inserts a caption for chk_Parts; the language is then loaded with true before the
            // form exists, so the form can show the caption.
            db.Wtdp.ExecuteNonQuery("INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES (@A, @L, @S, @E, @C)",
                new[] { "@A", "@L", "@S", "@E", "@C" }, new object[] { "RCTool", "en", "RCSettingsForm", "chk_Parts", "Werkzeugkomponenten" });
            WTLanguage.GetInstance("RCTool", true);
            var f = RCSettingsForm.GetInstance(RevisionControlSettings.GetInstance());
            f.Show();
            Assert.Equal("Werkzeugkomponenten", Find<CheckBox>(f, "chk_Parts").Text);
            f.Location = new Point(123, 77);
            // Closing is expected to store the position, which the next instance of the form
            // restores.
            f.Close();

            f = RCSettingsForm.GetInstance(RevisionControlSettings.GetInstance());
            f.Show();
            Assert.Equal(new Point(123, 77), f.Location);
            // SendMessage returns only after the message is handled, so IsDisposed can be checked
            // straight away.
            NativeMethods.SendMessage(f.Handle, NativeMethods.WM_CLOSEWTFORM, IntPtr.Zero, IntPtr.Zero);
            Assert.True(f.IsDisposed);
        }
    }
}
