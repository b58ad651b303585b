/*
 * Starts the application as a single instance per Windows session, using a named mutex to tell the
 * first launch from later ones. The first launch creates a shared-memory mapping under a fixed
 * name and runs the DorlaVio window. A later launch looks up that same mapping by name, shows a
 * message box and ends without opening a window. The mapping name must match in both branches, and
 * the mutex must stay reachable until Application.Run returns.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;

namespace DralaRix
{
    static class Program
    {
        const Int32 WM_QUERYENDSESSION = 0x0011;
        const int IDANI_CAPTION = 3;
        const int SW_HIDE = 0;
        const int SW_MAX = 10;
        const int SW_MAXIMIZE = 3;
        const int SW_MINIMIZE = 6;
        const int SW_NORMAL = 1;
        const int SW_RESTORE = 9;
        const int SW_SHOW = 5;
        const int SW_SHOWDEFAULT = 10;
        const int SW_SHOWMAXIMIZED = 3;
        const int SW_SHOWMINIMIZED = 2;
        const int SW_SHOWMINNOACTIVE = 7;
        const int SW_SHOWNA = 8;
        const int SW_SHOWNOACTIVATE = 4;
        const int SW_SHOWNORMAL = 1;

        [DllImport("User32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll", EntryPoint = "UpdateWindow", CharSet = CharSet.Auto)]
        static extern bool UpdateWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "IsIconic", CharSet = CharSet.Auto)]
        static extern bool IsIconic(System.IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, [MarshalAs(UnmanagedType.LPTStr)]string lpszClass, [MarshalAs(UnmanagedType.LPTStr)]string lpszWindow);

        [DllImport("user32.dll", EntryPoint="DrawAnimatedRects", CharSet=CharSet.Auto)]
        private static extern bool DrawAnimatedRects(IntPtr hwnd, int idAni, ref RECT lprcFrom, ref RECT lprcTo);

        [DllImport("user32.dll", EntryPoint="GetWindowRect", CharSet=CharSet.Auto)]
        private static extern bool GetWindowRect(IntPtr hwnd, ref RECT lpRect);

        /// <summary>
        /// ShowWindow is imported a second time with a short command argument; C# tells the two
        /// overloads apart by that argument's type, and both call the same user32 entry point.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, short cmdShow);
        
        public static MemoryMappedFile sharedMemory;

        /// <summary>
        /// The fields follow the Win32 RECT order of left, top, right, bottom. A C# struct is laid
        /// out sequentially by default, so GetWindowRect and DrawAnimatedRects read and fill it by
        /// reference in that order.
        /// </summary>
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public override string ToString()
            {
                return "Left :" + this.left.ToString() + ",Top :" + this.top.ToString() + ",Right :" + this.right.ToString() + ",Bottom :" + this.bottom.ToString();

            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // If the Mutex constructor throws, created stays false, but Main returns in that case
            // before created is checked.
            bool created = false;

            // A unique string that identifies this application
            String mutexName = @"Local\" + Assembly.GetExecutingAssembly().GetName().Name;

           Mutex appMutex = null;

            // The Local\ prefix scopes the name to the current Windows session, so each session
            // gets its own mutex. Because initiallyOwned is false, the created flag (whether the
            // name already existed) is the single-instance signal, not ownership.
            try
            {
            // Create the Mutex object and tell us whether the application created it
                appMutex = new Mutex(false, mutexName, out created);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message + "\n\n" + exp.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
                // Application.Exit does not return from Main, so Main returns here itself.
                Application.Exit();
                return;
            }
            
            // If we created the Mutex, there is no pre-existing instance
            if (created)
            {
                
                lock (typeof(DorlaVio))
                {

                    // This name must match mappingName in the other branch, because a second
                    // launch finds this mapping only by that string.
                    Program.sharedMemory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryDorlavio",
                                                                   MemoryMappedFile.FileAccess.ReadWrite, 8);

                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Application.Run blocks until the DorlaVio window closes, so the mapping and the
                // mutex last for the first instance's whole run.
                Application.Run(new DorlaVio());
                // This keeps appMutex reachable, and so held, while the window runs.
                GC.KeepAlive(appMutex);

            }
                // The mutex exists and is owned by a pre-existing instance
            else
            {

                try
                {
                    IntPtr handle = IntPtr.Zero;
                    string mappingName = @"Local\sharedMemoryDorlavio";
                    lock (typeof(DorlaVio))
                    {
                        handle = MemoryMappedFile.ReadHandle(mappingName);

                    }

                    // The handle value becomes the exception's message, so the message box in the
                    // catch below shows it together with the stack trace.
                    throw new Exception(handle.ToString());
                }

                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message + "\n\n" + exp.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
                }
                GC.KeepAlive(appMutex);
                try
                {
                 appMutex.ReleaseMutex();
                }

                catch (System.ApplicationException appEXP)
                {
                    MessageBox.Show(appEXP.Message + "\n\n" + appEXP.StackTrace, "Exception thrown");
                    GC.Collect();
                }
            }  
        }
    }
}
