/*
 * Drives the main window through its licence states and through the Activation and Deactivation
 * dialogs. The tests check control state, the texts of message boxes in the order they appeared,
 * and the Registration record afterwards. Each test prepares an activated or cancelled state and
 * opens the window. The callback given to Dialogs receives each form that opens and fills and
 * submits it, while Messages collects the message texts. LicenceServer starts the Python server
 * from stubs/ so that the activation call has something to answer it; without it the call fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaRix.classes;
using DralaRix.forms;
using Xunit;

namespace DralaRix.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Rows: not activated gives disabled controls and an invitation to activate. Activated
        /// gives enabled controls. Activated but then cancelled gives disabled controls and the
        /// exact text "deactivated1.".
        /// </summary>
        [Theory]
        [InlineData(false, false, false, "Click below to activate Dorlavio.")]
        [InlineData(true, false, true, "This software is activated.")]
        [InlineData(true, true, false, "This software has been deactivated1.")]
        public void TheLicenceStateEnablesOrDisablesTheControls(bool activated, bool cancelled, bool enabled, string text)
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated, cancelled);
                var window = Ui.Open();
                Assert.Equal(text, Ui.Get<Label>(window, "lblActivation").Text);
                foreach (var name in new[] { "btnStart", "btnNewProgram", "btnTest", "btnConfigure", "dgvPrograms", "chkStartup" })
                    Assert.Equal(enabled, Ui.Get<Control>(window, name).Enabled);
                // The activate button follows the activated flag alone and ignores cancelled.
                Assert.Equal(!activated, Ui.Get<Button>(window, "btnActivate").Visible);
            });
        }

        [Fact]
        public void ActivationIsRefusedByTheServerAndFailsWithoutIt()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: false);
                var window = Ui.Open();
                // The callback acts only on an Activation form, typing a code and pressing OK; any
                // other form that opens is left alone.
                Action<Form> typeCode = f =>
                {
                    if (f is Activation a)
                    {
                        Ui.Get<TextBox>(a, "txtCode").Text = "ABCD-1234";
                        Ui.Click(a, "btnOk_Click");
                    }
                };

                // With no server running the call fails, so the connection message comes first and
                // the main window's "Activation cancelled." comes second.
                using (var dialogs = new Dialogs(typeCode))
                {
                    Ui.Click(window, "btnActivate_Click");
                    Assert.StartsWith("The activation server could not be reached", dialogs.Messages[0]);
                    Assert.Equal("Activation cancelled.", dialogs.Messages[1]);
                }

                // With the server running, the call succeeds but its answer is not "1", so the
                // refusal text replaces the connection error.
                using (var server = LicenceServer.Start())
                using (var dialogs = new Dialogs(typeCode))
                {
                    Ui.Click(window, "btnActivate_Click");
                    Assert.Equal(new[] { "The activation code was not accepted.", "Activation cancelled." }, dialogs.Messages);
                }

                // Neither failure may record an activation or enable Start.
                Assert.False(new Registration().isActivated());
                Assert.False(Ui.Get<Button>(window, "btnStart").Enabled);
            });
        }

        [Fact]
        public void DeactivateAsksShowsACodeAndDisablesTheControls()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                string code = null;
                using (var dialogs = new Dialogs(f =>
                {
                    if (f is Deactivation d)
                    {
                        // The code is read before OK is pressed, because the dialog is gone
                        // afterwards.
                        code = Ui.Get<Label>(d, "lblDeacCode").Text;
                        Ui.Click(d, "btnOk_Click");
                    }
                }))
                {
                    Ui.Click(window, "btnDeactivate_Click");
                    // The confirmation is the only message box in this flow.
                    Assert.StartsWith("Are you sure you want to PERMANENTLY DEACTIVATE", dialogs.Messages.Single());
                }

                // The code shown must be one of these five values.
                Assert.Contains(code, new[] { "MD8798D6G", "DU8RB6GTB", "L19HTRD5JY", "RN6G9JHGF", "DX9LS8VRL" });
                Assert.True(new Registration().isDeactivated());
                Assert.Equal("This software has been deactivated1.", Ui.Get<Label>(window, "lblActivation").Text);
                Assert.False(Ui.Get<Button>(window, "btnStart").Enabled);
            });
        }

        /// <summary>The licence-server stand-in from stubs/, on the port that app.config names.</summary>
        class LicenceServer : IDisposable
        {
            Process process;

            public static LicenceServer Start()
            {
                // Climbs the parent directories from the test's base directory until one holds
                // stubs/licence_server.py.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "stubs", "licence_server.py"))) dir = dir.Parent;
                var server = new LicenceServer();
                // The working directory is that folder, so the relative script path resolves; the
                // port is passed as the script's argument.
                server.process = Process.Start(new ProcessStartInfo("python3", "stubs/licence_server.py 8731") { WorkingDirectory = dir.FullName, UseShellExecute = false });
                Ui.Pump(1000);
                return server;
            }

            public void Dispose()
            {
                // The test waits until the process has exited, so the next test does not start
                // while this one is still running.
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
