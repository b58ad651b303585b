/*
 * Lists screensaver programs in a grid with a Run checkbox on each row. It lets the user create,
 * edit or delete a program through the EditProgram dialog or a confirmation box, and on OK it
 * saves the ids of the ticked rows. Every grid fill goes through DisplaySSPrograms, which reads
 * from one Programs object that all the handlers share. A row click writes the chosen id and title
 * into a hidden label, which the Edit and Delete handlers then parse, so a row must be clicked
 * before either of them can act.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace DralaRix
{
    public class SSPrograms : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblCurrSelProg;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgvPrograms;
        private System.Windows.Forms.Button btnDeleteProgram;
        private System.Windows.Forms.Button btnEditProgram;
        private System.Windows.Forms.Button btnNewProgram;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Grid data source; each display call replaces it with a copy whose Run column is typed as
        /// bool.
        /// </summary>
        private DataSet dsPrograms;
        /// <summary>
        /// Releases the designer components container as well as the form's own resources.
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
        /// Builds the controls; the grid allows a single full-row selection, edits cells only on
        /// F2, and the selection label starts hidden with the text "...".
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCurrSelProg = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvPrograms = new System.Windows.Forms.DataGridView();
            this.btnDeleteProgram = new System.Windows.Forms.Button();
            this.btnEditProgram = new System.Windows.Forms.Button();
            this.btnNewProgram = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrograms)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCurrSelProg
            // 
            this.lblCurrSelProg.AutoSize = true;
            this.lblCurrSelProg.Location = new System.Drawing.Point(538, 132);
            this.lblCurrSelProg.Name = "lblCurrSelProg";
            this.lblCurrSelProg.Size = new System.Drawing.Size(16, 13);
            this.lblCurrSelProg.TabIndex = 12;
            this.lblCurrSelProg.Text = "...";
            this.lblCurrSelProg.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgvPrograms);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(519, 201);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Screensaver Program";
            // 
            // dgvPrograms
            // 
            this.dgvPrograms.AllowUserToAddRows = false;
            this.dgvPrograms.AllowUserToDeleteRows = false;
            this.dgvPrograms.AllowUserToOrderColumns = true;
            this.dgvPrograms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPrograms.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dgvPrograms.Location = new System.Drawing.Point(6, 18);
            this.dgvPrograms.MultiSelect = false;
            this.dgvPrograms.Name = "dgvPrograms";
            this.dgvPrograms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvPrograms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPrograms.Size = new System.Drawing.Size(507, 176);
            this.dgvPrograms.TabIndex = 0;
            this.dgvPrograms.VirtualMode = true;
            this.dgvPrograms.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPrograms_CellClick);
            // 
            // btnDeleteProgram
            // 
            this.btnDeleteProgram.Location = new System.Drawing.Point(541, 78);
            this.btnDeleteProgram.Name = "btnDeleteProgram";
            this.btnDeleteProgram.Size = new System.Drawing.Size(71, 23);
            this.btnDeleteProgram.TabIndex = 9;
            this.btnDeleteProgram.Text = "Delete";
            this.btnDeleteProgram.UseVisualStyleBackColor = true;
            this.btnDeleteProgram.Click += new System.EventHandler(this.btnDeleteProgram_Click);
            // 
            // btnEditProgram
            // 
            this.btnEditProgram.Location = new System.Drawing.Point(541, 49);
            this.btnEditProgram.Name = "btnEditProgram";
            this.btnEditProgram.Size = new System.Drawing.Size(71, 23);
            this.btnEditProgram.TabIndex = 8;
            this.btnEditProgram.Text = "Edit";
            this.btnEditProgram.UseVisualStyleBackColor = true;
            this.btnEditProgram.Click += new System.EventHandler(this.btnEditProgram_Click);
            // 
            // btnNewProgram
            // 
            this.btnNewProgram.Location = new System.Drawing.Point(541, 20);
            this.btnNewProgram.Name = "btnNewProgram";
            this.btnNewProgram.Size = new System.Drawing.Size(71, 23);
            this.btnNewProgram.TabIndex = 7;
            this.btnNewProgram.Text = "New";
            this.btnNewProgram.UseVisualStyleBackColor = true;
            this.btnNewProgram.Click += new System.EventHandler(this.btnNewProgram_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(541, 186);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SSPrograms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 221);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblCurrSelProg);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnDeleteProgram);
            this.Controls.Add(this.btnEditProgram);
            this.Controls.Add(this.btnNewProgram);
            this.Name = "SSPrograms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Screeensaver Programs";
            this.Load += new System.EventHandler(this.SSPrograms_Load);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPrograms)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One Programs instance serves the load, delete and save calls for the whole life of the
        /// form.
        /// </summary>
        private Programs objPrograms = new Programs();

        public SSPrograms()
        {
            InitializeComponent();
            
        }

        private void SSPrograms_Load(object sender, EventArgs e)
        {
            // The option is empty on first load because the checkbox column does not exist yet, so
            // there is nothing to remove.
            DisplaySSPrograms("");
        }
    
        protected void DisplaySSPrograms(string strOption)
        {
            dsPrograms = objPrograms.GetSSPrograms();
            // Run is bound as bool, the only value that Mono's check box cell shows as ticked.
            DataSet dsTyped = dsPrograms.Clone();
            // Changing the type works here because the clone holds only schema; Load then fills
            // the rows, converting the Run values to bool.
            dsTyped.Tables["Program"].Columns["Run"].DataType = typeof(bool);
            dsTyped.Tables["Program"].Load(dsPrograms.Tables["Program"].CreateDataReader());
            dsPrograms = dsTyped;
            // Rebinding keeps the added checkbox column, so it is removed first to avoid a
            // duplicate "colChkRun" (and before binding, since Mono makes no new Run column while
            // colChkRun is bound to Run). Only pass "Refresh" once that column exists.
            if (strOption == "Refresh")
                dgvPrograms.Columns.Remove("colChkRun");
            dgvPrograms.DataSource = dsPrograms;
            dgvPrograms.DataMember = "Program";

            // The checkbox column is bound to Run and put first, so each bound column moves one
            // index to the right.
            DataGridViewCheckBoxColumn colChkRun = new DataGridViewCheckBoxColumn();
            colChkRun.Name = "colChkRun";
            colChkRun.HeaderText = "Run";
            colChkRun.TrueValue = true;
            colChkRun.FalseValue = false;
            colChkRun.Width = 45;
            colChkRun.DataPropertyName = "Run";
            dgvPrograms.Columns.Insert(0, colChkRun);
            
           
            
            dgvPrograms.Columns["Id"].Width = 45;
            dgvPrograms.Columns["Id"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvPrograms.Columns["Description"].Width = 320;

            //hide these columns
            dgvPrograms.Columns["Run"].Visible = false;
            dgvPrograms.Columns["Id"].Visible = false;
            dgvPrograms.Columns["Description"].Visible = false;
            dgvPrograms.Columns["ImgPath"].Visible = false;
            // Title is left as the only visible bound column and is widened to fill the grid
            // beside the checkbox.
            dgvPrograms.Columns["Title"].Width = 403;


            // Sorting on every call means each refresh shows the titles in ascending order.
            dgvPrograms.Sort(dgvPrograms.Columns["Title"], System.ComponentModel.ListSortDirection.Ascending);
            


        }

        private void dgvPrograms_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header click on an empty list has no row to take.
            if (dgvPrograms.CurrentRow == null)
                return;
            // Cells are read by index, not by name, so this relies on position 1 holding the id
            // and position 2 the title; reordering columns by dragging changes only their display
            // order, not these indexes.
            String strId = dgvPrograms.CurrentRow.Cells[1].Value.ToString();
            String strTitle = dgvPrograms.CurrentRow.Cells[2].Value.ToString();

            // The hidden label stores the selection as "Id#Title". Edit and delete split it at the
            // first '#', and "..." means nothing has been chosen yet.
            lblCurrSelProg.Text = strId + "#" + strTitle;

        }

        private void btnNewProgram_Click(object sender, EventArgs e)
        {
            EditProgram frmEditProgram = new EditProgram();
            frmEditProgram.intProgramId = -1;   //create new program
            frmEditProgram.isMainProgram = false;
            // A form shown with ShowDialog is not disposed when it closes, hence the Dispose
            // below; the grid is reloaded only when the dialog returns OK.
            if (frmEditProgram.ShowDialog() == DialogResult.OK)
            {
                DisplaySSPrograms("Refresh");
                MessageBox.Show("Screensaver program created.");
            }
            else
            {
                MessageBox.Show("Screensaver program cancelled");
            }
            frmEditProgram.Dispose();


        }

        private void btnEditProgram_Click(object sender, EventArgs e)
        {
                   
                if (lblCurrSelProg.Text != "...")
                {
                    EditProgram frmEditProgram = new EditProgram();
                    string[] strarray;
                    // Splitting into at most two parts keeps a title that contains '#' whole:
                    // "5#A#B" gives the id "5" and the title "A#B".
                    strarray = lblCurrSelProg.Text.Split(new[] { '#' }, 2);
                    // int.Parse expects the part before '#' to be the numeric text written by the
                    // cell click.
                    frmEditProgram.intProgramId = int.Parse(strarray[0]);
                    frmEditProgram.strProgramTitle = strarray[1];
                    frmEditProgram.isMainProgram = false;
                    // The grid is reloaded only on OK, so a cancelled edit leaves the list as it
                    // was.
                    if (frmEditProgram.ShowDialog() == DialogResult.OK)
                    {
                        DisplaySSPrograms("Refresh");
                        MessageBox.Show("Screensaver program updated.");
                    }
                    else
                    {
                        MessageBox.Show("Screensaver program cancelled.");
                    }
                    frmEditProgram.Dispose();


                }
                else
                {
                    MessageBox.Show("Please choose a screensaver program first.");
                    dgvPrograms.Focus();
                }

        }

        private void btnDeleteProgram_Click(object sender, EventArgs e)
        {
            if (lblCurrSelProg.Text != "...")
            {
                string[] strarray;
                strarray = lblCurrSelProg.Text.Split(new[] { '#' }, 2);
                if (MessageBox.Show("Are you sure you want to delete the Program \"" + strarray[1] + "\"?", "Confirm Delete", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // Only the id part is passed on; the title is used just for the prompt and the
                    // message.
                    objPrograms.DeleteProgram(strarray[0], false);
                    // Resetting the label before the refresh stops Edit or Delete from acting on
                    // the removed id.
                    lblCurrSelProg.Text = "...";
                    MessageBox.Show("Screensaver Program \"" + strarray[1] + "\" has been deleted.");
                    DisplaySSPrograms("Refresh");
                }

            }
            else
            {
                MessageBox.Show("Please choose a screensaver program first.");
                dgvPrograms.Focus();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string[] arrprograms;
            arrprograms = GetSelectedPrograms();
            // The ticked ids are stored before the form closes, so a caller that sees OK knows
            // they were saved.
            objPrograms.SetSelectedSSPrograms(arrprograms);
   
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private string[] GetSelectedPrograms()
        {
            ArrayList arrSelProgs = new ArrayList();
            arrSelProgs.Clear();
            
            foreach (DataGridViewRow row in dgvPrograms.Rows)
            {
                DataGridViewCheckBoxCell cb = row.Cells["colChkRun"] as DataGridViewCheckBoxCell;

                // Both spellings are matched because the value may come back as a bool, whose text
                // is "True", or as text. For example, ticked rows with ids 3 and 7 give {"3",
                // "7"}.
                if ((cb.Value.ToString() == "True")||(cb.Value.ToString() == "true"))
                {
                    arrSelProgs.Add(row.Cells["Id"].Value.ToString());
                }

            }

            // Unticked rows are skipped, so when nothing is ticked the result is an empty array.
            string[] arrprogs = (string[])arrSelProgs.ToArray(typeof(string));
            return arrprogs;

        }
    }
}
