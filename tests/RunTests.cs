/*
 * Runs the main loop, the screensaver and the tray by calling timer ticks and click handlers
 * directly. The tests read the windows they open. Tick advances the loop once and returns the size
 * of the picture in the new splasher, which tells text lines from Calm's 120x40 picture.
 * FixedRandom makes random order repeatable. Dialogs hands the tests each Screensaver form while
 * it is open, so its timers and mouse handling can be checked before it closes. The last test
 * closes and restores the main window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaRix.classes;
using DralaRix.forms;
using Xunit;

namespace DralaRix.Tests
{
    public class RunTests
    {
        /// <summary>Always draws the same number, so that a "random" pick can be told.</summary>
        class FixedRandom : Random
        {
            readonly int value;
            public FixedRandom(int value) { this.value = value; }
            /// <summary>
            /// Only Next(int) is overridden. With value 5 and six rows, Next(6) returns 5, and with
            /// four rows it returns 3.
            /// </summary>
            public override int Next(int maxValue) => Math.Min(value, maxValue - 1);
        }

        /// <summary>One tick of the main loop; returns the picture of the splasher it showed.</summary>
        static Size Tick(DorlaVio window, List<SplasherWindow> shown)
        {
            // Exactly one new splasher must open per tick. Single throws if none or several are
            // new.
            Ui.Click(window, "timerMainLoop_Tick");
            var splasher = Application.OpenForms.OfType<SplasherWindow>().Except(shown).Single();
            shown.Add(splasher);
            Assert.True(splasher.Visible);
            return Ui.Get<PictureBox>(splasher, "pbShow").Image.Size;
        }

        [Fact]
        public void StartFlashesEachLineInTurnAndEachSplasherClosesItself()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                var grid = Ui.Get<DataGridView>(window, "dgvPrograms");

                foreach (DataGridViewRow row in grid.Rows) row.Cells["colChkRun"].Value = false;
                using (var dialogs = new Dialogs())
                {
                    Ui.Click(window, "btnStart_Click");
                    // With every row unticked, Start shows one message and the window stays
                    // visible.
                    Assert.Equal("Please check at least one program to run.", dialogs.Messages.Single());
                }
                Assert.True(window.Visible);
                // Cancel hides the window even so, and the loop, with no line to show, stops.
                Ui.Click(window, "btnCancel_Click");
                Assert.False(window.Visible);
                // A tick with no lines to show turns its own timer off.
                Ui.Click(window, "timerMainLoop_Tick");
                Assert.False(Ui.Get<Timer>(window, "timerMainLoop").Enabled);
                Ui.Click(window, "tsmiRestore_Click");

                foreach (DataGridViewRow row in grid.Rows) row.Cells["colChkRun"].Value = true;
                Ui.Get<TextBox>(window, "txtDisplayFor").Text = "1000";
                Ui.Get<FontDialog>(window, "fdMessageFont").Font = new Font("DejaVu Sans", 16f, FontStyle.Bold);
                Ui.Click(window, "btnStart_Click");
                Assert.False(window.Visible);
                Assert.True(Ui.Get<Timer>(window, "timerMainLoop").Enabled);
                // The interval is checked as set by Start with a display time of 1000.
                Assert.Equal(8000, Ui.Get<Timer>(window, "timerMainLoop").Interval);

                // Rows: Confidence's three lines, then Calm's two lines and its picture (120x40).
                var shown = new List<SplasherWindow>();
                // Six ticks walk the six rows in turn, so the sixth tick shows the picture.
                var sizes = Enumerable.Range(0, 6).Select(i => Tick(window, shown)).ToList();
                Assert.Equal(FontStyle.Bold, Ui.Get<Font>(shown[0], "fnt").Style);
                Assert.Equal(new Size(120, 40), sizes[5]);
                var picture = Ui.Get<PictureBox>(shown[5], "pbShow");
                // The picture must actually be drawn on screen within 800 ms, not merely assigned.
                Assert.True(Ui.PumpUntil(() => Ui.ScreenColour(picture) == Ui.PictureColour, 800));
                sizes.Add(Tick(window, shown));
                // The seventh tick wraps back to the first row. Rows 0 and 2 hold different text,
                // so their sizes differ.
                Assert.Equal(sizes[0], sizes[6]);
                Assert.NotEqual(sizes[0], sizes[2]);
                // Each splasher disposes of itself with no help from the test. A bare
                // SplasherWindow does the same.
                Assert.True(Ui.PumpUntil(() => shown.All(s => s.IsDisposed), 2000));

                var bare = new SplasherWindow();
                bare.Show();
                Assert.True(Ui.PumpUntil(() => bare.IsDisposed, 2000));
            });
        }

        [Fact]
        public void RandomOrderPicksTheRowAtRandom()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                Ui.Get<RadioButton>(window, "rbRandomOrder").Checked = true;
                Ui.Click(window, "btnStart_Click");
                // rnd is replaced after Start, and both ticks pick row 5, the picture. Walking the
                // rows in turn would begin with a text line instead.
                Ui.Set(window, "rnd", new FixedRandom(5));
                var shown = new List<SplasherWindow>();
                Assert.Equal(new Size(120, 40), Tick(window, shown));
                Assert.Equal(new Size(120, 40), Tick(window, shown));
            });
        }

        [Fact]
        public void TheIdleCheckOpensTheScreensaverUnlessItIsOff()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                uint idle = Win32.GetIdleTime();
                Ui.Pump(300);
                // Idle time must have grown by about the 300 ms waited, within a loose 250 to 5000
                // ms range.
                Assert.InRange(Win32.GetIdleTime() - idle, 250u, 5000u);

                Ui.Get<RadioButton>(window, "rbSSUseCustom").Checked = true;
                // SSStartAfter of "0" lets the next checker tick open the screensaver at once.
                window.dsCfg.Tables[0].Rows[0]["SSStartAfter"] = "0";
                string line = null;
                using (var dialogs = new Dialogs(f =>
                {
                    if (!(f is Screensaver saver)) return;
                    Assert.NotNull(saver.BackgroundImage);
                    var message = Ui.Get<PictureBox>(saver, "pbMessage");
                    Assert.Equal(message.Image.Size, message.Size);
                    Assert.Equal(Screen.PrimaryScreen.Bounds, saver.Bounds);
                    // The line changes by one timer only, once the change interval has passed.
                    Assert.False(Ui.Get<Timer>(saver, "timerAffirmationChange").Enabled);
                    Ui.Set(saver, "intChangeInterval", 1000);
                    for (int i = 0; i < 100; i++) Ui.Click(saver, "timerPosChange_Tick");
                    Assert.Equal(0, Ui.Get<int>(saver, "intCounter"));
                    Assert.True(Ui.PumpUntil(() => Ui.Get<int>(saver, "intCounter") == 1, 2000));
                    // Row 0 of the runnable set is the line being shown, "Relax.".
                    line = (string) Ui.Get<DataSet>(saver, "dsSsRunnable").Tables[0].Rows[0]["Content"];
                    // The first mouse event sets a position and the second, at a different point,
                    // ends the screensaver, which is no longer visible afterwards.
                    Ui.Call(saver, "OnMouseEvent", saver, new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                    Ui.Call(saver, "OnMouseEvent", saver, new MouseEventArgs(MouseButtons.None, 0, 30, 30, 0));
                }))
                {
                    Ui.Click(window, "timerSsChecker_Tick");
                    Assert.IsType<Screensaver>(dialogs.Forms.Single());
                    Assert.False(dialogs.Forms[0].Visible);
                }
                Assert.Equal("Relax.", line);
                // The checker keeps running after the screensaver ends.
                Assert.True(Ui.Get<Timer>(window, "timerSsChecker").Enabled);

                // After this menu click, a checker tick with SSStartAfter at "0" opens no
                // screensaver.
                Ui.Click(window, "tsmiScreensaver_Click");
                window.dsCfg.Tables[0].Rows[0]["SSStartAfter"] = "0";
                using (var dialogs = new Dialogs())
                {
                    Ui.Click(window, "timerSsChecker_Tick");
                    Ui.Pump(300);
                    Assert.Empty(dialogs.Forms);
                }

                // With no program ticked there is nothing to show: the screensaver closes at once.
                new Programs().SetSelectedSSPrograms(new string[0]);
                Ui.Click(window, "tsmiScreensaver_Click");
                window.dsCfg.Tables[0].Rows[0]["SSStartAfter"] = "0";
                using (new Dialogs())
                    Ui.Click(window, "timerSsChecker_Tick");
                Assert.True(Ui.Get<Timer>(window, "timerSsChecker").Enabled);
            });
        }

        [Fact]
        public void TheScreensaverDrawsItsFirstPictureLine()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                // The screensaver program's first line becomes a picture line.
                string folder = Path.Combine(Ui.Data, "screensaver", "programs", "1");
                // The picture is copied in as 1_1.jpg and row 0's Type is set to Image, so that
                // line loads the picture instead of text.
                File.Copy(Ui.Picture, Path.Combine(folder, "1_1.jpg"));
                var content = new DataSet();
                content.ReadXml(Path.Combine(folder, "1.xml"));
                content.Tables[0].Rows[0]["Type"] = "Image";
                content.WriteXml(Path.Combine(folder, "1.xml"));

                Ui.Get<RadioButton>(window, "rbSSUseCustom").Checked = true;
                window.dsCfg.Tables[0].Rows[0]["SSStartAfter"] = "0";
                bool drawn = false;
                using (var dialogs = new Dialogs(f =>
                {
                    if (!(f is Screensaver saver)) return;
                    var message = Ui.Get<PictureBox>(saver, "pbMessage");
                    // Waits up to 1000 ms for the picture's colour on screen, then closes the
                    // screensaver so the tick can return.
                    drawn = Ui.PumpUntil(() => Ui.ScreenColour(message) == Ui.PictureColour, 1000);
                    saver.Close();
                }))
                    Ui.Click(window, "timerSsChecker_Tick");
                Assert.True(drawn);
            });
        }

        [Fact]
        public void TheCloseBoxHidesToTheTrayAndRestoreBringsItBack()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                using (var dialogs = new Dialogs())
                {
                    // Closing shows no message and does not dispose the window. It hides the
                    // window and shows the tray icon.
                    window.Close();
                    Ui.Pump(200);
                    Assert.Empty(dialogs.Messages);
                }
                Assert.False(window.IsDisposed);
                Assert.False(window.Visible);
                Assert.True(Ui.Get<NotifyIcon>(window, "notifyDorlaVio").Visible);

                Ui.Click(window, "tsmiRestore_Click");
                Assert.True(window.Visible);
                window.Close();
                // After a second close, double-clicking the tray icon also brings the window back.
                Ui.Call(window, "notifyDorlaVio_MouseDoubleClick", window, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.True(window.Visible);
            });
        }
    }
}
