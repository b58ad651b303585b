/*
 * Drives the settings window through its controls and handlers on a UI thread, checking validation
 * messages, persistence across a reopened window, the start-up registry value, fonts, the test
 * splash and the tray menu. Each test resets state with Ui.Fresh and opens a window with Ui.Open.
 * A Dialogs scope records the message boxes and forms shown while it is alive, so assertions about
 * what the user would see are read from it before it is disposed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DralaRix.forms;
using Microsoft.Win32;
using Xunit;

namespace DralaRix.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Sets the box's text, then calls the named Validating handler directly with a new
        /// CancelEventArgs, so the handler judges exactly that text. It returns the one message
        /// shown, or null if none was, and passes out whether the handler cancelled so focus would
        /// stay in the box. SingleOrDefault throws if a handler shows more than one message.
        /// </summary>
        static string Validate(DorlaVio window, string box, string handler, string text, out bool cancelled)
        {
            var e = new CancelEventArgs();
            Ui.Get<TextBox>(window, box).Text = text;
            using (var dialogs = new Dialogs())
            {
                // The window is passed as sender, as it would be for a handler wired to the form.
                // The Dialogs scope must wrap the call so that the handler's message lands in
                // dialogs.Messages.
                Ui.Call(window, handler, window, e);
                cancelled = e.Cancel;
                return dialogs.Messages.SingleOrDefault();
            }
        }

        [Fact]
        public void TheTimeSettingsTakeDigitsWithinTheirRanges()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                bool cancelled;
                // Empty text gets its own message, separate from the range message, and cancels
                // the event.
                Assert.Equal("You must enter a Display Every value.", Validate(window, "txtDisplayEvery", "txtDisplayEvery_Validating", "", out cancelled));
                Assert.True(cancelled);
                // The bounds are inclusive: 0 and 121 fall outside 1..120, while 120 passes with
                // no message and no cancel.
                Assert.Equal("You must enter a value between 1 and 120.", Validate(window, "txtDisplayEvery", "txtDisplayEvery_Validating", "0", out cancelled));
                Assert.Equal("You must enter a value between 1 and 120.", Validate(window, "txtDisplayEvery", "txtDisplayEvery_Validating", "121", out cancelled));
                Assert.Null(Validate(window, "txtDisplayEvery", "txtDisplayEvery_Validating", "120", out cancelled));
                Assert.False(cancelled);
                Assert.Equal("You must enter a Display For value.", Validate(window, "txtDisplayFor", "txtDisplayFor_Validating", "", out cancelled));
                // txtDisplayFor has its own range of 10 to 1000, so 9 is refused and cancels while
                // 1000 is accepted.
                Assert.Equal("You must enter a value between 10 and 1000.", Validate(window, "txtDisplayFor", "txtDisplayFor_Validating", "9", out cancelled));
                Assert.True(cancelled);
                Assert.Null(Validate(window, "txtDisplayFor", "txtDisplayFor_Validating", "1000", out cancelled));

                // A letter is marked Handled so it never reaches the box, while a digit and
                // backspace pass through so the text can still be edited.
                foreach (var key in new[] { 'a', '5', '\b' })
                {
                    var e = new KeyPressEventArgs(key);
                    Ui.Call(window, "txtDisplayEvery_KeyPress", window, e);
                    Assert.Equal(key == 'a', e.Handled);
                }
            });
        }

        [Fact]
        public void SettingsAreSavedAndShownAgainAfterARestart()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                var contrast = Ui.Get<TrackBar>(window, "tbContrast");
                contrast.Value = 40;
                // Setting Value does not raise Scroll, so the Scroll handler is called to refresh
                // the label, which shows 40 as "40%".
                Ui.Click(window, "tbContrast_Scroll");
                Assert.Equal("40%", Ui.Get<Label>(window, "lblContrast").Text);
                var images = Ui.Get<TrackBar>(window, "trackImages");
                // Position 7 of the image track shows the name "Desert Sands" and is saved as the
                // file 7.jpg.
                images.Value = 7;
                Ui.Click(window, "trackImages_Scroll");
                Assert.Equal("Desert Sands", Ui.Get<Label>(window, "lblSSBg").Text);
                Assert.NotNull(Ui.Get<PictureBox>(window, "pbSSBg").Image);
                Ui.Get<RadioButton>(window, "rbCenter").Checked = true;
                Ui.Get<RadioButton>(window, "rbRandomOrder").Checked = true;
                Ui.Get<RadioButton>(window, "rbSSOff").Checked = true;
                Ui.Get<RadioButton>(window, "rbSSUseCustom").Checked = true;
                Ui.Get<TextBox>(window, "txtDisplayEvery").Text = "20";
                Ui.Get<TextBox>(window, "txtStartAfter").Text = "3";
                Ui.Get<TextBox>(window, "txtChangeEvery").Text = "2";
                // Start writes the configuration, and disposing the window drops all in-memory
                // control state, so the reopened window must load from storage.
                Ui.Click(window, "btnStart_Click");
                window.Dispose();

                window = Ui.Open();
                // Reads the stored configuration apart from any window: the first row of the first
                // table holds one column per setting, with values stored as strings, so contrast
                // is "40".
                var config = new Configuration().GetCurrentConfig().Tables[0].Rows[0];
                Assert.Equal(new object[] { "2", "2", "40", "7.jpg" }, new[] { config["MessageLocation"], config["MessageOrder"], config["Contrast"], config["SSBackgroundImage"] });
                Assert.True(Ui.Get<RadioButton>(window, "rbCenter").Checked);
                Assert.True(Ui.Get<RadioButton>(window, "rbRandomOrder").Checked);
                Assert.True(Ui.Get<RadioButton>(window, "rbSSOff").Checked);
                Assert.True(Ui.Get<RadioButton>(window, "rbSSUseCustom").Checked);
                Assert.Equal(40, Ui.Get<TrackBar>(window, "tbContrast").Value);
                Assert.Equal("Desert Sands", Ui.Get<Label>(window, "lblSSBg").Text);
                // The three timing boxes are joined with '|' so that one comparison covers them
                // all.
                Assert.Equal("20|3|2", string.Join("|", new[] { "txtDisplayEvery", "txtStartAfter", "txtChangeEvery" }.Select(n => Ui.Get<TextBox>(window, n).Text)));

                using (var dialogs = new Dialogs())
                {
                    // Defaults confirms with exactly one message and restores 8 for Display Every,
                    // 70% contrast and rbRandom.
                    Ui.Click(window, "btnDefaults_Click");
                    Assert.Equal("Default configuration has been applied.", dialogs.Messages.Single());
                }
                Assert.Equal("8", Ui.Get<TextBox>(window, "txtDisplayEvery").Text);
                Assert.Equal("70%", Ui.Get<Label>(window, "lblContrast").Text);
                Assert.True(Ui.Get<RadioButton>(window, "rbRandom").Checked);

                // A config file that cannot be read gives the bundled defaults.
                window.Dispose();
                System.IO.File.WriteAllText(System.IO.Path.Combine(Ui.Data, "config.xml"), "");
                // The failure message appears while the window is being built, so the Dialogs
                // scope has to surround Ui.Open.
                using (var dialogs = new Dialogs())
                {
                    window = Ui.Open();
                    Assert.Equal("Configuration loading failed. Reverting to default.", dialogs.Messages.Single());
                }
                Assert.Equal("8", Ui.Get<TextBox>(window, "txtDisplayEvery").Text);
            });
        }

        [Fact]
        public void StartWithWindowsSetsAndRemovesTheRunValue()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                // Checking the box and pressing Start writes a value named DorlaVio under the
                // current user's Run key that holds the executable path. Unchecking and starting
                // again deletes it. The ?. makes run() return null if the key itself is absent.
                Func<object> run = () => Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run")?.GetValue("DorlaVio");
                Ui.Get<CheckBox>(window, "chkStartup").Checked = true;
                Ui.Click(window, "btnStart_Click");
                Assert.Equal(Application.ExecutablePath, run());

                Ui.Click(window, "tsmiRestore_Click");
                Ui.Get<CheckBox>(window, "chkStartup").Checked = false;
                Ui.Click(window, "btnStart_Click");
                Assert.Null(run());
            });
        }

        [Fact]
        public void TheChosenFontsAreKeptAndShown()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                // The dialogs' fonts are preset so that accepting them gives known values, and the
                // Dialogs callback presses OK on each form that appears.
                Ui.Get<FontDialog>(window, "fdMessageFont").Font = new Font("DejaVu Serif", 20f, FontStyle.Bold);
                Ui.Get<FontDialog>(window, "fdSSFont").Font = new Font("DejaVu Sans Mono", 36f);
                using (var dialogs = new Dialogs(f => f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick()))
                {
                    Ui.Click(window, "btnProgramFont_Click");
                    Ui.Click(window, "btnSSFont_Click");
                    Assert.Equal(2, dialogs.Forms.Count);
                }
                // The choices are checked in the window's own dsCfg dataset: bold is stored as
                // True and sizes as whole numbers.
                var config = window.dsCfg.Tables[0].Rows[0];
                Assert.Equal("DejaVu Serif|20|True", config["FontName"] + "|" + config["FontSize"] + "|" + config["FontBold"]);
                Assert.Equal("DejaVu Sans Mono|36", config["SSFontName"] + "|" + config["SSFontSize"]);
                Assert.Equal("DejaVu Sans Mono", Ui.Get<Label>(window, "lblSSFont").Font.Name);
            });
        }

        [Fact]
        public void TestShowsSuccessAtTheTestPanelAndClosesItself()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                Ui.Get<TextBox>(window, "txtDisplayFor").Text = "400";
                Ui.Get<TrackBar>(window, "tbContrast").Value = 60;
                TestSplash splash = null;
                var started = DateTime.Now;
                // The callback keeps the splash form when it appears. Display For of 400 makes the
                // click last about that long, so the elapsed time must fall between 350 and 3000
                // ms.
                using (var dialogs = new Dialogs(f => splash = f as TestSplash))
                    Ui.Click(window, "btnTest_Click");
                Assert.InRange((DateTime.Now - started).TotalMilliseconds, 350, 3000);
                Assert.NotNull(splash);
                // A contrast of 60 becomes an opacity of 0.6, compared to two decimal places.
                Assert.Equal(0.6, splash.Opacity, 2);
                var panel = Ui.Get<PictureBox>(window, "pbTest");
                // The splash is placed at the test panel's location converted to screen
                // coordinates, and it is hidden again by the time the click returns.
                Assert.Equal(panel.PointToScreen(panel.Location), splash.Location);
                Assert.False(splash.Visible);
            });
        }

        [Fact]
        public void TheTrayMenuPausesAndResumesAndAboutShowsTheRevision()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                // Pause and Resume are observed through the main loop timer's Enabled flag. Start
                // comes first so that the loop is running before Pause stops it.
                var loop = Ui.Get<Timer>(window, "timerMainLoop");
                Ui.Click(window, "btnStart_Click");
                Ui.Click(window, "tsmiPause_Click");
                Assert.False(loop.Enabled);
                Ui.Click(window, "tsmiResume_Click");
                Assert.True(loop.Enabled);

                using (var dialogs = new Dialogs())
                {
                    Ui.Click(window, "aboutToolStripMenuItem_Click");
                    Assert.Equal("Dorlavio Rev.: 20100907", dialogs.Messages.Single());
                }
            });
        }
    }
}
