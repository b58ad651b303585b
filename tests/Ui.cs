using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DralaRix.classes;
using Timer = System.Windows.Forms.Timer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DralaRix.Tests
{
    /// <summary>
    /// Runs every test body on one long-lived UI thread (Mono's Windows Forms pumps per thread),
    /// gives each test a fresh Documents/DorlaVio folder and licence state, and reaches the
    /// program's private handlers and fields by name.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static string Home => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string Data => Path.Combine(Home, "DorlaVio", "data");

        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = ex; }
                    finally
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// First run with the given licence state: no data copied yet, and the registry as the
        /// test sets it through Registration itself.
        /// </summary>
        public static void Fresh(bool activated, bool cancelled = false)
        {
            if (!Home.StartsWith(Path.GetTempPath().TrimEnd('/')))
                throw new InvalidOperationException("Run the tests with HOME set to a temporary folder (see README).");
            if (Directory.Exists(Path.Combine(Home, "DorlaVio"))) Directory.Delete(Path.Combine(Home, "DorlaVio"), true);
            // Deepest first: Mono keeps a handle a key, and drops only the one of the key it deletes.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\\DA\\SMLA\\1.0\\SET", false);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\\DA\\SMLA\\1.0", false);
            var registration = new Registration();
            if (activated) registration.SetActivation("1");
            if (cancelled) registration.DeactivateSubscription();
        }

        /// <summary>Opens the main window as Main does: shared memory first, then the form.</summary>
        public static DorlaVio Open()
        {
            Set(typeof(DorlaVio), "sharedMemory", MemoryMappedFile.CreateMMF("Local\\sharedMemoryDorlaVio", MemoryMappedFile.FileAccess.ReadWrite, 8));
            var form = new DorlaVio();
            form.Show();
            Pump(200);
            // The idle check would open the screensaver in the middle of other tests.
            Get<Timer>(form, "timerSsChecker").Stop();
            return form;
        }

        public static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.Now < end);
        }

        public static bool PumpUntil(Func<bool> condition, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static FieldInfo FieldOf(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Any);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }

        public static T Get<T>(object target, string field) => (T) FieldOf(target.GetType(), field).GetValue(target);
        public static void Set(object target, string field, object value) => FieldOf(target.GetType(), field).SetValue(target, value);
        public static void Set(Type type, string field, object value) => FieldOf(type, field).SetValue(null, value);

        /// <summary>Calls a private method, such as an event handler with (sender, EventArgs.Empty).</summary>
        public static object Call(object target, string method, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var info = type.GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try { return info.Invoke(info.IsStatic ? null : target, args); }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
        }

        /// <summary>
        /// A left click sent as window messages, so that it goes through the message loop's own
        /// error handling, as a user's click does.
        /// </summary>
        public static void ClickThroughMessages(Control control)
        {
            var forms = typeof(Control).Assembly;
            var msg = forms.GetType("System.Windows.Forms.Msg");
            var send = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("SendMessage", Any, null,
                new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            send.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x201), (IntPtr) 1, IntPtr.Zero });
            send.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x202), IntPtr.Zero, IntPtr.Zero });
        }

        public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);

        /// <summary>The colour that the screen shows at the middle of the control.</summary>
        public static Color ScreenColour(Control control)
        {
            using (var shot = new Bitmap(1, 1))
            {
                using (var graphics = Graphics.FromImage(shot))
                    graphics.CopyFromScreen(control.PointToScreen(new Point(control.Width / 2, control.Height / 2)), Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0);
            }
        }

        /// <summary>The bundled picture of Calm's third line, and its colour.</summary>
        public static string Picture => Path.Combine(Data, "programs", "2", "2_3.jpg");
        public static Color PictureColour { get { using (var picture = new Bitmap(Picture)) return picture.GetPixel(60, 20); } }
    }

    /// <summary>
    /// Answers the modal dialogs that open while it lives, as a user would: message boxes are read
    /// and answered (Yes/OK when Confirm, else No/Cancel); any other modal form is handed once to
    /// OnForm, which acts on it.
    /// </summary>
    class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public readonly List<Form> Forms = new List<Form>();
        public bool Confirm = true;
        readonly Action<Form> onForm;
        readonly Timer timer = new Timer { Interval = 50 };

        public Dialogs(Action<Form> onForm = null)
        {
            this.onForm = onForm;
            timer.Tick += (s, e) => Look();
            timer.Start();
        }

        void Look()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !f.IsDisposed).ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add(Ui.Get<string>(form, "msgbox_text"));
                    var buttons = Ui.Get<MessageBoxButtons>(form, "msgbox_buttons");
                    form.DialogResult = buttons == MessageBoxButtons.YesNo ? (Confirm ? DialogResult.Yes : DialogResult.No)
                        : buttons == MessageBoxButtons.OKCancel && !Confirm ? DialogResult.Cancel : DialogResult.OK;
                }
                else if (!Forms.Contains(form))
                {
                    Forms.Add(form);
                    onForm?.Invoke(form);
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
