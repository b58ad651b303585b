/*
 * Shows a caller-supplied bitmap in a borderless window at a given opacity for a given number of
 * milliseconds, then disposes the bitmap and closes. Chartreuse pixels become see-through through
 * TransparencyKey. The timer starts in Shown, so the display time counts from when the window
 * appears.
 */
namespace DralaRix.forms
{
    public class TestSplash : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Drawing.Bitmap bmp;
        private System.Windows.Forms.PictureBox pbTest;
        private System.Windows.Forms.Timer timerInner;

        public TestSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form takes over bmp and disposes it when the timer fires, so the caller must not use
        /// it afterwards. A 200x50 bitmap gives a 210x60 form around the box placed at (2, 2).
        /// intDisplayFor must be at least 1, or setting Interval throws.
        /// </summary>
        public TestSplash(System.Drawing.Bitmap bmp, double dblOpacity, int intDisplayFor)
        {
            InitializeComponent();
            this.bmp = bmp;
            pbTest.Image = this.bmp;
            this.Width = this.bmp.Width + 10;
            this.Height = this.bmp.Height + 10;
            Opacity = dblOpacity;
            timerInner.Interval = intDisplayFor;
        }

        private void timerInner_Tick(object sender, System.EventArgs e)
        {
            // ...ensure that we don't have objects that are still displayed
            pbTest.Image = null;
            // Disposed only after the picture box lets go of it, and then the form closes.
            bmp.Dispose();
            Close();
        }

        private void TestSplash_Shown(object sender, System.EventArgs e)
        {
            timerInner.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbTest = new System.Windows.Forms.PictureBox();
            this.timerInner = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbTest)).BeginInit();
            this.SuspendLayout();
            // 
            // pbTest
            // 
            this.pbTest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbTest.Location = new System.Drawing.Point(2, 2);
            this.pbTest.Name = "pbTest";
            this.pbTest.Size = new System.Drawing.Size(100, 50);
            this.pbTest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbTest.TabIndex = 0;
            this.pbTest.TabStop = false;
            // 
            // timerInner
            // 
            this.timerInner.Tick += new System.EventHandler(this.timerInner_Tick);
            // 
            // TestSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(116, 62);
            this.ControlBox = false;
            this.Controls.Add(this.pbTest);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestSplash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TestSplash";
            this.TransparencyKey = System.Drawing.Color.Chartreuse;
            this.Shown += new System.EventHandler(this.TestSplash_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbTest)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
