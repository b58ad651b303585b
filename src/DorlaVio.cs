/*
 * Edits a settings data set, lists programs in a grid, and runs a timer loop that pops up one
 * runnable line per tick as a short-lived splash window that does not take focus. After enough
 * idle time it also shows a screensaver form. Main allows one instance per session: a named mutex
 * detects a second copy, which reads the first window's handle from shared memory and restores it.
 * The form reads dsCfg into its controls, and ApplyCurrentConfig copies them back before each
 * save. Start and Cancel load dsRunnable and start timerMainLoop, then hide the form to the tray.
 * blnRunning, blnScreensaverOn and blnGeneralEnabled are shared flags that the timers and the tray
 * menu read to decide what may run.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DralaRix.classes;
using DralaRix.forms;
using Microsoft.Win32;

#endregion

namespace DralaRix
{
  /// <summary>
  /// The form is also the process entry point through Main. Closing it from the window frame only
  /// hides it to the tray unless systemShutdown is set. The tray menu's Exit and a session end are
  /// the two paths that set that flag.
  /// </summary>
  public class DorlaVio : Form
  {
    #region Fields

    /// <summary>
    /// Registration data taken from objRegistration.htRegData. DisplayRegistration parses its
    /// "IsActivated" and "IsCancelled" entries as integers, with 1 meaning set.
    /// </summary>
    private Hashtable htRegistration;
    /// <summary>
    /// Created by btnTest_Click and disposed by timerTest_Tick, so they live only from one test
    /// until the next tick of timerTest.
    /// </summary>
    private Bitmap bmpTest;
    private Font fntTest;
    /// <summary>
    /// Passed to ShowWindow for splash windows and compared nowhere else.
    /// </summary>
    private const int SW_SHOWNOACTIVATE = 4;
    /// <summary>
    /// WndProc watches for this message to set systemShutdown, which lets OnClosing close the form
    /// instead of hiding it.
    /// </summary>
    private const int WM_QUERYENDSESSION = 0x0011;
    /// <summary>
    /// Animation kind passed to DrawAnimatedRects in AnimateWindow.
    /// </summary>
    private const int IDANI_CAPTION = 3;
    private const int SW_HIDE = 0;
    private const int SW_MAX = 10;
    private const int SW_MAXIMIZE = 3;
    private const int SW_MINIMIZE = 6;
    private const int SW_NORMAL = 1;
    /// <summary>
    /// Used by Main's second instance to bring the first instance's window back from minimized or
    /// hidden.
    /// </summary>
    private const int SW_RESTORE = 9;
    private const int SW_SHOW = 5;
    private const int SW_SHOWDEFAULT = 10;
    private const int SW_SHOWMAXIMIZED = 3;
    private const int SW_SHOWMINIMIZED = 2;
    private const int SW_SHOWMINNOACTIVE = 7;
    private const int SW_SHOWNA = 8;
    private const int SW_SHOWNORMAL = 1;

    #endregion

    #region Designer Fields

    /// <summary>
    /// Container for the timers, tooltip, tray icon and context menu built in InitializeComponent.
    /// Dispose releases all of them through it.
    /// </summary>
    private IContainer components = null;
    private Button exitButton;
    private Label minimizeLabel;
    private NotifyIcon notifyIcon;
    private GroupBox groupBox1;
    private Label label1;
    private TabControl tcConfig;
    private TabPage tabPrograms;
    private TabPage tabSettings;
    private Label label2;
    private Button btnDefaults;
    private Button btnCancel;
    private Button btnStart;
    private Button btnProgramFont;
    private Button btnDeleteProgram;
    private Button btnEditProgram;
    private Button btnNewProgram;
    private GroupBox groupBox2;
    private DataGridView dgvPrograms;
    private GroupBox groupBox4;
    private GroupBox groupBox3;
    private GroupBox groupBox5;
    private Label label3;
    private Label label4;
    private TextBox txtDisplayEvery;
    private Label label5;
    private TextBox txtDisplayFor;
    private Label label6;
    private TabPage tabScreensaver;
    private TrackBar tbContrast;
    private Label label9;
    private Label lblContrast;
    private Label label7;
    private Panel panel1;
    private RadioButton rbLowerRight;
    private RadioButton rbCenter;
    private RadioButton rbRandom;
    private Panel panel2;
    private Label label10;
    private RadioButton rbOrdered;
    private RadioButton rbRandomOrder;
    private GroupBox groupBox6;
    private RadioButton rbSSOn;
    private RadioButton rbSSOff;
    private GroupBox groupBox7;
    private Button btnSSFont;
    private Label lblSSFont;
    private GroupBox groupBox8;
    private PictureBox pbSSBg;
    private GroupBox groupBox9;
    private RadioButton rbSSUseCurrent;
    private RadioButton rbSSUseCustom;
    private Button btnConfigure;
    private GroupBox groupBox10;
    private Label label13;
    private Label label14;
    private TextBox txtChangeEvery;
    private TextBox txtStartAfter;
    private GroupBox groupBox11;
    private GroupBox groupBox12;
    private CheckBox chkStartup;
    private GroupBox groupBox13;
    private Button btnTest;
    private Panel pnlTest;
    private Label lblSSBg;
    private Label lblCurrSelProg;
    private ToolTip ttSSImage;
    private TrackBar trackImages;
    /// <summary>
    /// Tray icon. It is visible while the form is hidden, so it is the way back to the window. Its
    /// context menu is cmDorlaVio.
    /// </summary>
    private NotifyIcon notifyDorlaVio;
    private ContextMenuStrip cmDorlaVio;
    private ToolStripMenuItem tsmiRestore;
    private ToolStripMenuItem tsmiExit;
    private PictureBox pbTest;
    private Label lblActivation;
    private Button btnActivate;
    private Button btnDeactivate;
    /// <summary>
    /// Each tick shows one splash. btnStart_Click and btnCancel_Click set its interval to
    /// DisplayEvery seconds times 1000.
    /// </summary>
    private System.Windows.Forms.Timer timerMainLoop;
    private GroupBox grpDebug;
    private Label lblDbgTime;
    private Label lblRunLoop;
    private ToolStripMenuItem tsmiPause;
    private ToolStripMenuItem tsmiResume;
    private ToolStripMenuItem tsmiScreensaver;
    /// <summary>
    /// Started only after the test splash closes. Its first tick frees the test bitmap and font and
    /// then stops the timer.
    /// </summary>
    private System.Windows.Forms.Timer timerTest;
    private Button btnShowSS;
    /// <summary>
    /// Polls the idle time every 5000 ms, an interval set in InitializeComponent, to decide when to
    /// open the screensaver.
    /// </summary>
    private System.Windows.Forms.Timer timerSsChecker;
    private Label lblSsTimer;
    private MenuStrip menuMain;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private Label lblDeactivation;
    private Label label8;

    #endregion

    #region Imports

    [DllImport("gdiplus.dll")]
    private static extern uint GdipEmfToWmfBits(IntPtr _hEmf, uint _bufferSize,
                                                byte[] _buffer, int _mappingMode, EmfToWmfBitsFlags _flags);

    /// <summary>
    /// Shows a window by handle with one of the SW_ values. Here it is used to show splashes
    /// without activation and to restore the first instance's window.
    /// </summary>
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    private static extern bool UpdateWindow(IntPtr hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    /// Finds a child window by class name or window title. GetNotificationAreaHandle chains these
    /// calls to walk down the taskbar window tree.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter,
                                              [MarshalAs(UnmanagedType.LPTStr)] string lpszClass, [MarshalAs(UnmanagedType.LPTStr)] string lpszWindow);

    /// <summary>
    /// Draws the minimize-style animation from one screen rectangle to another. It is used when the
    /// form hides to the tray.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool DrawAnimatedRects(IntPtr hwnd, int idAni,
                                                 ref RECT lprcFrom, ref RECT lprcTo);

    /// <summary>
    /// Fills the RECT with the window's bounds in screen coordinates and returns false on failure.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool GetWindowRect(IntPtr hwnd, ref RECT lpRect);

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(int hwnd);

    #endregion

    #region Structs

    /// <summary>
    /// Passed by ref to GetWindowRect and DrawAnimatedRects, so the four ints must stay in this
    /// order and type to match the Win32 RECT layout.
    /// </summary>
    private struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      public override string ToString()
      {
        return "Left :" + left.ToString() + ",Top :" + top.ToString() + ",Right :" + right.ToString() + ",Bottom :" + bottom.ToString();
      }
    }

    #endregion

    #region Enums

    /// <summary>
    /// Bit flags for GdipEmfToWmfBits that may be combined. Default is zero, meaning no option.
    /// </summary>
    private enum EmfToWmfBitsFlags
    {
      EmfToWmfBitsFlagsDefault = 0x00000000,
      EmfToWmfBitsFlagsEmbedEmf = 0x00000001,
      EmfToWmfBitsFlagsIncludePlaceable = 0x00000002,
      EmfToWmfBitsFlagsNoXORClip = 0x00000004
    }

    #endregion

    #region Init

    /// <summary>
    /// Only builds the controls. All data is loaded later in DorlaVio_Load.
    /// </summary>
    public DorlaVio()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Order matters here. dsCfg and htSSBgs must be filled before DisplayConfiguration, which
    /// reads the first row and looks up the background name. dsCfg must also be filled before
    /// DisplayRegistration, which reads row 0 again.
    /// </summary>
    private void DorlaVio_Load(object sender, EventArgs e)
    {
      // Hides the script selector in both font dialogs, so only face, size, style and colour can
      // be chosen.
      this.fdMessageFont.AllowScriptChange = false;
      fdSSFont.AllowScriptChange = false;

      dsCfg = cfg.GetCurrentConfig();
      htSSBgs = objUtils.GetScreensaverBackgrounds();
      DisplayConfiguration(dsCfg);
      DisplayPrograms("");
      // Loads the runnable rows now, so the tray menu's Resume has data even before Start is
      // pressed.
      dsRunnable = objPrograms.GetProgramsToRun(1, true);
      htRegistration = objRegistration.htRegData;
      DisplayRegistration();

      // Started at load, so idle checks run whether the window is shown or hidden.
      timerSsChecker.Start();
      grpDebug.Visible = false;
      // Scales a 500 pixel design height by the current font height against the 13 designed in. At
      // a font height of 13 this gives 500, and at 16 it gives 500 * 16 / 13 = 615.
      Height = (int) (500 * CurrentAutoScaleDimensions.Height / 13F);
    }

    /// <summary>
    /// Copies every setting from row 0 of the first table into the controls. Each value is stored
    /// as a string and parsed here, so a malformed number or boolean in the row throws
    /// FormatException.
    /// </summary>
    private void DisplayConfiguration(DataSet dsCfg)
    {
      DataRow drCfg = dsCfg.Tables[0].Rows[0];

      //Time Settings
      txtDisplayEvery.Text = drCfg["DisplayEvery"].ToString();
      txtDisplayFor.Text = drCfg["DisplayFor"].ToString();

      //Contrast
      tbContrast.Value = Convert.ToInt32(drCfg["Contrast"].ToString());
      // Contrast must lie in the trackbar's 1 to 100 range, or setting Value throws
      // ArgumentOutOfRangeException.
      lblContrast.Text = tbContrast.Value + "%";

      //Message Location
      switch (Convert.ToInt32(drCfg["MessageLocation"].ToString()))
      {
        // Location codes are 1 for random, 2 for centre and 3 for lower right. Any other number
        // falls back to random, the same default ApplyCurrentConfig writes.
        case (1):
          rbRandom.Checked = true;
          break;
        case (2):
          rbCenter.Checked = true;
          break;
        case (3):
          rbLowerRight.Checked = true;
          break;
        default:
          rbRandom.Checked = true;
          break;
      }

      //Message Order
      switch (Convert.ToInt32(drCfg["MessageOrder"].ToString()))
      {
        // Order codes are 1 for ordered and 2 for random. Unknown codes fall back to ordered.
        case (1):
          rbOrdered.Checked = true;
          break;
        case (2):
          rbRandomOrder.Checked = true;
          break;
        default:
          rbOrdered.Checked = true;
          break;
      }

      //Message font
      string strFontName = drCfg["FontName"].ToString();
      float fFontSize = float.Parse(drCfg["FontSize"].ToString());
      // FromHtml accepts a known colour name such as "Red", the form ApplyCurrentConfig writes, as
      // well as "#RRGGBB".
      Color cFontColor = ColorTranslator.FromHtml(drCfg["FontColor"].ToString());
      bool blnItalic = bool.Parse(drCfg["FontItalic"].ToString());
      bool blnBold = bool.Parse(drCfg["FontBold"].ToString());
      bool blnStrikeOut = bool.Parse(drCfg["FontStrikeOut"].ToString());
      bool blnUnderline = bool.Parse(drCfg["FontUnderline"].ToString());
      Font fnt = Utility.GenerateFont(strFontName, fFontSize, cFontColor.ToString(), blnBold, blnItalic, blnUnderline, blnStrikeOut);

      // Preloading colour and font makes the dialog open on the saved choice. ApplyCurrentConfig
      // later reads the font settings back from the dialog, not from the row.
      fdMessageFont.ShowColor = true;
      fdMessageFont.Color = cFontColor;
      fdMessageFont.Font = fnt;

      //Screensaver On/Off
      bool blnSSOn = bool.Parse(drCfg["SSOn"].ToString());
      if (blnSSOn)
        rbSSOn.Checked = true;
      else
        rbSSOff.Checked = true;
      // Mirrors the saved on/off state into the flag read by the tray menu and by
      // timerSsChecker_Tick.
      blnScreensaverOn = blnSSOn;

      //SS Font
      string strSSFontName = drCfg["SSFontName"].ToString();
      float fSSFontSize = float.Parse(drCfg["SSFontSize"].ToString());
      Color cSSFontColor = ColorTranslator.FromHtml(drCfg["SSFontColor"].ToString());
      bool blnSSItalic = bool.Parse(drCfg["SSFontItalic"].ToString());
      bool blnSSBold = bool.Parse(drCfg["SSFontBold"].ToString());
      bool blnSSStrikeOut = bool.Parse(drCfg["SSFontStrikeOut"].ToString());
      bool blnSSUnderline = bool.Parse(drCfg["SSFontUnderline"].ToString());
      Font fntSS = Utility.GenerateFont(strSSFontName, fSSFontSize, cSSFontColor.ToString(), blnSSBold, blnSSItalic, blnSSUnderline, blnSSStrikeOut);

      fdSSFont.ShowColor = true;
      fdSSFont.Color = cSSFontColor;
      fdSSFont.Font = fntSS;

      lblSSFont.Font = fntSS;
      lblSSFont.ForeColor = cSSFontColor;

      //SS Background Image
      var strBg = drCfg["SSBackgroundImage"].ToString();
      // The image comes from data\screensaver\images under the startup folder. Backslashes are
      // swapped for the platform separator so the same path also resolves on Unix.
      pbSSBg.Image = Image.FromFile((Application.StartupPath + @"\data\screensaver\images\" + strBg).Replace('\\', Path.DirectorySeparatorChar));
      // htSSBgs maps file names to display names. A file name missing from it yields null, and
      // ToString then throws.
      lblSSBg.Text = htSSBgs[strBg].ToString();
      // A name such as "3.jpg" splits into "3", which sets the slider. It must be within the
      // slider's range of 1 to the default maximum of 10.
      string[] strsBg = strBg.Split(".".ToCharArray());
      trackImages.Value = int.Parse(strsBg[0]);

      //SS Programs
      bool blnUseCurrent = bool.Parse(drCfg["SSUseCurrent"].ToString());
      if (blnUseCurrent)
        rbSSUseCurrent.Checked = true;
      else
        rbSSUseCustom.Checked = true;

      //SS Time Settings
      txtStartAfter.Text = drCfg["SSStartAfter"].ToString();
      txtChangeEvery.Text = drCfg["SSChangeEvery"].ToString();

      //Startup
      bool blnStartup = Boolean.Parse(drCfg["Startup"].ToString());
      if (blnStartup)
        chkStartup.Checked = true;
      else
        chkStartup.Checked = false;
    }

    /// <summary>
    /// The reverse of DisplayConfiguration. It writes every control value back into row 0 of dsCfg
    /// as strings but does not persist them. Each caller follows it with cfg.SaveConfig(dsCfg).
    /// </summary>
    private void ApplyCurrentConfig()
    {
      DataRow drCfg;
      try
      {
        // Any failure to reach row 0 is rethrown as a plain Exception carrying the original as its
        // inner exception.
        drCfg = dsCfg.Tables[0].Rows[0];
      }
      catch (Exception ex)
      {
        throw new Exception("Error occurred while retrieving table from config", ex);
      }

      //Time Settings
      drCfg["DisplayEvery"] = txtDisplayEvery.Text;
      drCfg["DisplayFor"] = txtDisplayFor.Text;

      //Contrast
      drCfg["Contrast"] = tbContrast.Value.ToString();

      //Message Location
      if (rbRandom.Checked) drCfg["MessageLocation"] = "1";
      else if (rbCenter.Checked) drCfg["MessageLocation"] = "2";
      else if (rbLowerRight.Checked) drCfg["MessageLocation"] = "3";
      else
        drCfg["MessageLocation"] = "1";

      //Message Order
      if (rbOrdered.Checked) drCfg["MessageOrder"] = "1";
      else
        drCfg["MessageOrder"] = "2";

      //Message Font
      Font fnt = fdMessageFont.Font;
      // Font settings come from the dialog, which btnProgramFont_Click and DisplayConfiguration
      // keep in step with the row.
      drCfg["FontName"] = fnt.Name;
      drCfg["FontSize"] = fnt.Size.ToString();
      drCfg["FontColor"] = fdMessageFont.Color.ToKnownColor().ToString();
      drCfg["FontItalic"] = fnt.Italic.ToString();
      drCfg["FontBold"] = fnt.Bold.ToString();
      drCfg["FontStrikeOut"] = fnt.Strikeout.ToString();
      drCfg["FontUnderline"] = fnt.Underline.ToString();

      //Screensaver On/Off
      if (rbSSOn.Checked) drCfg["SSOn"] = "true";
      else
        drCfg["SSOn"] = "false";

      //SS Font    
      Font fntSS = fdSSFont.Font;
      drCfg["SSFontName"] = fntSS.Name;
      drCfg["SSFontSize"] = fntSS.Size.ToString();
      drCfg["SSFontColor"] = fdSSFont.Color.ToKnownColor().ToString();
      drCfg["SSFontItalic"] = fntSS.Italic.ToString();
      drCfg["SSFontBold"] = fntSS.Bold.ToString();
      drCfg["SSFontStrikeOut"] = fntSS.Strikeout.ToString();
      drCfg["SSFontUnderline"] = fntSS.Underline.ToString();

      //SS Background Image
      drCfg["SSBackgroundImage"] = trackImages.Value + ".jpg";

      //SS Programs
      if (rbSSUseCurrent.Checked) drCfg["SSUseCurrent"] = "true";
      else
        drCfg["SSUseCurrent"] = "false";

      //SS Time Settings
      drCfg["SSStartAfter"] = txtStartAfter.Text;
      drCfg["SSChangeEvery"] = txtChangeEvery.Text;

      //Startup
      drCfg["Startup"] = chkStartup.Checked.ToString();
    }

    /// <summary>
    /// Reloads the programs, binds the grid to a copy whose Run column is typed bool, and puts an
    /// unbound-looking check column at index 0 that is bound to Run. It then hides the raw columns
    /// and sorts by Title. The first call passes "" and later calls pass "Refresh".
    /// </summary>
    private void DisplayPrograms(string strOption)
    {
      dsPrograms = objPrograms.GetPrograms(true);
      // Run is bound as bool, the only value that Mono's check box cell shows as ticked.
      DataSet dsTyped = dsPrograms.Clone();
      dsTyped.Tables["Program"].Columns["Run"].DataType = typeof (bool);
      dsTyped.Tables["Program"].Load(dsPrograms.Tables["Program"].CreateDataReader());
      dsPrograms = dsTyped;

      // Removed before binding again: Mono makes no new Run column while colChkRun is bound to Run.
      if (strOption == "Refresh")
        dgvPrograms.Columns.Remove("colChkRun");

      dgvPrograms.DataSource = dsPrograms;
      dgvPrograms.DataMember = "Program";

      DataGridViewCheckBoxColumn colChkRun = new DataGridViewCheckBoxColumn();
      colChkRun.Name = "colChkRun";
      colChkRun.HeaderText = "Run";
      colChkRun.TrueValue = true;
      colChkRun.FalseValue = false;
      colChkRun.Width = 45;
      colChkRun.DataPropertyName = "Run";

      // Inserting at index 0 shifts every bound column up by one. dgvPrograms_CellClick relies on
      // this when it reads Cells[1] as the id and Cells[2] as the title.
      dgvPrograms.Columns.Insert(0, colChkRun);

      dgvPrograms.Columns["Id"].Width = 45;
      dgvPrograms.Columns["Id"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
      dgvPrograms.Columns["Description"].Width = 320;

      // The bound Run column is hidden because colChkRun already shows and edits the same value.
      dgvPrograms.Columns["Run"].Visible = false;
      dgvPrograms.Columns["Id"].Visible = false;
      dgvPrograms.Columns["Description"].Visible = false;
      dgvPrograms.Columns["ImgPath"].Visible = false;
      dgvPrograms.Columns["Title"].Width = 403;

      dgvPrograms.Sort(dgvPrograms.Columns["Title"], ListSortDirection.Ascending);
    }

    /// <summary>
    /// Walks every grid row and returns the Id of each ticked row, as strings in grid order.
    /// Example: ids 4, 7 and 9 with Run true, false and true give {"4", "9"}. Because Run is bool,
    /// a ticked cell's value prints as "True".
    /// </summary>
    private string[] GetSelectedPrograms()
    {
      ArrayList idsAL = new ArrayList();
      idsAL.Clear();

      foreach (DataGridViewRow row in dgvPrograms.Rows)
      {
        DataGridViewCheckBoxCell chk = row.Cells["colChkRun"] as DataGridViewCheckBoxCell;

        if ((chk.Value.ToString() == "True") || (chk.Value.ToString() == "true"))
        {
          idsAL.Add(row.Cells["Id"].Value.ToString());
        }
      }

      string[] strProgsToRun = (string[]) idsAL.ToArray(typeof (string));

      return strProgsToRun;
    }

    /// <summary>
    /// Reads an integer setting from a registry key under the current user. It returns 0 when the
    /// key or the value is absent. A value that is not numeric makes int.Parse throw.
    /// </summary>
    private static int isDeactivated()
    {
      int percentage = 0;

      Hashtable hs = new Hashtable();
      RegistryKey root = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0");
      RegistryKey smla = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\DA\\\\SMLA\\\\1.0\\\\SET");

      if (smla != null)
      {
        if (smla.GetValue("E8H9AECRDSD") != null)
        {
          percentage = int.Parse(smla.GetValue("E8H9AECRDSD").ToString());
        }
      }
      return percentage;
    }

    /// <summary>
    /// There are three licence states. When activated, the app is enabled unless the licence is
    /// also cancelled. In a trial it is enabled only within the trial period. Otherwise it is
    /// disabled. blnGeneralEnabled also drives the tray menu items in cmDorlaVio_Opening.
    /// </summary>
    private void DisplayRegistration()
    {
      int i = isDeactivated();
      bool blnEnable = false;
      DataRow drCfg = dsCfg.Tables[0].Rows[0];

      // Activation is checked first, so the trial test below runs only for software that is not
      // activated.
      if (int.Parse(htRegistration["IsActivated"].ToString()) == 1)
      {
        blnEnable = true;
        lblActivation.Text = "This software is activated.";

        // Cancellation overrides activation. Everything is disabled, and both the activate and
        // deactivate buttons are hidden.
        if (int.Parse(htRegistration["IsCancelled"].ToString()) == 1)
        {
          blnEnable = false;
          lblActivation.Text = "This software has been deactivated1.";
          btnDeactivate.Visible = false;
          btnActivate.Visible = false;
          lblDeactivation.Visible = false;
        }
        else
        {
          blnEnable = true;
          btnDeactivate.Visible = true;
          lblDeactivation.Visible = true;
        }
      }
      else if (objUtils.IsTrialVersion())
      {
        // Within the trial period the controls stay enabled and Activate is offered. After the
        // period ends they are disabled.
        if (objRegistration.IsInTrialPeriod())
        {
          btnActivate.Visible = true;
          lblActivation.Text = objRegistration.GetRemainingDays(0) + " day(s) remaining in free trial.";
          blnEnable = true;
          lblDeactivation.Visible = false;
        }
        else
        {
          btnActivate.Visible = true;
          lblActivation.Text = "Trial expired. Click below to activate Dorlavio.";
          blnEnable = false;
          lblDeactivation.Visible = false;
        }
      }
      else
      {
        blnEnable = false;
        lblActivation.Text = "Click below to activate Dorlavio.";
        btnActivate.Visible = true;
        lblDeactivation.Visible = false;
      }

      blnGeneralEnabled = blnEnable;
      ToggleButtons(blnEnable);
    }

    /// <summary>
    /// Turns the editing controls and the tray menu's Pause and Resume on or off together. Text
    /// boxes and radio buttons are not touched. cmDorlaVio_Opening recomputes Pause and Resume
    /// every time the menu opens.
    /// </summary>
    private void ToggleButtons(bool blnEnable)
    {
      btnStart.Enabled = blnEnable;
      btnCancel.Enabled = blnEnable;
      btnDefaults.Enabled = blnEnable;
      dgvPrograms.Enabled = blnEnable;
      btnNewProgram.Enabled = blnEnable;
      btnEditProgram.Enabled = blnEnable;
      btnDeleteProgram.Enabled = blnEnable;
      btnProgramFont.Enabled = blnEnable;
      btnSSFont.Enabled = blnEnable;
      tbContrast.Enabled = blnEnable;
      trackImages.Enabled = blnEnable;
      btnTest.Enabled = blnEnable;
      chkStartup.Enabled = blnEnable;
      btnConfigure.Enabled = blnEnable;

      tsmiResume.Enabled = blnEnable;
      tsmiPause.Enabled = blnEnable;
    }

    #endregion

    #region Events

    //Display Contrast value
    private void tbContrast_Scroll(object sender, EventArgs e)
    {
      lblContrast.Text = tbContrast.Value + "%";
    }

    /// <summary>
    /// Turns slider value n into "n.jpg" and loads it from DorlaVio\data\screensaver\images under
    /// the user's documents folder. The old image is disposed only after the picture box holds the
    /// new one, which frees its file handle without ever leaving a disposed image on screen.
    /// </summary>
    private void trackImages_Scroll(object sender, EventArgs e)
    {
      string strFileName = trackImages.Value + ".jpg";
      string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\images\" + strFileName;
      Image imgOld = pbSSBg.Image;
      pbSSBg.Image = Image.FromFile(strPath.Replace('\\', Path.DirectorySeparatorChar));
      if (imgOld != null) imgOld.Dispose();
      lblSSBg.Text = htSSBgs[strFileName].ToString();
    }

    private void pbSSBg_Click(object sender, EventArgs e)
    {
    }

    //Choose Subliminal Programs for the Screensaver
    private void btnConfigure_Click(object sender, EventArgs e)
    {
      SSPrograms f = new SSPrograms();
      f.ShowDialog();
    }

    //Activate program
    private void btnActivate_Click(object sender, EventArgs e)
    {
      Activation frm = new Activation();
      frm.ShowDialog();

      if (frm.DialogResult == DialogResult.OK)
      {
        // need to create new objects to refresh registration status
        objRegistration = new Registration();
        objRegistration.SetActivation("1");

        //Refresh config to have latest registration in the "application" table
        ApplyCurrentConfig();
        cfg.SaveConfig(dsCfg);

        objRegistration = null;
        objRegistration = new Registration();
        htRegistration = objRegistration.htRegData;
        DisplayRegistration();
        btnActivate.Visible = false;

        MessageBox.Show("Congratulations! You may now use all the features of Dorlavio.");
      }
      else
      {
        MessageBox.Show("Activation cancelled.");
      }
    }

    /// <summary>
    /// Runs only after an explicit Yes. It cancels through a separate Registration object and shows
    /// a code from GetRandomDeacCode in the Deactivation dialog. It then rebuilds objRegistration
    /// so DisplayRegistration shows whatever state the fresh data reports.
    /// </summary>
    private void btnDeactivate_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show
        (
          "Are you sure you want to PERMANENTLY DEACTIVATE DorlaVio ? \nYou will no longer be able to use this software.",
          "DEACTIVATE DORLAVIO", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        Registration objRegistration2 = new Registration();
        objRegistration2.DeactivateSubscription();

        Deactivation frm = new Deactivation(objUtils.GetRandomDeacCode());
        frm.ShowDialog();

        objRegistration2 = null;
        objRegistration = new Registration();
        htRegistration = objRegistration.htRegData;
        DisplayRegistration();
      }
    }

    //Change Subliminal Message Font
    private void btnProgramFont_Click(object sender, EventArgs e)
    {
      if (fdMessageFont.ShowDialog() == DialogResult.OK)
      {
        DataRow drCfg = dsCfg.Tables[0].Rows[0];
        drCfg["FontName"] = fdMessageFont.Font.Name;
        drCfg["FontSize"] = fdMessageFont.Font.Size.ToString();
        drCfg["FontColor"] = fdMessageFont.Color.ToKnownColor().ToString();
        drCfg["FontItalic"] = fdMessageFont.Font.Italic.ToString();
        drCfg["FontBold"] = fdMessageFont.Font.Bold.ToString();
        drCfg["FontStrikeOut"] = fdMessageFont.Font.Strikeout.ToString();
        drCfg["FontUnderline"] = fdMessageFont.Font.Underline.ToString();
      }
    }

    //Change Screensaver Font
    private void btnSSFont_Click(object sender, EventArgs e)
    {
      if (fdSSFont.ShowDialog() == DialogResult.OK)
      {
        DataRow drCfg = dsCfg.Tables[0].Rows[0];
        drCfg["SSFontName"] = fdSSFont.Font.Name;
        drCfg["SSFontSize"] = fdSSFont.Font.Size.ToString();
        drCfg["SSFontColor"] = fdSSFont.Color.ToKnownColor().ToString();
        drCfg["SSFontItalic"] = fdSSFont.Font.Italic.ToString();
        drCfg["SSFontBold"] = fdSSFont.Font.Bold.ToString();
        drCfg["SSFontStrikeOut"] = fdSSFont.Font.Strikeout.ToString();
        drCfg["SSFontUnderline"] = fdSSFont.Font.Underline.ToString();

        // The round trip through the row matters: the colour is stored as its known-colour name
        // and parsed back by FromHtml, exactly as DisplayConfiguration would do.
        string strFontName = drCfg["SSFontName"].ToString();
        float fFontSize = float.Parse(drCfg["SSFontSize"].ToString());
        Color cFontColor = ColorTranslator.FromHtml(drCfg["SSFontColor"].ToString());
        bool blnItalic = bool.Parse(drCfg["SSFontItalic"].ToString());
        bool blnBold = bool.Parse(drCfg["SSFontBold"].ToString());
        bool blnStrikeOut = bool.Parse(drCfg["SSFontStrikeOut"].ToString());
        bool blnUnderline = bool.Parse(drCfg["SSFontUnderline"].ToString());
        Font fnt = Utility.GenerateFont(strFontName, fFontSize, cFontColor.ToString(), blnBold, blnItalic, blnUnderline, blnStrikeOut);
        lblSSFont.Font = fnt;
        lblSSFont.ForeColor = cFontColor;
      }
    }

    /// <summary>
    /// Saves the ticked programs and the settings first, so the count below reflects the new ticks.
    /// The settings are saved even when nothing is ticked. With at least one runnable program, it
    /// loads those rows, starts the loop and hides the form to the tray.
    /// </summary>
    private void btnStart_Click(object sender, EventArgs e)
    {
      //Get the selected rows which are for the Main Program
      string[] strProgsToRun = GetSelectedPrograms();
      //Set the SelectedPrograms for the Main Program
      objPrograms.SetSelectedPrograms(strProgsToRun);

      //Save current Configuration
      ApplyCurrentConfig();
      cfg.SaveConfig(dsCfg);

      if (objPrograms.CountProgramsToRun(true) < 1)
      {
        MessageBox.Show("Please check at least one program to run.", "Attention");
      }
      else
      {
        //Get the dataset of selected(to run) programs from the database
        dsRunnable = objPrograms.GetProgramsToRun(1, true);

        //Start the main run loop
        int iIntervalSecs = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["DisplayEvery"].ToString());
        // DisplayEvery is in seconds: 30 gives 30000 ms. The validated range of 1 to 120 gives
        // 1000 to 120000 ms.
        timerMainLoop.Interval = iIntervalSecs*1000;
        timerMainLoop.Start();
        blnRunning = true;
        notifyDorlaVio.Visible = true;
        this.Hide();
      }
    }

    /// <summary>
    /// Replaces dsCfg with the defaults and shows them. They reach storage only through a later
    /// ApplyCurrentConfig and SaveConfig.
    /// </summary>
    private void btnDefaults_Click(object sender, EventArgs e)
    {
      dsCfg = cfg.GetDefaultConfiguration();
      DisplayConfiguration(dsCfg);
      MessageBox.Show("Default configuration has been applied.");
    }

    /// <summary>
    /// Saves the settings and builds the message font from the saved row. It draws "Success!"
    /// through Utility.Rasterize and shows it modally in a TestSplash for DisplayFor ms. Once the
    /// splash closes, timerTest is started to free the bitmap and font.
    /// </summary>
    private void btnTest_Click(object sender, EventArgs e)
    {
      //Save the config for page appearance settings
      blnRunTest = true;
      ApplyCurrentConfig();
      cfg.SaveConfig(dsCfg);

      //Rasterize
      string szStr = "Success!";
      int duration = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["DisplayFor"].ToString());
      // The trackbar's percent becomes a fraction: 35 becomes 0.35.
      double contrast = tbContrast.Value/100f;
      string fntName = dsCfg.Tables[0].Rows[0]["FontName"].ToString();
      float fntSize = (float) Convert.ToDouble(dsCfg.Tables[0].Rows[0]["FontSize"].ToString());
      String fntColor = dsCfg.Tables[0].Rows[0]["FontColor"].ToString();
      bool fntBold = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontBold"].ToString());
      bool fntItalic = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontItalic"].ToString());
      bool fntStrikeOut = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontStrikeOut"].ToString());
      bool fntUnderline = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontUnderline"].ToString());

      //Create the font for the text
      fntTest = Utility.GenerateFont(fntName, fntSize, fntColor,
                                     fntBold, fntItalic, fntUnderline, fntStrikeOut);

      bmpTest = Utility.Rasterize(szStr, fntTest, fntColor,
                                  "Chartreuse", "Random", this, contrast);

      TestSplash f = new TestSplash(bmpTest, contrast, duration);
      f.Location = pbTest.PointToScreen(pbTest.Location);
      f.ShowDialog();
      // ShowDialog does not dispose the form it shows, so it is disposed here once it has closed.
      f.Dispose();
      timerTest.Start();
    }

    /// <summary>
    /// EditProgram gets the grid's data set. On OK the grid is rebuilt with "Refresh" so the new
    /// program appears.
    /// </summary>
    private void btnNewProgram_Click(object sender, EventArgs e)
    {
      EditProgram frm = new EditProgram();
      frm.dsPrograms = dsPrograms;

      if (frm.ShowDialog() == DialogResult.OK)
      {
        DisplayPrograms("Refresh");
        MessageBox.Show("Program Saved");
      }
      else
      {
        MessageBox.Show("Program Cancelled");
      }
      frm.Dispose();
    }

    /// <summary>
    /// lblCurrSelProg holds "id#title" from dgvPrograms_CellClick, or "..." when nothing is chosen.
    /// </summary>
    private void btnEditProgram_Click(object sender, EventArgs e)
    {
      if (lblCurrSelProg.Text != "...")
      {
        // Splitting into at most two parts keeps a title that contains '#' whole: "12#A#B" becomes
        // "12" and "A#B".
        string[] strIdTitle = lblCurrSelProg.Text.Split(new[] { '#' }, 2);
        EditProgram frm = new EditProgram();
        frm.intProgramId = int.Parse(strIdTitle[0]);
        frm.strProgramTitle = strIdTitle[1];

        if (frm.ShowDialog() == DialogResult.OK)
        {
          DisplayPrograms("Refresh");
          MessageBox.Show("Program Saved");
        }
        else
        {
          MessageBox.Show("Program Cancelled");
        }
        frm.Dispose();
      }
      else
      {
        MessageBox.Show("Please choose a program first.");
        dgvPrograms.Focus();
      }
    }

    /// <summary>
    /// Deletes the chosen program after confirmation. The label is reset to "..." so Edit and
    /// Delete need a fresh choice, and then the grid is rebuilt.
    /// </summary>
    private void btnDeleteProgram_Click(object sender, EventArgs e)
    {
      if (lblCurrSelProg.Text != "...")
      {
        string[] strIdTitle = lblCurrSelProg.Text.Split(new[] { '#' }, 2);

        if (MessageBox.Show("Are you sure you want to delete the Program \"" + strIdTitle[1] + "\"?", "Confirm Delete", MessageBoxButtons.OKCancel) == DialogResult.OK)
        {
          objPrograms.DeleteProgram(strIdTitle[0], true);
          lblCurrSelProg.Text = "...";
          MessageBox.Show("Program \"" + strIdTitle[1] + "\" has been deleted.");
          DisplayPrograms("Refresh");
        }
      }
      else
      {
        MessageBox.Show("Please choose a program first.");
        dgvPrograms.Focus();
      }
    }

    /// <summary>
    /// Runs when the form is first shown. It hides the tray icon and clears blnRunning, so a loop
    /// timer that is still ticking stops itself on its next tick. It then redisplays the settings.
    /// </summary>
    private void DorlaVio_Shown(object sender, EventArgs e)
    {
      notifyDorlaVio.Visible = false;
      blnRunning = false;
      Show();
      WindowState = FormWindowState.Normal;
      DisplayConfiguration(dsCfg);
    }

    /// <summary>
    /// Brings the window up in normal state, activates it, puts it in the taskbar and reloads the
    /// controls from dsCfg.
    /// </summary>
    private void Dorlavio_Load(object sender, EventArgs e)
    {
      Show();
      WindowState = FormWindowState.Normal;
      Activate();
      ShowInTaskbar = true;
      DisplayConfiguration(dsCfg);
    }

    /// <summary>
    /// Fires on both showing and hiding while the window state is Normal. Control values not yet
    /// copied by ApplyCurrentConfig are replaced with those in dsCfg.
    /// </summary>
    private void DorlaVio_VisibleChanged(object sender, EventArgs e)
    {
      if (this.WindowState == FormWindowState.Normal)
      {
        DisplayConfiguration(dsCfg);
      }
    }

    private void timerMainLoop_Tick(object sender, EventArgs e)
    {
      // Other handlers, such as tsmiRestore_Click and DorlaVio_Shown, only clear blnRunning. The
      // timer then stops itself here on its next tick, as it does when no line is runnable, as
      // after Cancel or Resume with no program ticked.
      if (!blnRunning || dsRunnable.Tables[0].Rows.Count < 1)
      {
        timerMainLoop.Stop();
      }
      else
      {
        // intLoops wraps to 0 once it reaches the row count. With 3 runnable rows it shows rows 0,
        // 1, 2, 0, and so on.
        if (intLoops >= dsRunnable.Tables[0].Rows.Count)
        {
          intLoops = 0;
        }

        lblDbgTime.Text = DateTime.Now.ToShortTimeString();
        // Every setting is read from dsCfg on each tick, so a change to the row takes effect from
        // the next splash on.
        int intMessageOrder = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["MessageOrder"].ToString());
        int intCurrId = intLoops;

        if (intMessageOrder == 2)
        {
          //The maximum value is exclusive.
          intCurrId = rnd.Next(dsRunnable.Tables[0].Rows.Count);
        }

        // Stays empty for "Empty" rows, which still get a text splash with no text.
        string strContent = "";
        if (dsRunnable.Tables[0].Rows[intCurrId]["Type"].ToString().Trim() == "Text")
        {
          strContent = dsRunnable.Tables[0].Rows[intCurrId]["Content"].ToString();
        }

        int iDuration = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["DisplayFor"].ToString());
        // Contrast is stored in percent: "35" becomes 0.35.
        double fContrast = Convert.ToDouble(dsCfg.Tables[0].Rows[0]["Contrast"].ToString())/100;
        string strFontName = dsCfg.Tables[0].Rows[0]["FontName"].ToString();
        float sFontSize = (float) Convert.ToDouble(dsCfg.Tables[0].Rows[0]["FontSize"].ToString());
        string strFontColor = dsCfg.Tables[0].Rows[0]["FontColor"].ToString();
        bool blnBold = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontBold"].ToString());
        bool blnItalic = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontItalic"].ToString());
        bool blnStrikeOut = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontStrikeOut"].ToString());
        bool blnUnderline = Convert.ToBoolean(dsCfg.Tables[0].Rows[0]["FontUnderline"].ToString());
        int intMessageLocation = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["MessageLocation"].ToString());

        // The generator shares the form's Random. It supplies the splash position from the
        // location code and the screen size.
        PositionGenerator pg = new PositionGenerator(intMessageLocation, rnd);

        // Debug output showing the loop counter and the chosen position. It is seen only when
        // grpDebug is visible.
        lblRunLoop.Text = intLoops + "[" + pg.intX + "," + pg.intY + "]";
        if (dsRunnable.Tables[0].Rows[intCurrId]["Type"].ToString().Trim() == "Text" ||
            dsRunnable.Tables[0].Rows[intCurrId]["Type"].ToString().Trim() == "Empty")
        {
          //Create and display splasher
          var splasher = new SplasherWindow(iDuration, strContent, pg.intX, pg.intY, fContrast, strFontName, sFontSize, strFontColor,
                                  blnBold, blnItalic, blnUnderline, blnStrikeOut, pg.intScreenWidth, pg.intScreenHeight);
          // The splash appears without taking focus from whatever the user is working in.
          ShowWindow(splasher.Handle, SW_SHOWNOACTIVATE);
        }
        else
        {
          //Get image path and load image
          string imgPath = Utility.GenerateImageFilePath(Convert.ToInt32(dsRunnable.Tables[0].Rows[intCurrId]["ProgId"].ToString()),
                                                               Convert.ToInt32(dsRunnable.Tables[0].Rows[intCurrId]["LineId"].ToString()), true);

          // Shown as a 32bpp copy: under Mono a PictureBox draws nothing of a 24bpp picture, such
          // as a jpg, that fills it exactly.
          Bitmap bmpImage;
          // The using block disposes the bitmap loaded from the path right after copying it, which
          // releases the file. SplasherWindow receives only the copy.
          using (var bmpFile = new Bitmap(imgPath.Replace('\\', Path.DirectorySeparatorChar)))
            bmpImage = new Bitmap(bmpFile);

          //Create and display splasher
          var splasher = new SplasherWindow(iDuration, bmpImage, pg.intX, pg.intY, fContrast, pg.intScreenWidth, pg.intScreenHeight);

          ShowWindow(splasher.Handle, SW_SHOWNOACTIVATE);
        }
        // Advanced in random order too, where it only counts ticks.
        intLoops++;
      }
    }

    /// <summary>
    /// Restarts the loop from the last saved program selection and settings. Unlike Start, it does
    /// not save the current ticks or control values first, then hides the form to the tray.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      timerMainLoop.Stop();
      dsRunnable = objPrograms.GetProgramsToRun(1, true);

      //Start the main run loop
      int iIntervalSecs = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["DisplayEvery"].ToString());
      timerMainLoop.Interval = iIntervalSecs*1000;
      timerMainLoop.Start();
      blnRunning = true;
      notifyDorlaVio.Visible = true;
      this.Hide();
    }

    /// <summary>
    /// Splits the grid rows into ticked and unticked ids, then stores the ticked ids through a new
    /// Programs instance.
    /// </summary>
    private void getCheckedIds()
    {
      ArrayList idsAL = new ArrayList();
      ArrayList idsAL2 = new ArrayList();

      foreach (DataGridViewRow row in dgvPrograms.Rows)
      {
        DataGridViewCheckBoxCell chk = row.Cells["colChkRun"] as DataGridViewCheckBoxCell;
        if ((chk.Value.ToString() == "True") || (chk.Value.ToString() == "true"))
        {
          idsAL.Add(row.Cells["Id"].Value.ToString());
        }
        else
        {
          idsAL2.Add(row.Cells["Id"].Value.ToString());
        }
      }

      string[] strIdsToRun = (string[]) idsAL.ToArray(typeof (string));
      string[] strIdsToSkip = (string[]) idsAL2.ToArray(typeof (string));

      Programs prg = new Programs();
      prg.SetSelectedPrograms(strIdsToRun);
    }

    /// <summary>
    /// Reloads dsRunnable, the rows the loop reads, and shows how many there are in a message box.
    /// </summary>
    private void CheckRunnable()
    {
      Programs prg = new Programs();
      dsRunnable = prg.GetProgramsToRun(1, true);
      MessageBox.Show(dsRunnable.Tables[0].Rows.Count.ToString());
    }

    /// <summary>
    /// The main loop is paused while the tray menu is open and restarted in cmDorlaVio_Closing if
    /// still running. Pause clears blnRunning, so choosing it keeps the loop stopped after the menu
    /// closes.
    /// </summary>
    private void cmDorlaVio_Opening(object sender, CancelEventArgs e)
    {
      if (blnRunning)
      {
        timerMainLoop.Stop();
      }
      tsmiScreensaver.Checked = blnScreensaverOn;
      tsmiScreensaver.Enabled = blnGeneralEnabled;
      // At most one of Pause and Resume is enabled, and neither is when the licence disables the
      // app.
      tsmiPause.Enabled = (blnRunning && blnGeneralEnabled);
      tsmiResume.Enabled = (!blnRunning && blnGeneralEnabled);
    }

    /// <summary>
    /// Frees what btnTest_Click created and stops itself, so it runs once per test.
    /// </summary>
    private void timerTest_Tick(object sender, EventArgs e)
    {
      pbTest.Image = null;
      fntTest.Dispose();
      bmpTest.Dispose();
      timerTest.Stop();
    }

    /// <summary>
    /// Has no effect when not running. Clearing blnRunning also keeps cmDorlaVio_Closing from
    /// restarting the timer.
    /// </summary>
    private void tsmiPause_Click(object sender, EventArgs e)
    {
      if (blnRunning)
      {
        timerMainLoop.Stop();
        blnRunning = false;
      }
    }

    /// <summary>
    /// Restarts with the last interval and the rows already in dsRunnable, which are not reloaded.
    /// </summary>
    private void tsmiResume_Click(object sender, EventArgs e)
    {
      if (!blnRunning)
      {
        timerMainLoop.Start();
        blnRunning = true;
      }
    }

    /// <summary>
    /// Toggles the idle screensaver and writes the new state into the row. AcceptChanges marks the
    /// row unchanged. The radio buttons on the form follow only when DisplayConfiguration runs
    /// next.
    /// </summary>
    private void tsmiScreensaver_Click(object sender, EventArgs e)
    {
      blnScreensaverOn = !blnScreensaverOn;
      tsmiScreensaver.Checked = blnScreensaverOn;
      if (tsmiScreensaver.Checked) dsCfg.Tables[0].Rows[0]["SSOn"] = "true";
      else dsCfg.Tables[0].Rows[0]["SSOn"] = "false";
      dsCfg.AcceptChanges();
    }

    /// <summary>
    /// Pauses the loop and the idle checker while the screensaver is open. It saves selections and
    /// settings first so the Screensaver gets current values. Both timers restart after it closes,
    /// and the loop restarts only if it was running.
    /// </summary>
    private void btnShowSS_Click(object sender, EventArgs e)
    {
      if (blnRunning)
      {
        timerMainLoop.Stop();
      }

      //Get the selected rows which are for the Main Program
      string[] strProgsToRun = GetSelectedPrograms();
      //Set the SelectedPrograms for the Main Program
      objPrograms.SetSelectedPrograms(strProgsToRun);
      ApplyCurrentConfig();
      cfg.SaveConfig(dsCfg);
      // ShowDialog pumps messages, so the checker would keep ticking during the screensaver unless
      // stopped.
      timerSsChecker.Stop();

      Screensaver frm = new Screensaver(dsCfg);
      frm.ShowDialog(this);

      if (blnRunning)
      {
        timerMainLoop.Start();
      }
      timerSsChecker.Start();
    }

    /// <summary>
    /// Every 5 seconds, compares the idle time with SSStartAfter minutes. When reached and the
    /// screensaver is on, it opens it modally with the cursor hidden, then resumes the timers and
    /// shows the cursor.
    /// </summary>
    private void timerSsChecker_Tick(object sender, EventArgs e)
    {
      // Minutes to ms: 5 becomes 300000. With MaxLength 3 the largest input, 999, gives 59940000,
      // which fits in an int.
      int iTargetTime = Convert.ToInt32(dsCfg.Tables[0].Rows[0]["SSStartAfter"].ToString())*1000*60;
      lblSsTimer.Text = "Idle Time: " + Win32.GetIdleTime() + " Target Time: " + iTargetTime;

      if (Win32.GetIdleTime() >= iTargetTime)
      {
        if (blnScreensaverOn)
        {
          if (blnRunning)
          {
            timerMainLoop.Stop();
          }
          // Stopped before the modal screensaver so ticks inside its message loop cannot open a
          // second one.
          timerSsChecker.Stop();
          Cursor.Hide();
          //Get the selected rows which are for the Main Program
          var strProgsToRun = GetSelectedPrograms();
          //Set the SelectedPrograms for the Main Program
          objPrograms.SetSelectedPrograms(strProgsToRun);
          ApplyCurrentConfig();
          cfg.SaveConfig(dsCfg);

          var frm = new Screensaver(dsCfg);
          frm.ShowDialog(this);

          if (blnRunning)
          {
            timerMainLoop.Start();
          }
          timerSsChecker.Start();
          Cursor.Show();
        }
      }
    }
    
    #endregion

    #region Variables

    /// <summary>
    /// The two dialogs hold the current font choices. ApplyCurrentConfig reads font settings from
    /// them, not from the row.
    /// </summary>
    private FontDialog fdMessageFont = new FontDialog();
    private FontDialog fdSSFont = new FontDialog();
    private Utility objUtils = new Utility();
    /// <summary>
    /// Settings data set: every value sits in row 0 of table 0.
    /// </summary>
    public DataSet dsCfg = new DataSet();
    public Configuration cfg = new Configuration();
    /// <summary>
    /// Maps background file names such as "3.jpg" to the names shown under the preview.
    /// </summary>
    public Hashtable htSSBgs = new Hashtable();
    private Programs objPrograms = new Programs();
    /// <summary>
    /// The grid's data source, rebuilt by DisplayPrograms with a bool Run column.
    /// </summary>
    private DataSet dsPrograms = new DataSet();
    private DataSet dsSSPrograms = new DataSet();
    private Registration objRegistration = new Registration();
    /// <summary>
    /// Index of the next row in ordered mode. timerMainLoop_Tick wraps it back to 0 at the row
    /// count.
    /// </summary>
    private int intLoops = 0;
    private bool blnIs5DayTrial = false;
    private Random rnd = new Random();
    private bool blnScreensaverOn = false;
    /// <summary>
    /// Whether the loop should be running. Some handlers only clear it, and the timer then stops
    /// itself on its next tick.
    /// </summary>
    private bool blnRunning = false;
    /// <summary>
    /// Set by DisplayRegistration and read when the tray menu opens.
    /// </summary>
    private bool blnGeneralEnabled = true;
    /// <summary>
    /// Rows shown by the loop, read through the Type, Content, ProgId and LineId columns.
    /// </summary>
    private DataSet dsRunnable = new DataSet();
    private bool blnIsDebugMode = false;
    private string strRelease = "20100907";

    /// <summary>
    /// Created in Main before the window exists so OnHandleCreated can store the handle in it. Its
    /// 8 bytes hold a handle of up to 64 bits.
    /// </summary>
    private static MemoryMappedFile sharedMemory = null;
    private bool AnimationDisabled = false;

    #endregion

    #region OnHandleCreated

    /// <summary>
    /// Stores this window's handle in shared memory for a second instance to find. It runs again if
    /// the handle is recreated, so the stored value follows the current handle. A failure is
    /// reported and the application exits.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      IntPtr handle = this.Handle;

      try
      {
        lock (this)
        {
          sharedMemory.WriteHandle(handle);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
        Application.Exit();
      }
    }

    #endregion

    #region OnClosing

    /// <summary>
    /// Set by WndProc on a session end or by tsmiExit_Click, and never cleared, so every later
    /// close goes through.
    /// </summary>
    private bool systemShutdown = false;
    private bool blnRunTest = false;

    /// <summary>
    /// Unless closing is allowed, the close is cancelled and the form animates toward the tray and
    /// hides. base.OnClosing still runs afterwards with e.Cancel already decided, so Closing
    /// handlers see the result.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      try
      {
        if (systemShutdown)
        {
          e.Cancel = false;
        }
        else
        {
          e.Cancel = true;
          AnimateWindow();
          notifyDorlaVio.Visible = true;
          this.Visible = false;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
      }
      base.OnClosing(e);
    }

    /// <summary>
    /// Animates from the window's rectangle to the notification area's rectangle. It does nothing
    /// when the area's handle or its rectangle cannot be found.
    /// </summary>
    private void AnimateWindow()
    {
      if (!this.AnimationDisabled)
      {
        RECT rectTo = new RECT();
        GetWindowRect(this.Handle, ref rectTo);

        RECT rectFrom = new RECT();
        IntPtr handle = GetNotificationAreaHandle();

        if (handle != IntPtr.Zero)
        {
          if (GetWindowRect(handle, ref rectFrom))
          {
            DrawAnimatedRects(this.Handle, IDANI_CAPTION, ref rectTo, ref rectFrom);
          }
        }
      }
    }

    /// <summary>
    /// Shows and activates the hidden form, and restores it from minimized if needed.
    /// </summary>
    private void notifyIcon_DoubleClick(object sender, EventArgs e)
    {
      if (!this.Visible)
      {
        Activate();
        this.Visible = true;
      }

      if (this.WindowState == FormWindowState.Minimized)
        this.WindowState = FormWindowState.Normal;
    }

    #endregion

    #region OnClosed

    /// <summary>
    /// The icon is hidden before it is disposed so it does not linger in the notification area.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      notifyDorlaVio.Visible = false;

      notifyDorlaVio.Icon.Dispose();
      notifyDorlaVio.Dispose();

      base.OnClosed(e);
    }

    #endregion

    #region WndProc

    /// <summary>
    /// The flag is set before base processing so the close that follows the session end sees it.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_QUERYENDSESSION)
        systemShutdown = true;
      base.WndProc(ref m);
    }

    #endregion

    #region GetNotificationAreaHandle

    /// <summary>
    /// Walks Shell_TrayWnd, TrayNotifyWnd and SysPager to the child titled "Notification Area". The
    /// lines written to the console log each step's handle.
    /// </summary>
    private IntPtr GetNotificationAreaHandle()
    {
      IntPtr hwnd = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null);
      Console.WriteLine("Shell_TrayWnd" + hwnd.ToString());
      hwnd = FindWindowEx(hwnd, IntPtr.Zero, "TrayNotifyWnd", null);
      Console.WriteLine("TrayNotifyWnd" + hwnd.ToString());
      hwnd = FindWindowEx(hwnd, IntPtr.Zero, "SysPager", null);
      Console.WriteLine("SysPager" + hwnd.ToString());
      // The final lookup runs only when SysPager was found, so a zero handle from an earlier step
      // is returned as-is rather than searching from the desktop.
      if (hwnd != IntPtr.Zero)
        hwnd = FindWindowEx(hwnd, IntPtr.Zero, null, "Notification Area");
      Console.WriteLine("Notification Area" + hwnd.ToString());
      return hwnd;
    }

    #endregion

    #region Main

    /// <summary>
    /// A session-local mutex named after the assembly decides whether this is the first instance.
    /// The first builds shared memory and runs the form, showing unhandled errors in ErrorDialog.
    /// Any later instance only restores the first window through the handle in shared memory.
    /// </summary>
    [STAThread]
    private static void Main()
    {
      bool isOnlyInstance = false; // this mutex has not been created elsewhere
      string mutexName = "Local\\" + Assembly.GetExecutingAssembly().GetName().Name;
      Mutex mutex = null;

      try
      {
        mutex = new Mutex(false, mutexName, out isOnlyInstance);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
        Application.Exit();
        return;
      }

      if (isOnlyInstance) 
      {
        lock (typeof (DorlaVio))
        {
          // Must exist before Application.Run, because the form's OnHandleCreated writes into it.
          sharedMemory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryDorlaVio", MemoryMappedFile.FileAccess.ReadWrite, 8);
        }

        try
        {
          Application.EnableVisualStyles();
        }
        catch (Exception ex)
        {
        }

        //have to use, default is true in .NET 2.0+
        Application.SetCompatibleTextRenderingDefault(false);
        // Routes exceptions from UI event handlers to ReportError. Exceptions that escape Run
        // itself are caught just below.
        Application.ThreadException += ReportError;
        
        try
        {
          Application.Run(new DorlaVio());
        }
        catch (Exception ex)
        {
          using (var frm = new ErrorDialog(ex)) frm.ShowDialog();
        }
        finally
        {
          Application.Exit();
          GC.Collect();
        }
        // This keeps the mutex reachable, and so held, while the window runs.
        GC.KeepAlive(mutex);
      }
      else // there is already at least one instance of the app
      {
        try
        {
          IntPtr currWindowHandle = IntPtr.Zero;
          //Bring the currently open window to the forefront
          lock (typeof (DorlaVio))
          {
            // A zero handle means the first instance has not stored one, and nothing is restored.
            currWindowHandle = MemoryMappedFile.ReadHandle("Local\\sharedMemoryDorlaVio");
          }

          if (currWindowHandle != IntPtr.Zero)
          {
            if (IsIconic(currWindowHandle))
              ShowWindow(currWindowHandle, SW_RESTORE);
            else
              ShowWindow(currWindowHandle, SW_RESTORE);

            // Repaints the restored window at once.
            UpdateWindow(currWindowHandle);
          }
        }
        catch (Exception exp)
        {
          MessageBox.Show(exp.Message + "\n\n" + exp.StackTrace + "\n\nApplication Exiting...", "Exception thrown");

          GC.KeepAlive(mutex);
          try
          {
            mutex.ReleaseMutex(); // allow Finalization to happen
          }
          catch (ApplicationException ex)
          {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Exception thrown");
            GC.Collect();
          }
        }
      }
    }

    #endregion

    #region NotifyMenu Click Handlers

    /// <summary>
    /// Clears blnRunning without stopping the timer, which stops itself on its next tick.
    /// cmDorlaVio_Closing then does not restart it.
    /// </summary>
    private void tsmiRestore_Click(object sender, EventArgs e)
    {
      blnRunning = false;
      notifyDorlaVio.Visible = false;
      Show();
      WindowState = FormWindowState.Normal;
    }

    private void tsmiExit_Click(object sender, EventArgs e)
    {
      // The flag lets the close through OnClosing, which would otherwise only hide the form. The
      // form is closed first so that OnClosed disposes the tray icon: Mono's Application.Exit
      // raises OnClosing but not OnClosed, and leaves the icon to a finalizer that hangs.
      systemShutdown = true;
      Close();
      Application.Exit();
    }

    /// <summary>
    /// Stops the loop at once rather than on the next tick, then hides the tray icon and shows the
    /// form.
    /// </summary>
    private void notifyDorlaVio_DoubleClick(object sender, EventArgs e)
    {
      if (blnRunning)
      {
        timerMainLoop.Stop();
        blnRunning = false;
      }

      notifyDorlaVio.Visible = false;
      Show();
      WindowState = FormWindowState.Normal;
    }

    /// <summary>
    /// Double-clicking the tray icon acts like the menu's Restore.
    /// </summary>
    private void notifyDorlaVio_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      tsmiRestore_Click(sender, e);
    }

    #endregion

    #region ReportError

    /// <summary>
    /// Static so Main can attach it before the form exists. The dialog is modal and is disposed
    /// when closed.
    /// </summary>
    private static void ReportError(object sender, ThreadExceptionEventArgs e)
    {
      using (ErrorDialog f = new ErrorDialog(e.Exception))
      {
        f.ShowDialog();
      }
    }

    #endregion

    /// <summary>
    /// Pairs with cmDorlaVio_Opening: the loop paused while the menu was open resumes only if
    /// blnRunning is still set.
    /// </summary>
    private void cmDorlaVio_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      if (blnRunning)
      {
        timerMainLoop.Start();
      }
    }

    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      MessageBox.Show("Dorlavio Rev.: " + strRelease);
    }

    private void menuMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
    }

    private void groupBox1_Enter(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Records "id#title" of the clicked row for Edit and Delete, reading Cells[1] and Cells[2]
    /// after DisplayPrograms inserted the check column at 0. A click in column 0 also updates that
    /// program's selection.
    /// </summary>
    private void dgvPrograms_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      string strId = dgvPrograms.CurrentRow.Cells[1].Value.ToString();
      string strTitle = dgvPrograms.CurrentRow.Cells[2].Value.ToString();
      lblCurrSelProg.Text = strId + "#" + strTitle;

      DataGridView dgv = (DataGridView) sender;
      DataGridViewCell selectedCell = dgv.CurrentCell;
      int colIndex = selectedCell.ColumnIndex;

      //Determine if the current cell clicked is a checkbox cell
      if (colIndex == 0)
      {
        objPrograms.SetSelectedProgramsForID(strId);
      }
    }

    private void dgvPrograms_CellMouseClick_1(object sender, DataGridViewCellMouseEventArgs e)
    {
    }

    private void dgvPrograms_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Lets only digits and backspace (char 8) through. Four boxes share it: DisplayEvery,
    /// DisplayFor, StartAfter and ChangeEvery.
    /// </summary>
    private void txtDisplayEvery_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = !(char.IsDigit(e.KeyChar) || e.KeyChar == (char) 8);
    }

    /// <summary>
    /// Empty or out-of-range input cancels validation, which keeps focus in the box. Digits only,
    /// with MaxLength 3, cap the value at 999, so Convert.ToInt32 cannot overflow.
    /// </summary>
    private void txtDisplayEvery_Validating(object sender, CancelEventArgs e)
    {
      if (txtDisplayEvery.Text.Trim() == "")
      {
        MessageBox.Show("You must enter a Display Every value.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        e.Cancel = true;
      }
      else
      {
        int iTxtVal = Convert.ToInt32(txtDisplayEvery.Text);
        if (!(iTxtVal >= 1 && iTxtVal <= 120))
        {
          MessageBox.Show("You must enter a value between 1 and 120.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Same pattern with a 10 to 1000 range. MaxLength 4 caps the input at 9999.
    /// </summary>
    private void txtDisplayFor_Validating(object sender, CancelEventArgs e)
    {
      if (txtDisplayFor.Text.Trim() == "")
      {
        MessageBox.Show("You must enter a Display For value.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        e.Cancel = true;
      }
      else
      {
        int iTxtVal = Convert.ToInt32(txtDisplayFor.Text);
        if (!(iTxtVal >= 10 && iTxtVal <= 1000))
        {
          MessageBox.Show("You must enter a value between 10 and 1000.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          e.Cancel = true;
        }
      }
    }

    //Create a transparent bitmap out of text
    private Bitmap Rasterize(string
                               strTextToRasterize, Font fntFont, string strFGColor, string strBGColor, string strLoc)
    {
      string strRasterText = strTextToRasterize;
      int iLength = strRasterText.Length;
      int iFontSize = Convert.ToInt32(fntFont.Size);
      int intVertHoriz = 1;
      int cPadding = 1;
      int iWidth;
      int iHeight;

      //create a bitmap using text size based on if we are printing vertical or horiz
      if (intVertHoriz == 1)
      {
        iWidth = iFontSize*iLength;

        if (iFontSize <= 28)
          iHeight = iFontSize + 10;
        else if (iFontSize > 28 && iFontSize < 72)
          iHeight = iFontSize + 25;
        else
          iHeight = iFontSize + 30;
      }
      else
      {
        iWidth = iFontSize + 20;
        iHeight = (int) (((iFontSize*iLength))*1.5);
      }

      //Get the dimensions of the text in the font so we don't cut it off
      Graphics gfx = this.CreateGraphics();
      SizeF fsTextSize = gfx.MeasureString(strTextToRasterize, fntFont);
      // Measured size 123.4 by 18.6 becomes 133 by 19, since Convert.ToInt32 rounds to the nearest
      // whole number.
      iWidth = Convert.ToInt32(fsTextSize.Width) + 10;
      iHeight = Convert.ToInt32(fsTextSize.Height);
      gfx.Dispose();

      //Create the image and clear it with the Alpha channel     
      RectangleF stringRect = new RectangleF(0, 0, iWidth, iHeight);
      Bitmap bmpMessage = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);

      //Draw the graphic on the image
      Graphics grp = Graphics.FromImage(bmpMessage);
      grp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
      grp.TextRenderingHint = TextRenderingHint.AntiAlias;
      Color cFGColor = Color.FromName(strFGColor);
      SolidBrush sbFGColor = new SolidBrush(cFGColor);
      SolidBrush sbBGColor = new SolidBrush(Color.Black);
      int iImgType = 0;
      //For background which currently is disabled
      if (iImgType == 1)
      {
        grp.FillRectangle(sbBGColor, stringRect); //Transparent Background
      }
      else
      {
        grp.FillRectangle(sbBGColor, stringRect); //used for background
      }

      StringFormat fmt = new StringFormat();

      // Fixed at 2, so neither the right-to-left flag nor the reversed-string branch runs.
      int iDirection = 2;
      if (iDirection == 1 && intVertHoriz == 1)
      {
        fmt.FormatFlags = StringFormatFlags.DirectionRightToLeft;
      }
      else if (iDirection == 1 && intVertHoriz > 1) //reverse the string horizontally
      {
        StringBuilder sb = new StringBuilder();
        int ii;
        for (ii = iLength - 1; ii >= 0; ii--)
          sb.Insert(iLength - 1 - ii, strRasterText[ii]);
        strRasterText = sb.ToString();
      }

      //Set up centering position
      if (intVertHoriz > 1)
      {
        stringRect.X = iWidth/4;
        stringRect.Width = iFontSize - (iFontSize/4); //create symmetrical margins
      }

      int intAlign = 1;

      // "LowerLeft" maps to far alignment. Every other location, including "Random" and unknown
      // names, centres the text.
      switch (strLoc)
      {
        case "Random":
          intAlign = 2;
          break;
        case "LowerLeft":
          intAlign = 3;
          break;
        case "Center":
          intAlign = 2;
          break;
        default:
          intAlign = 2;
          break;
      }

      if (intAlign == 1)
      {
        fmt.Alignment = StringAlignment.Near; //left of screen
      }

      else if (intAlign == 2)
      {
        fmt.Alignment = StringAlignment.Center; //center of screen
      }

      else
      {
        fmt.Alignment = StringAlignment.Far; // right of screen
      }

      // Fixed at 0, so no shadow pass is drawn.
      int intForeBack = 0;
      if (intForeBack > 0)
      {
        Color cShadow = Color.Navy;
        switch (intForeBack)
        {
          case (1):
            stringRect.Offset(-3, -3);
            grp.DrawString(strRasterText, fntFont, new SolidBrush(cShadow), stringRect,
                           fmt);
            stringRect.Offset(3, 3);
            break;
          case (2):
            stringRect.Offset(3, -3);
            grp.DrawString(strRasterText, fntFont, new SolidBrush(cShadow), stringRect,
                           fmt);
            stringRect.Offset(-3, 3);
            break;
          case (3):
            stringRect.Offset(-3, 3);
            grp.DrawString(strRasterText, fntFont, new SolidBrush(cShadow), stringRect,
                           fmt);
            stringRect.Offset(3, -3);
            break;
          case (4):
            stringRect.Offset(3, 3);
            grp.DrawString(strRasterText, fntFont, new SolidBrush(cShadow), stringRect,
                           fmt);
            stringRect.Offset(-3, -3);
            break;
        }
      }

      grp.DrawString(strRasterText, fntFont, sbFGColor, stringRect, fmt);
      bmpMessage.Save("test.jpg", ImageFormat.Jpeg);
      // Pixel (1,1) lies in the black fill unless text covers it, so the background becomes
      // transparent around the text.
      bmpMessage.MakeTransparent(bmpMessage.GetPixel(1, 1));
      return bmpMessage;
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Disposing components also releases the timers, tooltip, tray icon and context menu created
    /// with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds, lays out and wires all controls. It hooks Load to DorlaVio_Load and also wires Shown
    /// and VisibleChanged. It gives timerMainLoop 1000 ms until Start sets DisplayEvery,
    /// timerSsChecker 5000 ms, and leaves the tray icon visible until the Shown handler hides it.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof (DorlaVio));
      this.groupBox1 = new GroupBox();
      this.btnDefaults = new Button();
      this.btnCancel = new Button();
      this.btnStart = new Button();
      this.label2 = new Label();
      this.label1 = new Label();
      this.tcConfig = new TabControl();
      this.tabPrograms = new TabPage();
      this.lblCurrSelProg = new Label();
      this.groupBox2 = new GroupBox();
      this.dgvPrograms = new DataGridView();
      this.btnProgramFont = new Button();
      this.btnDeleteProgram = new Button();
      this.btnEditProgram = new Button();
      this.btnNewProgram = new Button();
      this.tabSettings = new TabPage();
      this.groupBox5 = new GroupBox();
      this.label10 = new Label();
      this.panel2 = new Panel();
      this.rbRandomOrder = new RadioButton();
      this.rbOrdered = new RadioButton();
      this.panel1 = new Panel();
      this.rbLowerRight = new RadioButton();
      this.rbCenter = new RadioButton();
      this.rbRandom = new RadioButton();
      this.groupBox4 = new GroupBox();
      this.label9 = new Label();
      this.lblContrast = new Label();
      this.label7 = new Label();
      this.tbContrast = new TrackBar();
      this.groupBox3 = new GroupBox();
      this.label5 = new Label();
      this.txtDisplayFor = new TextBox();
      this.label6 = new Label();
      this.label4 = new Label();
      this.txtDisplayEvery = new TextBox();
      this.label3 = new Label();
      this.tabScreensaver = new TabPage();
      this.groupBox10 = new GroupBox();
      this.txtChangeEvery = new TextBox();
      this.txtStartAfter = new TextBox();
      this.label14 = new Label();
      this.label13 = new Label();
      this.groupBox9 = new GroupBox();
      this.btnConfigure = new Button();
      this.rbSSUseCustom = new RadioButton();
      this.rbSSUseCurrent = new RadioButton();
      this.groupBox8 = new GroupBox();
      this.trackImages = new TrackBar();
      this.lblSSBg = new Label();
      this.pbSSBg = new PictureBox();
      this.groupBox7 = new GroupBox();
      this.lblSSFont = new Label();
      this.btnSSFont = new Button();
      this.groupBox6 = new GroupBox();
      this.rbSSOff = new RadioButton();
      this.rbSSOn = new RadioButton();
      this.groupBox11 = new GroupBox();
      this.btnTest = new Button();
      this.pnlTest = new Panel();
      this.pbTest = new PictureBox();
      this.groupBox12 = new GroupBox();
      this.chkStartup = new CheckBox();
      this.groupBox13 = new GroupBox();
      this.lblDeactivation = new Label();
      this.btnDeactivate = new Button();
      this.btnActivate = new Button();
      this.lblActivation = new Label();
      this.ttSSImage = new ToolTip(this.components);
      this.notifyDorlaVio = new NotifyIcon(this.components);
      this.cmDorlaVio = new ContextMenuStrip(this.components);
      this.tsmiRestore = new ToolStripMenuItem();
      this.tsmiPause = new ToolStripMenuItem();
      this.tsmiResume = new ToolStripMenuItem();
      this.tsmiScreensaver = new ToolStripMenuItem();
      this.tsmiExit = new ToolStripMenuItem();
      this.timerMainLoop = new System.Windows.Forms.Timer(this.components);
      this.grpDebug = new GroupBox();
      this.lblSsTimer = new Label();
      this.btnShowSS = new Button();
      this.lblRunLoop = new Label();
      this.lblDbgTime = new Label();
      this.timerTest = new System.Windows.Forms.Timer(this.components);
      this.timerSsChecker = new System.Windows.Forms.Timer(this.components);
      this.menuMain = new MenuStrip();
      this.aboutToolStripMenuItem = new ToolStripMenuItem();
      this.label8 = new Label();
      this.groupBox1.SuspendLayout();
      this.tcConfig.SuspendLayout();
      this.tabPrograms.SuspendLayout();
      this.groupBox2.SuspendLayout();
      ((ISupportInitialize) (this.dgvPrograms)).BeginInit();
      this.tabSettings.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.groupBox4.SuspendLayout();
      ((ISupportInitialize) (this.tbContrast)).BeginInit();
      this.groupBox3.SuspendLayout();
      this.tabScreensaver.SuspendLayout();
      this.groupBox10.SuspendLayout();
      this.groupBox9.SuspendLayout();
      this.groupBox8.SuspendLayout();
      ((ISupportInitialize) (this.trackImages)).BeginInit();
      ((ISupportInitialize) (this.pbSSBg)).BeginInit();
      this.groupBox7.SuspendLayout();
      this.groupBox6.SuspendLayout();
      this.groupBox11.SuspendLayout();
      this.pnlTest.SuspendLayout();
      ((ISupportInitialize) (this.pbTest)).BeginInit();
      this.groupBox12.SuspendLayout();
      this.groupBox13.SuspendLayout();
      this.cmDorlaVio.SuspendLayout();
      this.grpDebug.SuspendLayout();
      this.menuMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnDefaults);
      this.groupBox1.Controls.Add(this.btnCancel);
      this.groupBox1.Controls.Add(this.btnStart);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new Point(12, 22);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(621, 103);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Enter += new EventHandler(this.groupBox1_Enter);
      // 
      // btnDefaults
      // 
      this.btnDefaults.Location = new Point(540, 71);
      this.btnDefaults.Name = "btnDefaults";
      this.btnDefaults.Size = new Size(75, 23);
      this.btnDefaults.TabIndex = 4;
      this.btnDefaults.Text = "Defaults";
      this.btnDefaults.UseVisualStyleBackColor = true;
      this.btnDefaults.Click += new EventHandler(this.btnDefaults_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new Point(540, 44);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(75, 23);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      // 
      // btnStart
      // 
      this.btnStart.Location = new Point(540, 16);
      this.btnStart.Name = "btnStart";
      this.btnStart.Size = new Size(75, 23);
      this.btnStart.TabIndex = 2;
      this.btnStart.Text = "Start";
      this.btnStart.UseVisualStyleBackColor = true;
      this.btnStart.Click += new EventHandler(this.btnStart_Click);
      // 
      // label2
      // 
      this.label2.Location = new Point(6, 40);
      this.label2.Name = "label2";
      this.label2.Size = new Size(457, 57);
      this.label2.TabIndex = 1;
      this.label2.Text = resources.GetString("label2.Text");
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
      this.label1.Location = new Point(6, 16);
      this.label1.Name = "label1";
      this.label1.Size = new Size(300, 20);
      this.label1.TabIndex = 0;
      this.label1.Text = "DorlaVio Life Changing Software!";
      // 
      // tcConfig
      // 
      this.tcConfig.Controls.Add(this.tabPrograms);
      this.tcConfig.Controls.Add(this.tabSettings);
      this.tcConfig.Controls.Add(this.tabScreensaver);
      this.tcConfig.Location = new Point(12, 127);
      this.tcConfig.Name = "tcConfig";
      this.tcConfig.SelectedIndex = 0;
      this.tcConfig.Size = new Size(621, 241);
      this.tcConfig.TabIndex = 1;
      // 
      // tabPrograms
      // 
      this.tabPrograms.Controls.Add(this.lblCurrSelProg);
      this.tabPrograms.Controls.Add(this.groupBox2);
      this.tabPrograms.Controls.Add(this.btnProgramFont);
      this.tabPrograms.Controls.Add(this.btnDeleteProgram);
      this.tabPrograms.Controls.Add(this.btnEditProgram);
      this.tabPrograms.Controls.Add(this.btnNewProgram);
      this.tabPrograms.Location = new Point(4, 22);
      this.tabPrograms.Name = "tabPrograms";
      this.tabPrograms.Padding = new Padding(3);
      this.tabPrograms.Size = new Size(613, 215);
      this.tabPrograms.TabIndex = 0;
      this.tabPrograms.Text = "Programs";
      this.tabPrograms.UseVisualStyleBackColor = true;
      // 
      // lblCurrSelProg
      // 
      this.lblCurrSelProg.AutoSize = true;
      this.lblCurrSelProg.Location = new Point(533, 189);
      this.lblCurrSelProg.Name = "lblCurrSelProg";
      this.lblCurrSelProg.Size = new Size(16, 13);
      this.lblCurrSelProg.TabIndex = 6;
      this.lblCurrSelProg.Text = "...";
      this.lblCurrSelProg.Visible = false;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.dgvPrograms);
      this.groupBox2.Location = new Point(3, 8);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new Size(523, 201);
      this.groupBox2.TabIndex = 5;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Select Subliminal Hypnosis Program";
      // 
      // dgvPrograms
      // 
      this.dgvPrograms.AllowUserToAddRows = false;
      this.dgvPrograms.AllowUserToDeleteRows = false;
      this.dgvPrograms.AllowUserToOrderColumns = true;
      this.dgvPrograms.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvPrograms.EditMode = DataGridViewEditMode.EditOnF2;
      this.dgvPrograms.Location = new Point(6, 19);
      this.dgvPrograms.MultiSelect = false;
      this.dgvPrograms.Name = "dgvPrograms";
      this.dgvPrograms.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
      this.dgvPrograms.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dgvPrograms.Size = new Size(511, 176);
      this.dgvPrograms.TabIndex = 0;
      this.dgvPrograms.VirtualMode = true;
      this.dgvPrograms.CellClick += new DataGridViewCellEventHandler(this.dgvPrograms_CellClick);
      this.dgvPrograms.CellContentClick += new DataGridViewCellEventHandler(this.dgvPrograms_CellContentClick);
      this.dgvPrograms.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgvPrograms_CellMouseClick_1);
      // 
      // btnProgramFont
      // 
      this.btnProgramFont.Location = new Point(532, 102);
      this.btnProgramFont.Name = "btnProgramFont";
      this.btnProgramFont.Size = new Size(75, 23);
      this.btnProgramFont.TabIndex = 3;
      this.btnProgramFont.Text = "Font";
      this.btnProgramFont.UseVisualStyleBackColor = true;
      this.btnProgramFont.Click += new EventHandler(this.btnProgramFont_Click);
      // 
      // btnDeleteProgram
      // 
      this.btnDeleteProgram.Location = new Point(532, 74);
      this.btnDeleteProgram.Name = "btnDeleteProgram";
      this.btnDeleteProgram.Size = new Size(75, 23);
      this.btnDeleteProgram.TabIndex = 2;
      this.btnDeleteProgram.Text = "Delete";
      this.btnDeleteProgram.UseVisualStyleBackColor = true;
      this.btnDeleteProgram.Click += new EventHandler(this.btnDeleteProgram_Click);
      // 
      // btnEditProgram
      // 
      this.btnEditProgram.Location = new Point(532, 45);
      this.btnEditProgram.Name = "btnEditProgram";
      this.btnEditProgram.Size = new Size(75, 23);
      this.btnEditProgram.TabIndex = 1;
      this.btnEditProgram.Text = "Edit";
      this.btnEditProgram.UseVisualStyleBackColor = true;
      this.btnEditProgram.Click += new EventHandler(this.btnEditProgram_Click);
      // 
      // btnNewProgram
      // 
      this.btnNewProgram.Location = new Point(532, 16);
      this.btnNewProgram.Name = "btnNewProgram";
      this.btnNewProgram.Size = new Size(75, 23);
      this.btnNewProgram.TabIndex = 0;
      this.btnNewProgram.Text = "New";
      this.btnNewProgram.UseVisualStyleBackColor = true;
      this.btnNewProgram.Click += new EventHandler(this.btnNewProgram_Click);
      // 
      // tabSettings
      // 
      this.tabSettings.Controls.Add(this.groupBox5);
      this.tabSettings.Controls.Add(this.groupBox4);
      this.tabSettings.Controls.Add(this.groupBox3);
      this.tabSettings.Location = new Point(4, 22);
      this.tabSettings.Name = "tabSettings";
      this.tabSettings.Padding = new Padding(3);
      this.tabSettings.Size = new Size(613, 215);
      this.tabSettings.TabIndex = 1;
      this.tabSettings.Text = "Settings";
      this.tabSettings.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.label10);
      this.groupBox5.Controls.Add(this.panel2);
      this.groupBox5.Controls.Add(this.panel1);
      this.groupBox5.Location = new Point(326, 26);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new Size(281, 171);
      this.groupBox5.TabIndex = 2;
      this.groupBox5.TabStop = false;
      this.groupBox5.Text = "Message Location";
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new Point(29, 97);
      this.label10.Name = "label10";
      this.label10.Size = new Size(80, 13);
      this.label10.TabIndex = 2;
      this.label10.Text = "Message order:";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.rbRandomOrder);
      this.panel2.Controls.Add(this.rbOrdered);
      this.panel2.Location = new Point(28, 116);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(234, 44);
      this.panel2.TabIndex = 1;
      // 
      // rbRandomOrder
      // 
      this.rbRandomOrder.AutoSize = true;
      this.rbRandomOrder.Location = new Point(113, 14);
      this.rbRandomOrder.Name = "rbRandomOrder";
      this.rbRandomOrder.Size = new Size(60, 17);
      this.rbRandomOrder.TabIndex = 1;
      this.rbRandomOrder.Text = "random";
      this.rbRandomOrder.UseVisualStyleBackColor = true;
      // 
      // rbOrdered
      // 
      this.rbOrdered.AutoSize = true;
      this.rbOrdered.Checked = true;
      this.rbOrdered.Location = new Point(44, 14);
      this.rbOrdered.Name = "rbOrdered";
      this.rbOrdered.Size = new Size(61, 17);
      this.rbOrdered.TabIndex = 0;
      this.rbOrdered.TabStop = true;
      this.rbOrdered.Text = "ordered";
      this.rbOrdered.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.rbLowerRight);
      this.panel1.Controls.Add(this.rbCenter);
      this.panel1.Controls.Add(this.rbRandom);
      this.panel1.Location = new Point(28, 18);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(234, 67);
      this.panel1.TabIndex = 0;
      // 
      // rbLowerRight
      // 
      this.rbLowerRight.AutoSize = true;
      this.rbLowerRight.Location = new Point(4, 42);
      this.rbLowerRight.Name = "rbLowerRight";
      this.rbLowerRight.Size = new Size(77, 17);
      this.rbLowerRight.TabIndex = 2;
      this.rbLowerRight.Text = "Lower right";
      this.rbLowerRight.UseVisualStyleBackColor = true;
      // 
      // rbCenter
      // 
      this.rbCenter.AutoSize = true;
      this.rbCenter.Location = new Point(4, 22);
      this.rbCenter.Name = "rbCenter";
      this.rbCenter.Size = new Size(118, 17);
      this.rbCenter.TabIndex = 1;
      this.rbCenter.Text = "Centered on screen";
      this.rbCenter.UseVisualStyleBackColor = true;
      // 
      // rbRandom
      // 
      this.rbRandom.AutoSize = true;
      this.rbRandom.Checked = true;
      this.rbRandom.Location = new Point(4, 4);
      this.rbRandom.Name = "rbRandom";
      this.rbRandom.Size = new Size(122, 17);
      this.rbRandom.TabIndex = 0;
      this.rbRandom.TabStop = true;
      this.rbRandom.Text = "Randomly on screen";
      this.rbRandom.UseVisualStyleBackColor = true;
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.label9);
      this.groupBox4.Controls.Add(this.lblContrast);
      this.groupBox4.Controls.Add(this.label7);
      this.groupBox4.Controls.Add(this.tbContrast);
      this.groupBox4.Location = new Point(228, 25);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new Size(92, 172);
      this.groupBox4.TabIndex = 1;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Contrast";
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new Point(57, 150);
      this.label9.Name = "label9";
      this.label9.Size = new Size(24, 13);
      this.label9.TabIndex = 3;
      this.label9.Text = "Min";
      // 
      // lblContrast
      // 
      this.lblContrast.AutoSize = true;
      this.lblContrast.Location = new Point(57, 87);
      this.lblContrast.Name = "lblContrast";
      this.lblContrast.Size = new Size(27, 13);
      this.lblContrast.TabIndex = 2;
      this.lblContrast.Text = "20%";
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new Point(57, 23);
      this.label7.Name = "label7";
      this.label7.Size = new Size(27, 13);
      this.label7.TabIndex = 1;
      this.label7.Text = "Max";
      // 
      // tbContrast
      // 
      this.tbContrast.BackColor = SystemColors.Control;
      this.tbContrast.Location = new Point(6, 20);
      this.tbContrast.Maximum = 100;
      this.tbContrast.Minimum = 1;
      this.tbContrast.Name = "tbContrast";
      this.tbContrast.Orientation = Orientation.Vertical;
      this.tbContrast.Size = new Size(45, 146);
      this.tbContrast.TabIndex = 0;
      this.tbContrast.TickFrequency = 4;
      this.tbContrast.Value = 1;
      this.tbContrast.Scroll += new EventHandler(this.tbContrast_Scroll);
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.label5);
      this.groupBox3.Controls.Add(this.txtDisplayFor);
      this.groupBox3.Controls.Add(this.label6);
      this.groupBox3.Controls.Add(this.label4);
      this.groupBox3.Controls.Add(this.txtDisplayEvery);
      this.groupBox3.Controls.Add(this.label3);
      this.groupBox3.Location = new Point(6, 25);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new Size(216, 172);
      this.groupBox3.TabIndex = 0;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Time Settings";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new Point(137, 73);
      this.label5.Name = "label5";
      this.label5.Size = new Size(63, 13);
      this.label5.TabIndex = 5;
      this.label5.Text = "milliseconds";
      // 
      // txtDisplayFor
      // 
      this.txtDisplayFor.Location = new Point(90, 70);
      this.txtDisplayFor.MaxLength = 4;
      this.txtDisplayFor.Name = "txtDisplayFor";
      this.txtDisplayFor.Size = new Size(41, 20);
      this.txtDisplayFor.TabIndex = 4;
      this.txtDisplayFor.KeyPress += new KeyPressEventHandler(this.txtDisplayEvery_KeyPress);
      this.txtDisplayFor.Validating += new CancelEventHandler(this.txtDisplayFor_Validating);
      // 
      // label6
      // 
      this.label6.Location = new Point(7, 70);
      this.label6.Name = "label6";
      this.label6.Size = new Size(87, 33);
      this.label6.TabIndex = 3;
      this.label6.Text = "Display for (range 10-1000)";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new Point(137, 23);
      this.label4.Name = "label4";
      this.label4.Size = new Size(47, 13);
      this.label4.TabIndex = 2;
      this.label4.Text = "seconds";
      // 
      // txtDisplayEvery
      // 
      this.txtDisplayEvery.Location = new Point(90, 20);
      this.txtDisplayEvery.MaxLength = 3;
      this.txtDisplayEvery.Name = "txtDisplayEvery";
      this.txtDisplayEvery.Size = new Size(41, 20);
      this.txtDisplayEvery.TabIndex = 1;
      this.txtDisplayEvery.KeyPress += new KeyPressEventHandler(this.txtDisplayEvery_KeyPress);
      this.txtDisplayEvery.Validating += new CancelEventHandler(this.txtDisplayEvery_Validating);
      // 
      // label3
      // 
      this.label3.Location = new Point(7, 20);
      this.label3.Name = "label3";
      this.label3.Size = new Size(76, 33);
      this.label3.TabIndex = 0;
      this.label3.Text = "Display every (range 1-120)";
      // 
      // tabScreensaver
      // 
      this.tabScreensaver.Controls.Add(this.groupBox10);
      this.tabScreensaver.Controls.Add(this.groupBox9);
      this.tabScreensaver.Controls.Add(this.groupBox8);
      this.tabScreensaver.Controls.Add(this.groupBox7);
      this.tabScreensaver.Controls.Add(this.groupBox6);
      this.tabScreensaver.Location = new Point(4, 22);
      this.tabScreensaver.Name = "tabScreensaver";
      this.tabScreensaver.Size = new Size(613, 215);
      this.tabScreensaver.TabIndex = 2;
      this.tabScreensaver.Text = "Screensaver";
      this.tabScreensaver.UseVisualStyleBackColor = true;
      // 
      // groupBox10
      // 
      this.groupBox10.Controls.Add(this.txtChangeEvery);
      this.groupBox10.Controls.Add(this.txtStartAfter);
      this.groupBox10.Controls.Add(this.label14);
      this.groupBox10.Controls.Add(this.label13);
      this.groupBox10.Location = new Point(424, 111);
      this.groupBox10.Name = "groupBox10";
      this.groupBox10.Size = new Size(181, 99);
      this.groupBox10.TabIndex = 4;
      this.groupBox10.TabStop = false;
      this.groupBox10.Text = "Time Settings";
      // 
      // txtChangeEvery
      // 
      this.txtChangeEvery.Location = new Point(112, 57);
      this.txtChangeEvery.MaxLength = 3;
      this.txtChangeEvery.Name = "txtChangeEvery";
      this.txtChangeEvery.Size = new Size(50, 20);
      this.txtChangeEvery.TabIndex = 3;
      this.txtChangeEvery.KeyPress += new KeyPressEventHandler(this.txtDisplayEvery_KeyPress);
      // 
      // txtStartAfter
      // 
      this.txtStartAfter.Location = new Point(112, 20);
      this.txtStartAfter.MaxLength = 3;
      this.txtStartAfter.Name = "txtStartAfter";
      this.txtStartAfter.Size = new Size(50, 20);
      this.txtStartAfter.TabIndex = 2;
      this.txtStartAfter.KeyPress += new KeyPressEventHandler(this.txtDisplayEvery_KeyPress);
      // 
      // label14
      // 
      this.label14.Location = new Point(6, 57);
      this.label14.Name = "label14";
      this.label14.Size = new Size(98, 31);
      this.label14.TabIndex = 1;
      this.label14.Text = "Change affirmation every (minutes)";
      // 
      // label13
      // 
      this.label13.Location = new Point(7, 20);
      this.label13.Name = "label13";
      this.label13.Size = new Size(100, 23);
      this.label13.TabIndex = 0;
      this.label13.Text = "Start after (minutes)";
      // 
      // groupBox9
      // 
      this.groupBox9.Controls.Add(this.btnConfigure);
      this.groupBox9.Controls.Add(this.rbSSUseCustom);
      this.groupBox9.Controls.Add(this.rbSSUseCurrent);
      this.groupBox9.Location = new Point(424, 4);
      this.groupBox9.Name = "groupBox9";
      this.groupBox9.Size = new Size(186, 100);
      this.groupBox9.TabIndex = 3;
      this.groupBox9.TabStop = false;
      this.groupBox9.Text = "Programs";
      // 
      // btnConfigure
      // 
      this.btnConfigure.Location = new Point(6, 61);
      this.btnConfigure.Name = "btnConfigure";
      this.btnConfigure.Size = new Size(174, 23);
      this.btnConfigure.TabIndex = 2;
      this.btnConfigure.Text = "Configure";
      this.btnConfigure.UseVisualStyleBackColor = true;
      this.btnConfigure.Click += new EventHandler(this.btnConfigure_Click);
      // 
      // rbSSUseCustom
      // 
      this.rbSSUseCustom.AutoSize = true;
      this.rbSSUseCustom.Location = new Point(6, 38);
      this.rbSSUseCustom.Name = "rbSSUseCustom";
      this.rbSSUseCustom.Size = new Size(176, 17);
      this.rbSSUseCustom.TabIndex = 1;
      this.rbSSUseCustom.TabStop = true;
      this.rbSSUseCustom.Text = "Use Custom subliminal programs";
      this.rbSSUseCustom.UseVisualStyleBackColor = true;
      // 
      // rbSSUseCurrent
      // 
      this.rbSSUseCurrent.AutoSize = true;
      this.rbSSUseCurrent.Location = new Point(6, 19);
      this.rbSSUseCurrent.Name = "rbSSUseCurrent";
      this.rbSSUseCurrent.Size = new Size(175, 17);
      this.rbSSUseCurrent.TabIndex = 0;
      this.rbSSUseCurrent.TabStop = true;
      this.rbSSUseCurrent.Text = "Use Current subliminal programs";
      this.rbSSUseCurrent.UseVisualStyleBackColor = true;
      // 
      // groupBox8
      // 
      this.groupBox8.Controls.Add(this.trackImages);
      this.groupBox8.Controls.Add(this.lblSSBg);
      this.groupBox8.Controls.Add(this.pbSSBg);
      this.groupBox8.Location = new Point(217, 3);
      this.groupBox8.Name = "groupBox8";
      this.groupBox8.Size = new Size(200, 207);
      this.groupBox8.TabIndex = 2;
      this.groupBox8.TabStop = false;
      this.groupBox8.Text = "Background";
      // 
      // trackImages
      // 
      this.trackImages.Location = new Point(6, 156);
      this.trackImages.Minimum = 1;
      this.trackImages.Name = "trackImages";
      this.trackImages.Size = new Size(188, 45);
      this.trackImages.TabIndex = 2;
      this.trackImages.TickStyle = TickStyle.TopLeft;
      this.trackImages.Value = 1;
      this.trackImages.Scroll += new EventHandler(this.trackImages_Scroll);
      // 
      // lblSSBg
      // 
      this.lblSSBg.Location = new Point(6, 135);
      this.lblSSBg.Name = "lblSSBg";
      this.lblSSBg.Size = new Size(184, 23);
      this.lblSSBg.TabIndex = 1;
      this.lblSSBg.Text = "...";
      this.lblSSBg.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // pbSSBg
      // 
      this.pbSSBg.BackgroundImageLayout = ImageLayout.None;
      this.pbSSBg.BorderStyle = BorderStyle.FixedSingle;
      this.pbSSBg.Location = new Point(9, 20);
      this.pbSSBg.Name = "pbSSBg";
      this.pbSSBg.Size = new Size(181, 112);
      this.pbSSBg.SizeMode = PictureBoxSizeMode.StretchImage;
      this.pbSSBg.TabIndex = 0;
      this.pbSSBg.TabStop = false;
      this.ttSSImage.SetToolTip(this.pbSSBg, "Use the slider to change the screensaver background image.");
      this.pbSSBg.Click += new EventHandler(this.pbSSBg_Click);
      // 
      // groupBox7
      // 
      this.groupBox7.Controls.Add(this.lblSSFont);
      this.groupBox7.Controls.Add(this.btnSSFont);
      this.groupBox7.Location = new Point(5, 56);
      this.groupBox7.Name = "groupBox7";
      this.groupBox7.Size = new Size(206, 154);
      this.groupBox7.TabIndex = 1;
      this.groupBox7.TabStop = false;
      this.groupBox7.Text = "Screensaver Font";
      // 
      // lblSSFont
      // 
      this.lblSSFont.BackColor = SystemColors.ControlDark;
      this.lblSSFont.BorderStyle = BorderStyle.FixedSingle;
      this.lblSSFont.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
      this.lblSSFont.Location = new Point(6, 19);
      this.lblSSFont.Name = "lblSSFont";
      this.lblSSFont.Size = new Size(194, 103);
      this.lblSSFont.TabIndex = 0;
      this.lblSSFont.Text = "AaBbYyZz";
      this.lblSSFont.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // btnSSFont
      // 
      this.btnSSFont.Location = new Point(125, 125);
      this.btnSSFont.Name = "btnSSFont";
      this.btnSSFont.Size = new Size(75, 23);
      this.btnSSFont.TabIndex = 4;
      this.btnSSFont.Text = "Change Font";
      this.btnSSFont.UseVisualStyleBackColor = true;
      this.btnSSFont.Click += new EventHandler(this.btnSSFont_Click);
      // 
      // groupBox6
      // 
      this.groupBox6.Controls.Add(this.rbSSOff);
      this.groupBox6.Controls.Add(this.rbSSOn);
      this.groupBox6.Location = new Point(5, 3);
      this.groupBox6.Name = "groupBox6";
      this.groupBox6.Size = new Size(206, 45);
      this.groupBox6.TabIndex = 0;
      this.groupBox6.TabStop = false;
      this.groupBox6.Text = "On/Off";
      // 
      // rbSSOff
      // 
      this.rbSSOff.AutoSize = true;
      this.rbSSOff.Location = new Point(79, 19);
      this.rbSSOff.Name = "rbSSOff";
      this.rbSSOff.Size = new Size(37, 17);
      this.rbSSOff.TabIndex = 1;
      this.rbSSOff.TabStop = true;
      this.rbSSOff.Text = "off";
      this.rbSSOff.UseVisualStyleBackColor = true;
      // 
      // rbSSOn
      // 
      this.rbSSOn.AutoSize = true;
      this.rbSSOn.Location = new Point(36, 19);
      this.rbSSOn.Name = "rbSSOn";
      this.rbSSOn.Size = new Size(37, 17);
      this.rbSSOn.TabIndex = 0;
      this.rbSSOn.TabStop = true;
      this.rbSSOn.Text = "on";
      this.rbSSOn.UseVisualStyleBackColor = true;
      // 
      // groupBox11
      // 
      this.groupBox11.BackColor = SystemColors.Control;
      this.groupBox11.Controls.Add(this.btnTest);
      this.groupBox11.Controls.Add(this.pnlTest);
      this.groupBox11.Location = new Point(306, 367);
      this.groupBox11.Name = "groupBox11";
      this.groupBox11.Size = new Size(327, 89);
      this.groupBox11.TabIndex = 2;
      this.groupBox11.TabStop = false;
      this.groupBox11.Text = "Test";
      // 
      // btnTest
      // 
      this.btnTest.Location = new Point(6, 16);
      this.btnTest.Name = "btnTest";
      this.btnTest.Size = new Size(55, 23);
      this.btnTest.TabIndex = 1;
      this.btnTest.Text = "Test";
      this.btnTest.UseVisualStyleBackColor = true;
      this.btnTest.Click += new EventHandler(this.btnTest_Click);
      // 
      // pnlTest
      // 
      this.pnlTest.BorderStyle = BorderStyle.Fixed3D;
      this.pnlTest.Controls.Add(this.pbTest);
      this.pnlTest.Location = new Point(67, 16);
      this.pnlTest.Name = "pnlTest";
      this.pnlTest.Size = new Size(247, 63);
      this.pnlTest.TabIndex = 0;
      // 
      // pbTest
      // 
      this.pbTest.Location = new Point(3, 3);
      this.pbTest.Name = "pbTest";
      this.pbTest.Size = new Size(237, 50);
      this.pbTest.TabIndex = 0;
      this.pbTest.TabStop = false;
      // 
      // groupBox12
      // 
      this.groupBox12.BackColor = SystemColors.Control;
      this.groupBox12.Controls.Add(this.chkStartup);
      this.groupBox12.Location = new Point(12, 407);
      this.groupBox12.Name = "groupBox12";
      this.groupBox12.Size = new Size(82, 49);
      this.groupBox12.TabIndex = 3;
      this.groupBox12.TabStop = false;
      this.groupBox12.Text = "Start with Windows";
      // 
      // chkStartup
      // 
      this.chkStartup.AutoSize = true;
      this.chkStartup.Location = new Point(30, 31);
      this.chkStartup.Name = "chkStartup";
      this.chkStartup.Size = new Size(15, 14);
      this.chkStartup.TabIndex = 0;
      this.chkStartup.UseVisualStyleBackColor = true;
      // 
      // groupBox13
      // 
      this.groupBox13.BackColor = SystemColors.Control;
      this.groupBox13.Controls.Add(this.lblDeactivation);
      this.groupBox13.Controls.Add(this.btnDeactivate);
      this.groupBox13.Controls.Add(this.btnActivate);
      this.groupBox13.Controls.Add(this.lblActivation);
      this.groupBox13.Location = new Point(100, 370);
      this.groupBox13.Name = "groupBox13";
      this.groupBox13.Size = new Size(200, 86);
      this.groupBox13.TabIndex = 4;
      this.groupBox13.TabStop = false;
      this.groupBox13.Text = "Info";
      // 
      // lblDeactivation
      // 
      this.lblDeactivation.ForeColor = Color.Red;
      this.lblDeactivation.Location = new Point(2, 32);
      this.lblDeactivation.Name = "lblDeactivation";
      this.lblDeactivation.Size = new Size(196, 26);
      this.lblDeactivation.TabIndex = 3;
      this.lblDeactivation.Text = "WARNING: do not  press \"deactivate\" unless you no longer want the software.";
      // 
      // btnDeactivate
      // 
      this.btnDeactivate.Location = new Point(10, 59);
      this.btnDeactivate.Name = "btnDeactivate";
      this.btnDeactivate.Size = new Size(184, 23);
      this.btnDeactivate.TabIndex = 2;
      this.btnDeactivate.Text = "Permanently Deactivate";
      this.btnDeactivate.UseVisualStyleBackColor = true;
      this.btnDeactivate.Visible = false;
      this.btnDeactivate.Click += new EventHandler(this.btnDeactivate_Click);
      // 
      // btnActivate
      // 
      this.btnActivate.Location = new Point(10, 59);
      this.btnActivate.Name = "btnActivate";
      this.btnActivate.Size = new Size(184, 23);
      this.btnActivate.TabIndex = 1;
      this.btnActivate.Text = "Activate";
      this.btnActivate.UseVisualStyleBackColor = true;
      this.btnActivate.Visible = false;
      this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
      // 
      // lblActivation
      // 
      this.lblActivation.Location = new Point(7, 16);
      this.lblActivation.Name = "lblActivation";
      this.lblActivation.Size = new Size(187, 20);
      this.lblActivation.TabIndex = 0;
      this.lblActivation.Text = "This software is activated.";
      // 
      // notifyDorlaVio
      // 
      this.notifyDorlaVio.BalloonTipIcon = ToolTipIcon.Info;
      this.notifyDorlaVio.ContextMenuStrip = this.cmDorlaVio;
      this.notifyDorlaVio.Icon = ((Icon) (resources.GetObject("notifyDorlaVio.Icon")));
      this.notifyDorlaVio.Text = "DorlaVio";
      this.notifyDorlaVio.Visible = true;
      this.notifyDorlaVio.MouseDoubleClick += new MouseEventHandler(this.notifyDorlaVio_MouseDoubleClick);
      // 
      // cmDorlaVio
      // 
      this.cmDorlaVio.Items.AddRange(new ToolStripItem[]
                                         {
                                           this.tsmiRestore,
                                           this.tsmiPause,
                                           this.tsmiResume,
                                           this.tsmiScreensaver,
                                           this.tsmiExit
                                         });
      this.cmDorlaVio.Name = "cmDorlaVio";
      this.cmDorlaVio.Size = new Size(137, 114);
      this.cmDorlaVio.Closing += new ToolStripDropDownClosingEventHandler(this.cmDorlaVio_Closing);
      this.cmDorlaVio.Opening += new CancelEventHandler(this.cmDorlaVio_Opening);
      // 
      // tsmiRestore
      // 
      this.tsmiRestore.Name = "tsmiRestore";
      this.tsmiRestore.Size = new Size(136, 22);
      this.tsmiRestore.Text = "Restore";
      this.tsmiRestore.Click += new EventHandler(this.tsmiRestore_Click);
      // 
      // tsmiPause
      // 
      this.tsmiPause.Name = "tsmiPause";
      this.tsmiPause.Size = new Size(136, 22);
      this.tsmiPause.Text = "Pause";
      this.tsmiPause.Click += new EventHandler(this.tsmiPause_Click);
      // 
      // tsmiResume
      // 
      this.tsmiResume.Name = "tsmiResume";
      this.tsmiResume.Size = new Size(136, 22);
      this.tsmiResume.Text = "Resume";
      this.tsmiResume.Click += new EventHandler(this.tsmiResume_Click);
      // 
      // tsmiScreensaver
      // 
      this.tsmiScreensaver.Name = "tsmiScreensaver";
      this.tsmiScreensaver.Size = new Size(136, 22);
      this.tsmiScreensaver.Text = "Screensaver";
      this.tsmiScreensaver.Click += new EventHandler(this.tsmiScreensaver_Click);
      // 
      // tsmiExit
      // 
      this.tsmiExit.Name = "tsmiExit";
      this.tsmiExit.Size = new Size(136, 22);
      this.tsmiExit.Text = "Exit";
      this.tsmiExit.Click += new EventHandler(this.tsmiExit_Click);
      // 
      // timerMainLoop
      // 
      this.timerMainLoop.Interval = 1000;
      this.timerMainLoop.Tick += new EventHandler(this.timerMainLoop_Tick);
      // 
      // grpDebug
      // 
      this.grpDebug.Controls.Add(this.lblSsTimer);
      this.grpDebug.Controls.Add(this.btnShowSS);
      this.grpDebug.Controls.Add(this.lblRunLoop);
      this.grpDebug.Controls.Add(this.lblDbgTime);
      this.grpDebug.FlatStyle = FlatStyle.Popup;
      this.grpDebug.Location = new Point(12, 462);
      this.grpDebug.Name = "grpDebug";
      this.grpDebug.Size = new Size(621, 54);
      this.grpDebug.TabIndex = 5;
      this.grpDebug.TabStop = false;
      this.grpDebug.Text = "Debug";
      // 
      // lblSsTimer
      // 
      this.lblSsTimer.AutoSize = true;
      this.lblSsTimer.Location = new Point(294, 26);
      this.lblSsTimer.Name = "lblSsTimer";
      this.lblSsTimer.Size = new Size(43, 13);
      this.lblSsTimer.TabIndex = 3;
      this.lblSsTimer.Text = "ssTimer";
      // 
      // btnShowSS
      // 
      this.btnShowSS.Location = new Point(207, 21);
      this.btnShowSS.Name = "btnShowSS";
      this.btnShowSS.Size = new Size(75, 23);
      this.btnShowSS.TabIndex = 2;
      this.btnShowSS.Text = "Show SS";
      this.btnShowSS.UseVisualStyleBackColor = true;
      this.btnShowSS.Click += new EventHandler(this.btnShowSS_Click);
      // 
      // lblRunLoop
      // 
      this.lblRunLoop.AutoSize = true;
      this.lblRunLoop.Location = new Point(109, 26);
      this.lblRunLoop.Name = "lblRunLoop";
      this.lblRunLoop.Size = new Size(32, 13);
      this.lblRunLoop.TabIndex = 1;
      this.lblRunLoop.Text = "loops";
      // 
      // lblDbgTime
      // 
      this.lblDbgTime.AutoSize = true;
      this.lblDbgTime.Location = new Point(12, 26);
      this.lblDbgTime.Name = "lblDbgTime";
      this.lblDbgTime.Size = new Size(26, 13);
      this.lblDbgTime.TabIndex = 0;
      this.lblDbgTime.Text = "time";
      // 
      // timerTest
      // 
      this.timerTest.Tick += new EventHandler(this.timerTest_Tick);
      // 
      // timerSsChecker
      // 
      this.timerSsChecker.Interval = 5000;
      this.timerSsChecker.Tick += new EventHandler(this.timerSsChecker_Tick);
      // 
      // menuMain
      // 
      this.menuMain.Items.AddRange(new ToolStripItem[]
                                     {
                                       this.aboutToolStripMenuItem
                                     });
      this.menuMain.Location = new Point(0, 0);
      this.menuMain.Name = "menuMain";
      this.menuMain.Size = new Size(645, 24);
      this.menuMain.TabIndex = 6;
      this.menuMain.Text = "menuStrip1";
      this.menuMain.ItemClicked += new ToolStripItemClickedEventHandler(this.menuMain_ItemClicked);
      // 
      // aboutToolStripMenuItem
      // 
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      this.aboutToolStripMenuItem.Size = new Size(52, 20);
      this.aboutToolStripMenuItem.Text = "&About";
      this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new Point(601, 7);
      this.label8.Name = "label8";
      this.label8.Size = new Size(37, 13);
      this.label8.TabIndex = 7;
      this.label8.Text = "v2.2.7";
      // 
      // DorlaVio
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(645, 520);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.menuMain);
      this.Controls.Add(this.grpDebug);
      this.Controls.Add(this.groupBox11);
      this.Controls.Add(this.tcConfig);
      this.Controls.Add(this.groupBox13);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBox12);
      this.Icon = ((Icon) (resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuMain;
      this.Name = "DorlaVio";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "DorlaVio";
      this.Load += new EventHandler(this.DorlaVio_Load);
      this.Shown += new EventHandler(this.DorlaVio_Shown);
      this.VisibleChanged += new EventHandler(this.DorlaVio_VisibleChanged);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.tcConfig.ResumeLayout(false);
      this.tabPrograms.ResumeLayout(false);
      this.tabPrograms.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      ((ISupportInitialize) (this.dgvPrograms)).EndInit();
      this.tabSettings.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      ((ISupportInitialize) (this.tbContrast)).EndInit();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.tabScreensaver.ResumeLayout(false);
      this.groupBox10.ResumeLayout(false);
      this.groupBox10.PerformLayout();
      this.groupBox9.ResumeLayout(false);
      this.groupBox9.PerformLayout();
      this.groupBox8.ResumeLayout(false);
      this.groupBox8.PerformLayout();
      ((ISupportInitialize) (this.trackImages)).EndInit();
      ((ISupportInitialize) (this.pbSSBg)).EndInit();
      this.groupBox7.ResumeLayout(false);
      this.groupBox6.ResumeLayout(false);
      this.groupBox6.PerformLayout();
      this.groupBox11.ResumeLayout(false);
      this.pnlTest.ResumeLayout(false);
      ((ISupportInitialize) (this.pbTest)).EndInit();
      this.groupBox12.ResumeLayout(false);
      this.groupBox12.PerformLayout();
      this.groupBox13.ResumeLayout(false);
      this.cmDorlaVio.ResumeLayout(false);
      this.grpDebug.ResumeLayout(false);
      this.grpDebug.PerformLayout();
      this.menuMain.ResumeLayout(false);
      this.menuMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
