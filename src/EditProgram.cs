using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DralaRix.classes;

namespace DralaRix
{
    /// <summary>
    /// Creates or edits one main or screensaver program: its title and its lines, one line a row.
    /// A line is Text, Empty, or an Image pasted into the editor. intProgramId -1 means a new
    /// program. DialogResult is OK once the program has been saved.
    /// </summary>
    public class EditProgram : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblLines;
        private MyRTB rtbProgramText;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        public int intProgramId = -1;
        public string strProgramTitle = "";
        public bool isMainProgram = true;
        // Handed in by the main window for a new program; its Ids give the next one.
        public DataSet dsPrograms = null;

        private Programs objPrograms = new Programs();
        private Utility objUtils = new Utility();

        public EditProgram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An existing program shows its title and the lines of its own content file, in file
        /// order. A picture enters the editor through the clipboard, as a pasted one does.
        /// </summary>
        private void EditProgram_Load(object sender, EventArgs e)
        {
            if (intProgramId == -1)
                return;

            txtTitle.Text = strProgramTitle;
            DataSet dsContent = objPrograms.GetProgramContent(intProgramId, isMainProgram);

            for (int i = 0; i < dsContent.Tables[0].Rows.Count; i++)
            {
                DataRow row = dsContent.Tables[0].Rows[i];
                if (i > 0)
                    rtbProgramText.AppendText("\n");

                string strType = row["Type"].ToString().Trim();
                if (strType == "Text")
                {
                    rtbProgramText.AppendText(row["Content"].ToString());
                }
                else if (strType == "Image")
                {
                    string strImagePath = Utility.GenerateImageFilePath(intProgramId, Convert.ToInt32(row["Id"].ToString()), isMainProgram);
                    using (Image img = Image.FromFile(strImagePath.Replace('\\', Path.DirectorySeparatorChar)))
                    {
                        // A copy: Mono's clipboard keeps the object itself, which the using would dispose.
                        Clipboard.SetImage(new Bitmap(img));
                    }
                    rtbProgramText.SelectionStart = rtbProgramText.TextLength;
                    rtbProgramText.Paste(DataFormats.GetFormat(DataFormats.Bitmap));
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            objUtils.RemoveTrailLines(rtbProgramText);

            string strFolder;
            if (intProgramId == -1)
            {
                if (dsPrograms != null)
                    intProgramId = objPrograms.GetNextProgramId(dsPrograms);
                else
                    intProgramId = objPrograms.GetNextProgramId(isMainProgram);

                strFolder = objPrograms.InitProgramFolder(intProgramId.ToString(), isMainProgram);
                objPrograms.InsertProgram(intProgramId.ToString(), txtTitle.Text, isMainProgram);
            }
            else
            {
                strFolder = objPrograms.InitProgramFolder(intProgramId.ToString(), isMainProgram);
                objPrograms.UpdateProgram(intProgramId.ToString(), txtTitle.Text, isMainProgram);
            }

            WriteProgramContent(strFolder + @"\" + intProgramId.ToString() + ".xml");

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Writes one row a line. Row Ids are the line numbers from 1, which also name a picture
        /// line's file. The schema is written too, so a program without lines still reads as one
        /// empty table.
        /// </summary>
        private void WriteProgramContent(string strFilePath)
        {
            DataSet dsContent = new DataSet("Program");
            DataTable tblLines = dsContent.Tables.Add("Line");
            tblLines.Columns.Add("Id", typeof(string));
            tblLines.Columns.Add("Type", typeof(string));
            tblLines.Columns.Add("Content", typeof(string));

            string[] strLines = rtbProgramText.Lines;
            // The character index where line i starts, counted over the lines themselves: a
            // wrapped line is one line here but several display lines in the editor.
            int intLineStart = 0;
            for (int i = 0; i < strLines.Length; i++)
            {
                int intLineId = i + 1;
                if (SaveLinePicture(intLineStart, intLineId))
                    tblLines.Rows.Add(new object[] { intLineId.ToString(), "Image", "" });
                else if (strLines[i].Trim() == "")
                    tblLines.Rows.Add(new object[] { intLineId.ToString(), "Empty", "" });
                else
                    tblLines.Rows.Add(new object[] { intLineId.ToString(), "Text", strLines[i] });
                intLineStart += strLines[i].Length + 1;
            }
            dsContent.AcceptChanges();

            FileStream fs = new FileStream(strFilePath, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.Unicode);
            try
            {
                writer.Formatting = System.Xml.Formatting.Indented;
                dsContent.WriteXml(writer, XmlWriteMode.WriteSchema);
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// A line that starts with an embedded picture is an Image line. The picture is copied
        /// out through the clipboard and saved as a jpg where GenerateImageFilePath points.
        /// </summary>
        private bool SaveLinePicture(int intLineStart, int intLineId)
        {
            rtbProgramText.Select(intLineStart, 1);
            if ((rtbProgramText.SelectionType & RichTextBoxSelectionTypes.Object) == 0)
                return false;

            rtbProgramText.Copy();
            Image img = Clipboard.GetImage();
            if (img == null)
                return false;

            string strImagePath = Utility.GenerateImageFilePath(intProgramId, intLineId, isMainProgram);
            img.Save(strImagePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Jpeg);
            img.Dispose();
            return true;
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblLines = new System.Windows.Forms.Label();
            this.rtbProgramText = new DralaRix.classes.MyRTB();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(30, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(60, 12);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(400, 20);
            this.txtTitle.TabIndex = 1;
            // 
            // lblLines
            // 
            this.lblLines.AutoSize = true;
            this.lblLines.Location = new System.Drawing.Point(12, 42);
            this.lblLines.Name = "lblLines";
            this.lblLines.Size = new System.Drawing.Size(300, 13);
            this.lblLines.TabIndex = 2;
            this.lblLines.Text = "One affirmation a line. Paste a picture with Ctrl+V.";
            // 
            // rtbProgramText
            // 
            this.rtbProgramText.Location = new System.Drawing.Point(12, 60);
            this.rtbProgramText.Name = "rtbProgramText";
            this.rtbProgramText.Size = new System.Drawing.Size(448, 240);
            this.rtbProgramText.TabIndex = 3;
            this.rtbProgramText.Text = "";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(304, 310);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(385, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EditProgram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 345);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblLines);
            this.Controls.Add(this.rtbProgramText);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditProgram";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Program";
            this.Load += new System.EventHandler(this.EditProgram_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
