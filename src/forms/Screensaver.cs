/*
 * Runs a full-screen, borderless, topmost screensaver configured from row 0 of table 0 of the
 * DataSet given to the constructor. It stretches a background image from the user's documents
 * folder and shows one row at a time from Programs.GetProgramsToRun in pbMessage, as text
 * rasterized by Utility or as an image file. The 10 ms timerPosChange bounces pbMessage off the
 * primary screen's edges and, once the configured minutes have passed on the TickCount clock,
 * swaps in the next row, wrapping to the first. The first mouse event only records the position; a
 * later move or click closes the form, and FormClosing stops both timers.
 */
using DralaRix.classes;

namespace DralaRix.forms
{
    public class Screensaver : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer timerAffirmationChange;
        private System.Windows.Forms.Timer timerPosChange;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.PictureBox pbMessage;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Label lblPos;
        private System.Windows.Forms.Label lblProgLine;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Bounds of the first entry in Screen.AllScreens, applied to the form in
        /// Screensaver_Shown.
        /// </summary>
        private System.Drawing.Rectangle rectBounds = new System.Drawing.Rectangle();
        /// <summary>
        /// Replaced by the constructor argument; every setting is read from Tables[0].Rows[0], so
        /// that table needs at least one row.
        /// </summary>
        public System.Data.DataSet dsConfig = new System.Data.DataSet();
        /// <summary>
        /// Direction flags that timerPosChange_Tick flips at the screen edges and passes to
        /// PositionGenerator.GetNewSsPos.
        /// </summary>
        private bool blnGoingDown = true;
        private bool blnGoingRight = true;
        /// <summary>
        /// Set in Screensaver_Shown and cleared in Screensaver_FormClosing.
        /// </summary>
        private bool blnPosIsRunning = false;
        private bool blnAffirmationIsRunning = false;
        private Programs objProgram = new Programs();
        /// <summary>
        /// Rows to show; each has Type, Content, ProgId and LineId columns, as read by the
        /// constructor and both tick handlers.
        /// </summary>
        private System.Data.DataSet dsSsRunnable = new System.Data.DataSet();
        /// <summary>
        /// Index of the row now shown; it starts at 0, which is the row the constructor displays.
        /// </summary>
        private int intCounter = 0;
        /// <summary>
        /// Set from SSUseCurrent and passed both to GetProgramsToRun and to GenerateImageFilePath.
        /// </summary>
        private bool blnIsMainProgram = false;
        /// <summary>
        /// Milliseconds since the current row appeared, recomputed on every position tick.
        /// </summary>
        private int intChangeTime = 0;
        /// <summary>
        /// Environment.TickCount value taken when the current row was shown.
        /// </summary>
        private int intRowShownAt = 0;
        /// <summary>
        /// Milliseconds a row stays on screen, computed from SSChangeEvery in minutes.
        /// </summary>
        private int intChangeInterval = 0;
        /// <summary>
        /// Shows the Close and Start buttons and both diagnostic labels when true.
        /// </summary>
        private bool blnDebugMode = false;

        /// <summary>
        /// Last mouse position seen; it stays Point.Empty until the first mouse event arrives.
        /// </summary>
        private System.Drawing.Point MouseXY;
        private System.Drawing.Font fnt;
        /// <summary>
        /// Bitmap now shown in pbMessage; timerPosChange_Tick disposes it before building the next
        /// one.
        /// </summary>
        private System.Drawing.Bitmap bmp;

        /// <summary>
        /// Builds the designer controls only: no rows are loaded and no timer starts.
        /// </summary>
        public Screensaver()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Convert.ToInt32, float.Parse and Convert.ToBoolean throw on config text they cannot
        /// parse, and Image.FromFile throws when the background file is missing.
        /// </summary>
        public Screensaver(System.Data.DataSet dsConf)
        {
            InitializeComponent();

            btnClose.Visible = blnDebugMode;
            btnPlay.Visible = blnDebugMode;
            lblPos.Visible = blnDebugMode;
            lblProgLine.Visible = blnDebugMode;
            dsConfig = dsConf;
            
            // Double buffering with user painting lets OnPaintBackground draw the stretched image
            // without flicker while pbMessage moves every 10 ms.
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.UserPaint, true);
            rectBounds = System.Windows.Forms.Screen.AllScreens[0].Bounds;

