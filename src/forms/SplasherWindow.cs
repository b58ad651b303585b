/*
 * Shows a borderless, click-through splash window holding one bitmap, either rasterized from text
 * by Utility or supplied by the caller, centred on a screen point and kept on screen. The
 * constructors size, place and fade the form. Showing it starts the timer, and the first tick
 * frees the image and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DralaRix.forms
{
	public class SplasherWindow : System.Windows.Forms.Form
	{
		Bitmap bmp;
		System.Drawing.Font fnt ;
		System.Windows.Forms.Timer timerInner;
		System.Windows.Forms.PictureBox pbShow;
		private System.ComponentModel.IContainer components = null;
		private bool isImageOnly = false;

		public SplasherWindow()
		{
			// With TransparencyKey set to black in InitializeComponent, black pixels of the form
			// become see-through.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public SplasherWindow(int intInterval,string strText,int intX,int intY,double dblOpacity,string strFontName,float fltFontSize,string strFontColor,bool isBold,bool isItalic,bool isUnderline,bool isStrikeOut,int intScreenWidth,int intScreenHeight)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitializeComponent must run first because it creates timerInner, and this overrides
			// its default 1000 ms.
			timerInner.Interval = intInterval;
			fnt = Utility.GenerateFont(strFontName,fltFontSize,strFontColor,isBold,isItalic,isUnderline,isStrikeOut);
			bmp = Utility.Rasterize(strText,fnt,strFontColor,"White","Random",this);
			pbShow.Image = bmp;
            
			// make sure this window is in the screen

			int intLeft = intX-bmp.Width/2;
			int intUp = intY-bmp.Height/2;
			// Clamps the centred position to the screen. For a 200-pixel-wide bitmap with intX=10,
			// left is -90, so it becomes 0. With intX=1000 on a 1024-wide screen, left is 900, so
			// it becomes 824. The right clamp runs last, so a bitmap wider than the screen ends
			// with a negative left.
			if(intLeft<0)intLeft=0;
			if(intUp<0)intUp=0;
			if(intLeft>intScreenWidth-bmp.Width)intLeft=intScreenWidth-bmp.Width;
			if(intUp>intScreenHeight-bmp.Height)intUp=intScreenHeight-bmp.Height;


			Location = new Point(intLeft,intUp);
			// Adds a 10-pixel margin around the auto-sized picture box.
			this.Width = bmp.Width+10;
			this.Height = bmp.Height+10;
			Opacity = dblOpacity;
			isImageOnly = false;

		}

		public SplasherWindow(int intInterval,Bitmap bmpImage,int intX,int intY,double dblOpacity,int intScreenWidth,int intScreenHeight)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			timerInner.Interval = intInterval;
			
			// The caller's bitmap is disposed by this form when the timer fires.
			bmp = bmpImage;
			pbShow.Image = bmp;

			// make sure this window is in the screen

			int intLeft = intX-bmp.Width/2;
			int intUp = intY-bmp.Height/2;
			if(intLeft<0)intLeft=0;
			if(intUp<0)intUp=0;
			if(intLeft>intScreenWidth-bmp.Width)intLeft=intScreenWidth-bmp.Width;
			if(intUp>intScreenHeight-bmp.Height)intUp=intScreenHeight-bmp.Height;


			Location = new Point(intLeft,intUp);
			this.Width = bmp.Width+10;
			this.Height = bmp.Height+10;
			Opacity = dblOpacity;
			isImageOnly = true;

		}


		private void SplasherWindow_Shown(object sender, System.EventArgs e)
		{
			timerInner.Start();
		}

		private void timerInner_Tick(object sender, System.EventArgs e)
		{
			// Detaches the image before disposing it, so the picture box never paints a disposed
			// bitmap.
			pbShow.Image = null;
			// Only the text constructor creates a font, and the parameterless one neither a font
			// nor a bitmap.
			if(fnt != null)
				fnt.Dispose();
			if(bmp != null)
				bmp.Dispose();
			timerInner.Stop();
			// Mono does not close a disabled form.
			Enabled = true;
			Close();
		}

		private void SplasherWindow_VisibleChanged(object sender, System.EventArgs e)
		{
			// Also starts the timer on visibility changes, besides Shown.
			if(this.WindowState == FormWindowState.Normal)
			{
				timerInner.Start();
			}
		}
		/// <summary>
		/// Starts the form disabled, so it takes no input until the tick re-enables it to close.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerInner = new System.Windows.Forms.Timer(this.components);
			this.pbShow = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbShow)).BeginInit();
			this.SuspendLayout();

			// 
			// timerInner
			// 
			this.timerInner.Interval = 1000;
			this.timerInner.Tick += new EventHandler(this.timerInner_Tick);
			// 
			// pbShow
			// 
			this.pbShow.BackColor = System.Drawing.Color.Transparent;
			this.pbShow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pbShow.Location = new System.Drawing.Point(0, 0);
			this.pbShow.Margin = new Padding(0);
			this.pbShow.Name = "pbShow";
			this.pbShow.Size = new System.Drawing.Size(100, 50);
			this.pbShow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbShow.TabIndex = 1;
			this.pbShow.TabStop = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.Black;
			this.ClientSize = new System.Drawing.Size(704, 71);
			this.ControlBox = false;
			this.Controls.Add(this.pbShow);
			this.Enabled = false;
            this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplasherWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TransparencyKey = System.Drawing.Color.Black;
			this.Shown += new System.EventHandler(this.SplasherWindow_Shown);
			this.VisibleChanged += new System.EventHandler(this.SplasherWindow_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.pbShow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
