/*
 * Collects an activation code, sends it to the licence service without blocking the form, and
 * turns the answer into the dialog's result. The OK click locks the inputs and starts the call.
 * The completed handler, hooked once in the constructor, restores the cursor, reports any failure
 * and closes the form.
 */
using DralaRix.tv.dorlavio;

namespace DralaRix.forms
{
    /// <summary>
    /// Takes an activation code and asks the licence web service about it. DialogResult is OK only
    /// when the service accepts the code; a refusal or a failed call is told to the user and the
    /// dialog ends without OK.
    /// </summary>
    public class Activation : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// One proxy per form: it is created with the form and released in Dispose, and its
        /// completed event is the only way the answer comes back.
        /// </summary>
        private MathService objService = new MathService();

        public Activation()
        {
            InitializeComponent();
            objService.activateCompleted += new activateCompletedEventHandler(this.objService_activateCompleted);
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // OK and the code box are disabled before the call and are never re-enabled, since
            // every completion path closes the form.
            btnOk.Enabled = false;
            txtCode.Enabled = false;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // Surrounding spaces are trimmed, so " ABCD-1234 " is sent as "ABCD-1234".
            objService.activateAsync(txtCode.Text.Trim());
        }

        /// <summary>
        /// The service answers "1" when it accepts the code.
        /// </summary>
        private void objService_activateCompleted(object sender, activateCompletedEventArgs e)
        {
            // The cursor is reset before the branch, so it returns to the default on all three
            // outcomes.
            this.Cursor = System.Windows.Forms.Cursors.Default;
            if (e.Error != null)
            {
                System.Windows.Forms.MessageBox.Show("The activation server could not be reached: " + e.Error.Message, "Activation");
                // Abort marks a failure, as distinct from the Cancel result that btnCancel sets.
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
            }
            else if (e.Result == "1")
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("The activation code was not accepted.", "Activation");
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
            }
            // Reached on every path, so the form closes with whichever result was just set.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The service proxy is disposed only on an explicit dispose, together with the
                // designer components.
                objService.Dispose();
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
            this.lblCode = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCode
            // 
            this.lblCode.Location = new System.Drawing.Point(12, 9);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(300, 20);
            this.lblCode.TabIndex = 0;
            this.lblCode.Text = "Please enter your activation code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(12, 32);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(300, 20);
            this.txtCode.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(156, 64);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // Activation
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 99);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Activation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Activation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