            // Minutes to milliseconds; for example an SSChangeEvery of "5" gives 5 * 1000 * 60 =
            // 300000.
            intChangeInterval = System.Convert.ToInt32(dsConfig.Tables[0].Rows[0]["SSChangeEvery"].ToString()) * 1000 * 60;

            // Passed to GetProgramsToRun, which decides the order of the returned rows.
            int intMessageOrder = System.Convert.ToInt32(dsConfig.Tables[0].Rows[0]["MessageOrder"].ToString());
            string strFile = "";
            // A blank or whitespace-only setting falls back to 3.jpg in the same images folder.
            if (dsConfig.Tables[0].Rows[0]["SSBackgroundImage"].ToString().Trim() != "")
            {
                strFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\images\" + dsConfig.Tables[0].Rows[0]["SSBackgroundImage"].ToString().Trim();
            }
            else
            {
                strFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\DorlaVio\data\screensaver\images\3.jpg";
            }
            // Backslashes become the platform's separator, so the same path string also works
            // where that separator is '/'.
            this.BackgroundImage = System.Drawing.Image.FromFile(strFile.Replace('\\', System.IO.Path.DirectorySeparatorChar));

            // Only the exact texts "true" and "True" select the main program; any other value,
            // such as "TRUE", gives false.
            if (dsConfig.Tables[0].Rows[0]["SSUseCurrent"].ToString() == "true" || dsConfig.Tables[0].Rows[0]["SSUseCurrent"].ToString() == "True")
            {
                blnIsMainProgram = true;
            }
            else
            {
                blnIsMainProgram = false;
            }
            dsSsRunnable = objProgram.GetProgramsToRun(intMessageOrder, blnIsMainProgram);

            if (dsSsRunnable.Tables[0].Rows.Count > 0)
            {
                // ...set up the beginning image
                if (dsSsRunnable.Tables[0].Rows[0]["Type"].ToString() == "Text")
                {
                    // Font name, size, colour and style flags all come from the SS settings in the
                    // config row.
                    fnt = Utility.GenerateFont(
                        dsConfig.Tables[0].Rows[0]["SSFontName"].ToString(),
                        float.Parse(dsConfig.Tables[0].Rows[0]["SSFontSize"].ToString()),
                        dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontBold"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontItalic"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontUnderline"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontStrikeOut"].ToString()));

                    // Every Rasterize call in this form passes the same "Chartreuse" and "Center"
                    // arguments along with the form itself.
                    bmp = Utility.Rasterize(
                        dsSsRunnable.Tables[0].Rows[0]["Content"].ToString(),
                        fnt,
                        dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(),
                        "Chartreuse", "Center", this);

                    pbMessage.Image = bmp;

