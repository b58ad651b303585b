/*
 * Runs the real entry point end to end while a UI timer checks the open forms every 100 ms, since
 * Main returns only when the application exits. When the window first becomes visible, the timer
 * records values loaded from the bundled data and injects a button whose click throws. When the
 * resulting ErrorDialog appears, it records the message, closes the dialog and exits through the
 * tray menu, which lets Main return.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaRix.forms;
using Xunit;

namespace DralaRix.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainOpensTheWindowWithTheBundledDataReportsErrorsAndExits()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: false);
                DorlaVio window = null;
                string every = null, background = null, titles = null, error = null;
                // -1 means the tray icon was never disposed. Otherwise it holds the id of the
                // disposing thread, which must be the test's UI thread.
                int trayDisposedOn = -1;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        // The window == null check means the capture happens only once, and
                        // Visible skips the form until it is actually shown.
                        if (f is DorlaVio d && window == null && d.Visible)
                        {
                            window = d;
                            Ui.Get<NotifyIcon>(d, "notifyDorlaVio").Disposed += (n, a) => trayDisposedOn = Environment.CurrentManagedThreadId;
                            every = Ui.Get<TextBox>(d, "txtDisplayEvery").Text;
                            background = Ui.Get<Label>(d, "lblSSBg").Text;
                            titles = string.Join(",", Ui.Get<DataGridView>(d, "dgvPrograms").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Title"].Value));
                            var faulty = new Button();
                            faulty.Click += (b, c) => throw new InvalidOperationException("boom");
                            d.Controls.Add(faulty);
                            // BeginInvoke defers the faulty click until this tick handler has
                            // returned, so the exception passes through the application's message
                            // loop and its error handling rather than out of the timer callback.
                            d.BeginInvoke(new Action(() => Ui.ClickThroughMessages(faulty)));
                        }
                        else if (f is ErrorDialog dialog && error == null)
                        {
                            error = Ui.Get<Label>(dialog, "lblMessage").Text;
                            dialog.Close();
                            timer.Stop();
                            Ui.Click(window, "tsmiExit_Click");
                        }
                    }
                };
                timer.Start();
                Ui.Call(typeof(DorlaVio), "Main");
                timer.Dispose();

                Assert.True(File.Exists(Path.Combine(Ui.Data, "config.xml")));
                Assert.True(File.Exists(Path.Combine(Ui.Data, "screensaver", "images", "10.jpg")));
                Assert.Equal("8", every);
                Assert.Equal("Wild Flower", background);
                Assert.Equal("Calm,Confidence", titles);
                Assert.Equal("boom", error);
                Assert.True(window.IsDisposed);
                Assert.Equal(Environment.CurrentManagedThreadId, trayDisposedOn);
            });
        }
    }
}
