/*
 * Shows a notice after deactivation, with the code passed to the second constructor in a bold
 * centred label, a link that opens a web page, and an OK button that closes the form; the control
 * box is hidden.
 */
namespace DralaRix.forms
{
   public class Deactivation : System.Windows.Forms.Form
   {
      private System.Windows.Forms.LinkLabel linkLabel1;
      private System.Windows.Forms.Button btnOk;
      private System.Windows.Forms.Label lblDeacCode;
      private System.Windows.Forms.Label lblNotice;
      private System.ComponentModel.IContainer components = null;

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
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblDeacCode = new System.Windows.Forms.Label();
            this.lblNotice = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(7, 10);
            this.linkLabel1.Location = new System.Drawing.Point(12, 58);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(382, 23);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Please Click Here to unsubscribe and not be charged.";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(319, 135);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblDeacCode
            // 
            this.lblDeacCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeacCode.Location = new System.Drawing.Point(12, 94);
            this.lblDeacCode.Name = "lblDeacCode";
            this.lblDeacCode.Size = new System.Drawing.Size(382, 23);
            this.lblDeacCode.TabIndex = 5;
            this.lblDeacCode.Text = "Random deac code here";
            this.lblDeacCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNotice
            // 
            this.lblNotice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotice.Location = new System.Drawing.Point(12, 9);
            this.lblNotice.Name = "lblNotice";
            this.lblNotice.Size = new System.Drawing.Size(382, 45);
            this.lblNotice.TabIndex = 4;
            this.lblNotice.Text = "Dorlavio has been deactivated.  Please keep your deactivation code for your rec" +
    "ords.";
            this.lblNotice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Deactivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 172);
            this.ControlBox = false;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblDeacCode);
            this.Controls.Add(this.lblNotice);
            this.Name = "Deactivation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Deactivation";
            this.ResumeLayout(false);

        }
        #endregion

        public Deactivation()
      {
         InitializeComponent();
      }
      public Deactivation(string strDeactivationCode)
      {
          InitializeComponent();
          // Must follow InitializeComponent, which creates the label and gives it placeholder
          // text.
          lblDeacCode.Text = strDeactivationCode;
      }

      private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
      {
          // Process.Start with a web address hands it to the system's default handler; only the
          // ten characters from index 7 of the link text are clickable.
          System.Diagnostics.Process.Start("http://www.vendor.example/cancel.php");
      }

      private void btnOk_Click(object sender, System.EventArgs e)
      {
          this.Close();
      }

   }
}