                    // Diagnostic text, visible only in debug mode.
                    lblProgLine.Text = "txt Prog: " + dsSsRunnable.Tables[0].Rows[0]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[0]["LineId"].ToString();
                }
                else
                {
                    // The image file path is derived from the row's ProgId and LineId together
                    // with blnIsMainProgram.
                    string strImageLocation = Utility.GenerateImageFilePath(System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[0]["ProgId"].ToString()), System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[0]["LineId"].ToString()), blnIsMainProgram);
                    // FromFile returns an Image. The cast throws if the file loads as a metafile
                    // rather than a bitmap.
                    // Shown as a 32bpp copy: under Mono a PictureBox draws nothing of a 24bpp picture,
                    // such as a jpg, that fills it exactly.
                    using (var bmpFile = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromFile(strImageLocation.Replace('\\', System.IO.Path.DirectorySeparatorChar)))
                        bmp = new System.Drawing.Bitmap(bmpFile);
                    pbMessage.Image = bmp;

                    lblProgLine.Text = "bmp Prog: " + dsSsRunnable.Tables[0].Rows[0]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[0]["LineId"].ToString();
                }
            }
            else
            {
                // no affirmations available to display so exit. The form closes as it loads: a
                // Close here would dispose it before ShowDialog, and no timer starts.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Load += delegate { this.Close(); };
                return;
            }

            // Stays hidden until a mouse event, since OnMouseEvent shows the cursor again on every
            // call.
            System.Windows.Forms.Cursor.Hide();
            TopMost = true;

            // Only timerPosChange_Tick advances intCounter, once the change interval has passed
            // since the row was shown.
            timerAffirmationChange.Interval = intChangeInterval;
            // Starts the display clock for row 0; timerPosChange_Tick measures elapsed time from
            // this value.
            intRowShownAt = System.Environment.TickCount;
            // Its 10 ms interval is set in InitializeComponent.
            timerPosChange.Start();
        }
        /// <summary>
        /// Stretches BackgroundImage over the whole client area without keeping its aspect ratio,
        /// clearing to BackColor first; with no image it falls back to the default painting.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            if (this.BackgroundImage != null)
            {
                pevent.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                pevent.Graphics.Clear(this.BackColor);
                pevent.Graphics.DrawImage(this.BackgroundImage, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }
        /// <summary>
        /// Handles MouseMove, MouseDown and MouseDoubleClick. For example, a first move at (400,
        /// 300) is only recorded, and a later one at (401, 300) closes the form with
        /// DialogResult.OK.
        /// </summary>
        private void OnMouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // remove the temptation to trigger closing event by mouse move or mouse click or mouse double click
            if (!MouseXY.IsEmpty)
            {
                timerAffirmationChange.Stop();

                // A move event that reports the same point as before does not close the form.
                if (MouseXY != new System.Drawing.Point(e.X, e.Y))
                {
                    // Cursor has been moved,time to close
                    timerAffirmationChange.Stop();
                    timerPosChange.Stop();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }

                if (e.Clicks > 0)
                {
                    // Cursor has been clicked
                    timerAffirmationChange.Stop();
                    timerPosChange.Stop();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            // Recorded on every event, so each later event is compared with the one before it.
            MouseXY = new System.Drawing.Point(e.X, e.Y);
            System.Windows.Forms.Cursor.Show();
        }
        /// <summary>
        /// Debug-only button; the cursor is shown again before closing because the constructor hid
        /// it.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Show();
            this.Close();
        }
        /// <summary>
        /// Each tick turns around at the screen edges, steps the position, and sets intChangeTime to
        /// the time since the row was shown. Once intChangeTime reaches intChangeInterval, it shows
        /// the next row.
        /// </summary>
        private void timerPosChange_Tick(object sender, System.EventArgs e)
        {
            // Edges come from the primary screen, while the form's own bounds come from
            // AllScreens[0].
            int intScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            int intScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

            // Position picture box so it stays within screen boundaries
            if (blnGoingDown)
            {
                // For example, with a screen height of 1080, Top 1000 and Height 80, the bottom
                // edge reaches 1080 and the box starts moving up.
                if ((pbMessage.Top + pbMessage.Height) >= intScreenHeight)
                {
                    blnGoingDown = false;
                }
            }
            else
            {
                if (pbMessage.Top <= 0)
                {
                    blnGoingDown = true;
                }
            }

            if (blnGoingRight)
            {
                if ((pbMessage.Left + pbMessage.Width) >= intScreenWidth)
                {
                    blnGoingRight = false;
                }
            }
            else
            {
                if (pbMessage.Left <= 0)
                {
                    blnGoingRight = true;
                }
            }

            // GetNewSsPos takes one step from the current location in the chosen directions; the
            // step size is set there.
            System.Drawing.Point objCurPoint = new System.Drawing.Point(pbMessage.Left, pbMessage.Top);
            System.Drawing.Point objNewPoint = PositionGenerator.GetNewSsPos(objCurPoint, blnGoingDown, blnGoingRight);

            pbMessage.Location = objNewPoint;

            // Shows the elapsed time from the previous tick, since intChangeTime is updated on the
            // next line.
            lblPos.Text = "X: " + objNewPoint.X.ToString() + " Y: " + objNewPoint.Y.ToString() + " curTime: " + intChangeTime + " targetTime: " + intChangeInterval;
            // Measured on the clock, since 10 ms ticks come further apart than that.
            intChangeTime = System.Environment.TickCount - intRowShownAt;

            // For example, with an interval of 300000 and a row shown at TickCount 1000000, a tick
            // at 1300005 gives 300005 and swaps in the next row.
            if (intChangeTime >= intChangeInterval)
            {
                intChangeTime = 0;
                intRowShownAt = System.Environment.TickCount;
                // Position ticks pause during the swap, and the Start at the end begins a fresh 10
                // ms wait.
                timerPosChange.Stop();
                // The shown row's bitmap is released before the next one replaces it.
                pbMessage.Image = null;
                bmp.Dispose();

                // Wraps to the first row; with 3 rows, index 2 becomes 3 and then 0.
                intCounter += 1;
                if (intCounter >= dsSsRunnable.Tables[0].Rows.Count)
                {
                    intCounter = 0;
                }

                string strImageLocation = "";
                if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Text")
                {
                    // A new font is built for each Text row, so the font settings are read from
                    // dsConfig again each time.
                    if (fnt != null)
                        fnt.Dispose();
                    fnt = Utility.GenerateFont(
                        dsConfig.Tables[0].Rows[0]["SSFontName"].ToString(),
                        float.Parse(dsConfig.Tables[0].Rows[0]["SSFontSize"].ToString()),
                        dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontBold"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontItalic"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontUnderline"].ToString()),
                        System.Convert.ToBoolean(dsConfig.Tables[0].Rows[0]["SSFontStrikeOut"].ToString()));

                    bmp = Utility.Rasterize(
                        dsSsRunnable.Tables[0].Rows[intCounter]["Content"].ToString(),
                        fnt,
                        dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(),
                        "Chartreuse", "Center", this);

                    pbMessage.Image = null;
                    pbMessage.Image = bmp;

                    lblProgLine.Text = "tick txt Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
                }
                else if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Empty")
                {
                    bmp = Utility.Rasterize(" ",fnt, dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(), "Chartreuse", "Center", this);
                    pbMessage.Image = null;
                    pbMessage.Image = bmp;
                    lblProgLine.Text = "tick empty Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();

                }
                else if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Image")
                {
                    // Loaded into a new bitmap copy inside using, so the file's bitmap is disposed
                    // once the copy exists.
                    strImageLocation = Utility.GenerateImageFilePath(System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString()), System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString()), blnIsMainProgram);
                    using (var bmpFile = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromFile(strImageLocation.Replace('\\', System.IO.Path.DirectorySeparatorChar)))
                        bmp = new System.Drawing.Bitmap(bmpFile);
                    pbMessage.Image = null;
                    pbMessage.Image = bmp;
                    lblProgLine.Text = "tick bmp Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
                }
                else
                {
                    bmp = Utility.Rasterize(" ", fnt, dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(), "Chartreuse", "Center", this);
                    pbMessage.Image = null;
                    pbMessage.Image = bmp;
                    lblProgLine.Text = "tick empty Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
                }

                timerPosChange.Start();
            }
        }
        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            // blnPosIsRunning is set in Screensaver_Shown, cleared in Screensaver_FormClosing, and
            // turned over by this button.
            if (!blnPosIsRunning)
            {
                timerPosChange.Start();
            }
            else
            {
                timerPosChange.Stop();
            }
            blnPosIsRunning = !blnPosIsRunning;
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerAffirmationChange = new System.Windows.Forms.Timer(this.components);
            this.timerPosChange = new System.Windows.Forms.Timer(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.pbMessage = new System.Windows.Forms.PictureBox();
            this.btnPlay = new System.Windows.Forms.Button();
            this.lblPos = new System.Windows.Forms.Label();
            this.lblProgLine = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // timerAffirmationChange
            // 
            this.timerAffirmationChange.Tick += new System.EventHandler(this.timerAffirmationChange_Tick);
            // 
            // timerPosChange
            // 
            this.timerPosChange.Interval = 10;
            this.timerPosChange.Tick += new System.EventHandler(this.timerPosChange_Tick);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(116, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pbMessage
            // 
            this.pbMessage.BackColor = System.Drawing.Color.Transparent;
            this.pbMessage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbMessage.InitialImage = null;
            this.pbMessage.Location = new System.Drawing.Point(0, 0);
            this.pbMessage.Name = "pbMessage";
            this.pbMessage.Size = new System.Drawing.Size(100, 50);
            this.pbMessage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbMessage.TabIndex = 1;
            this.pbMessage.TabStop = false;
            // 
            // btnPlay
            // 
            this.btnPlay.Location = new System.Drawing.Point(197, 0);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(75, 23);
            this.btnPlay.TabIndex = 2;
            this.btnPlay.Text = "Start";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // lblPos
            // 
            this.lblPos.AutoSize = true;
            this.lblPos.Location = new System.Drawing.Point(309, 10);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(24, 13);
            this.lblPos.TabIndex = 3;
            this.lblPos.Text = "pos";
            // 
            // lblProgLine
            // 
            this.lblProgLine.AutoSize = true;
            this.lblProgLine.Location = new System.Drawing.Point(309, 37);
            this.lblProgLine.Name = "lblProgLine";
            this.lblProgLine.Size = new System.Drawing.Size(48, 13);
            this.lblProgLine.TabIndex = 4;
            this.lblProgLine.Text = "progLine";
            // 
            // Screensaver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImage = Properties.Resources._1;
            this.ClientSize = new System.Drawing.Size(873, 414);
            this.ControlBox = false;
            this.Controls.Add(this.lblProgLine);
            this.Controls.Add(this.lblPos);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.pbMessage);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Screensaver";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseEvent);
            this.Shown += new System.EventHandler(this.Screensaver_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Screensaver_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseEvent);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Screensaver_FormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseEvent);
            ((System.ComponentModel.ISupportInitialize)(this.pbMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Disposes the components container, which holds both timers.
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
        /// Runs once the form first appears, after the constructor has chosen the first row.
        /// </summary>
        private void Screensaver_Shown(object sender, System.EventArgs e)
        {
            blnPosIsRunning = true;
            blnAffirmationIsRunning = true;
            // Covers the screen also where no window manager applies the Maximized state, and sizes
            // the first picture, which Mono's AutoSize skips while the handle does not exist yet.
            this.Bounds = rectBounds;
            // With no rows there is no picture, and the form is closing already.
            if (pbMessage.Image != null)
                pbMessage.Size = pbMessage.Image.Size;
        }

        private void Screensaver_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Runs for every close path, whether from the mouse, btnClose or the close scheduled at
        /// load, so no timer ticks on a closing form.
        /// </summary>
        private void Screensaver_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            timerPosChange.Stop();
            timerAffirmationChange.Stop();
            blnPosIsRunning = false;
            blnAffirmationIsRunning = false;
        }

        /// <summary>
        /// Same rotation as timerPosChange_Tick, except that Text rows reuse the existing fnt
        /// instead of building a new one. Its timer is not started, since timerPosChange_Tick
        /// already changes the row.
        /// </summary>
        private void timerAffirmationChange_Tick(object sender, System.EventArgs e)
        {
            // Same wrap-around as in timerPosChange_Tick, but without resetting intRowShownAt.
            intCounter += 1;
            if (intCounter >= dsSsRunnable.Tables[0].Rows.Count)
            {
                intCounter = 0;
            }

            string strImageLocation = "";
           if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Text")
            {
                // Uses whatever fnt was built last; this handler builds no font of its own.
                bmp = Utility.Rasterize(
                    dsSsRunnable.Tables[0].Rows[intCounter]["Content"].ToString(),
                    fnt,
                    dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(),
                    "Chartreuse", "Center", this);

                pbMessage.Image = null;
                pbMessage.Image = bmp;

                lblProgLine.Text = "tick txt Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
           }
            else if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Empty")
            {
                bmp = Utility.Rasterize(" ", fnt, dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(), "Chartreuse", "Center", this);
                pbMessage.Image = null;
                pbMessage.Image = bmp;
                lblProgLine.Text = "tick empty Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();

            }
            else if (dsSsRunnable.Tables[0].Rows[intCounter]["Type"].ToString() == "Image")
            {
                strImageLocation = Utility.GenerateImageFilePath(System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString()), System.Convert.ToInt32(dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString()), blnIsMainProgram);
                using (var bmpFile = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromFile(strImageLocation.Replace('\\', System.IO.Path.DirectorySeparatorChar)))
                    bmp = new System.Drawing.Bitmap(bmpFile);
                pbMessage.Image = null;
                pbMessage.Image = bmp;
                lblProgLine.Text = "tick bmp Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
            }
            else
            {
                bmp = Utility.Rasterize(" ", fnt, dsConfig.Tables[0].Rows[0]["SSFontColor"].ToString(), "Chartreuse", "Center", this);
                pbMessage.Image = null;
                pbMessage.Image = bmp;
                lblProgLine.Text = "tick empty Prog: " + dsSsRunnable.Tables[0].Rows[intCounter]["ProgId"].ToString() + " Line: " + dsSsRunnable.Tables[0].Rows[intCounter]["LineId"].ToString();
            }
        }
    }
}
