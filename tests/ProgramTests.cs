/*
 * Exercises the main window's program list and the screensaver program list, using their own click
 * handlers and the EditProgram dialog. The tests then read the saved program XML back. Edit builds
 * the dialog callback that types a title and lines and saves. Select picks a grid row the way a
 * user click would. ReadContent turns a program file into "Id:Type:Content" strings, so that whole
 * files can be compared in one assertion. Further tests cover the fallback to default programs
 * when programs.xml is missing, and how the next program id is chosen.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaRix.classes;
using Xunit;

namespace DralaRix.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Reads the first table of the XML file, for example a row with Id 2, Type Empty and no
        /// content becomes "2:Empty:".
        /// </summary>
        static string[] ReadContent(string file)
        {
            var ds = new DataSet();
            ds.ReadXml(file);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["Id"] + ":" + r["Type"] + ":" + r["Content"]).ToArray();
        }

        /// <summary>Fills EditProgram as a user would (title and lines) and saves it.</summary>
        static Action<Form> Edit(string title, string text, Action<EditProgram> check = null) => f =>
        {
            // Forms that are not EditProgram are ignored. The check runs before the fields are
            // overwritten, so it sees what the editor loaded.
            if (!(f is EditProgram editor)) return;
            check?.Invoke(editor);
            Ui.Get<TextBox>(editor, "txtTitle").Text = title;
            Ui.Get<RichTextBox>(editor, "rtbProgramText").Text = text;
            Ui.Click(editor, "btnSave_Click");
        };

        static void Select(Form form, string title)
        {
            var grid = Ui.Get<DataGridView>(form, "dgvPrograms");
            // First throws if no row has that title. Titles are compared exactly.
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => (string) r.Cells["Title"].Value == title);
            grid.CurrentCell = row.Cells["Title"];
            // Setting CurrentCell does not raise CellClick, so the handler is called directly with
            // the row's index.
            Ui.Call(form, "dgvPrograms_CellClick", grid, new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, row.Index));
        }

        [Fact]
        public void TheProgramsTabCreatesEditsAndDeletesAProgram()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                string file = Path.Combine(Ui.Data, "programs", "3", "3.xml");

                using (var dialogs = new Dialogs())
                {
                    Ui.Click(window, "btnEditProgram_Click");
                    // Edit with nothing selected stops at this message and opens no editor.
                    Assert.Equal("Please choose a program first.", dialogs.Messages.Single());
                }

                // The blank line between the two lines is saved as an Empty row, and the trailing
                // blank lines add no row. The text therefore yields three rows: Text, Empty, Text.
                using (var dialogs = new Dialogs(Edit("Focus", "I focus.\n\nI finish.\n\n")))
                {
                    Ui.Click(window, "btnNewProgram_Click");
                    Assert.Equal("Program Saved", dialogs.Messages.Single());
                }
                // The new program gets its own folder and file named 3, next to the two programs
                // already there.
                Assert.Equal(new[] { "1:Text:I focus.", "2:Empty:", "3:Text:I finish." }, ReadContent(file));

                Select(window, "Focus");
                string shown = null;
                using (var dialogs = new Dialogs(Edit("Focus", "I focus.\n\nI finish today.",
                    e => shown = Ui.Get<TextBox>(e, "txtTitle").Text + "|" + string.Join("|", Ui.Get<RichTextBox>(e, "rtbProgramText").Lines))))
                {
                    Ui.Click(window, "btnEditProgram_Click");
                    Assert.Equal("Program Saved", dialogs.Messages.Single());
                }
                // The Empty row comes back as a blank line, and the editor shows the stored text,
                // not the edited one.
                Assert.Equal("Focus|I focus.||I finish.", shown);
                Assert.Equal(new[] { "1:Text:I focus.", "2:Empty:", "3:Text:I finish today." }, ReadContent(file));

                // Calm's picture line enters the editor without an error dialog first.
                Select(window, "Calm");
                // An exception thrown in a UI handler goes to Application.ThreadException;
                // catching it here turns any error while the editor opens into a test failure.
                Exception error = null;
                System.Threading.ThreadExceptionEventHandler report = (s, e) => error = e.Exception;
                Application.ThreadException += report;
                // Cancelling the editor saves nothing. Exactly one form must open, meaning no
                // error dialog comes first.
                using (var dialogs = new Dialogs(f => f.DialogResult = DialogResult.Cancel))
                {
                    Ui.Click(window, "btnEditProgram_Click");
                    Assert.Single(dialogs.Forms);
                }
                Application.ThreadException -= report;
                Assert.Null(error);

                Select(window, "Focus");
                using (var dialogs = new Dialogs())
                {
                    Ui.Click(window, "btnDeleteProgram_Click");
                    // Deletion asks first and then confirms, naming the program in quotes both
                    // times.
                    Assert.Equal(new[] { "Are you sure you want to delete the Program \"Focus\"?", "Program \"Focus\" has been deleted." }, dialogs.Messages);
                }
                // The program's whole folder is removed, not only its XML file.
                Assert.False(Directory.Exists(Path.GetDirectoryName(file)));
                Assert.DoesNotContain("Focus", Ui.Get<DataGridView>(window, "dgvPrograms").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Title"].Value));
            });
        }
    
        [Fact]
        public void ScreensaverProgramsAreConfiguredInTheirOwnFolder()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                var window = Ui.Open();
                string folder = Path.Combine(Ui.Data, "screensaver", "programs");

                var list = new SSPrograms();
                list.Show();
                using (var dialogs = new Dialogs(Edit("Sleep", "I rest.\nI sleep well.")))
                {
                    Ui.Click(list, "btnNewProgram_Click");
                    Assert.Equal("Screensaver program created.", dialogs.Messages.Single());
                }
                // The new screensaver program is numbered 2 and written to its own folder under
                // screensaver/programs.
                Assert.Equal(new[] { "1:Text:I rest.", "2:Text:I sleep well." }, ReadContent(Path.Combine(folder, "2", "2.xml")));

                Select(list, "Sleep");
                string shown = null;
                using (var dialogs = new Dialogs(Edit("Sleep", "I rest.\nI sleep deeply.",
                    e => shown = string.Join("|", Ui.Get<RichTextBox>(e, "rtbProgramText").Lines))))
                {
                    Ui.Click(list, "btnEditProgram_Click");
                    Assert.Equal("Screensaver program updated.", dialogs.Messages.Single());
                }
                // The editor shows the saved lines joined with "|", before the edit replaces them.
                Assert.Equal("I rest.|I sleep well.", shown);
                Assert.Equal(new[] { "1:Text:I rest.", "2:Text:I sleep deeply." }, ReadContent(Path.Combine(folder, "2", "2.xml")));
                list.Close();

                // Configure, untick Relaxation, OK: only the ticked program stays runnable.
                using (var dialogs = new Dialogs(f =>
                {
                    if (!(f is SSPrograms ss)) return;
                    var grid = Ui.Get<DataGridView>(ss, "dgvPrograms");
                    // Only the Relaxation tick box is cleared, and OK stores the selection that
                    // the runnable list then reflects.
                    grid.Rows.Cast<DataGridViewRow>().First(r => (string) r.Cells["Title"].Value == "Relaxation").Cells["colChkRun"].Value = false;
                    Ui.Click(ss, "btnOK_Click");
                }))
                {
                    Ui.Click(window, "btnConfigure_Click");
                    Assert.Single(dialogs.Forms);
                }
                // GetRunnablePrograms(false) returns the screensaver list, so only "2" remains.
                Assert.Equal(new[] { "2" }, new Programs().GetRunnablePrograms(false).Tables[0].Rows.Cast<DataRow>().Select(r => r["Id"]));

                // Deleting every program leaves an empty list, whose header can still be clicked.
                list = new SSPrograms();
                list.Show();
                foreach (var title in new[] { "Relaxation", "Sleep" })
                {
                    Select(list, title);
                    using (new Dialogs()) Ui.Click(list, "btnDeleteProgram_Click");
                }
                var empty = Ui.Get<DataGridView>(list, "dgvPrograms");
                Assert.Equal(0, empty.Rows.Count);
                // Row index -1 is the header row. Clicking it on an empty grid must not throw.
                Ui.Call(list, "dgvPrograms_CellClick", empty, new DataGridViewCellEventArgs(2, -1));
                // OK keeps the empty list, and the screensaver then has no line to show.
                using (var dialogs = new Dialogs())
                {
                    Ui.Click(list, "btnOK_Click");
                    // With no programs left, GetProgramsToRun(1, false) returns a table with no
                    // rows, and no message is shown.
                    Assert.Empty(new Programs().GetProgramsToRun(1, false).Tables[0].Rows);
                    Assert.Empty(dialogs.Messages);
                }
            });
        }

        [Fact]
        public void AMissingProgramsFileGivesTheDefaults()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: true);
                Ui.Open();
                File.Delete(Path.Combine(Ui.Data, "programs", "programs.xml"));
                using (var dialogs = new Dialogs())
                {
                    var programs = new Programs().GetPrograms(true);
                    // Reading with programs.xml deleted shows one message and returns the two
                    // default programs in this order.
                    Assert.StartsWith("Loading failed for programs. Reverting to default.", dialogs.Messages.Single());
                    Assert.Equal(new[] { "Confidence", "Calm" }, programs.Tables[0].Rows.Cast<DataRow>().Select(r => r["Title"]));
                }
            });
        }

        [Fact]
        public void TheNextProgramIdIsOneMoreThanTheLargest()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: false);
                Ui.Open();
                var programs = new Programs();
                var ds = new DataSet();
                // A new DataSet with an Id column and no rows gives 1.
                ds.Tables.Add().Columns.Add("Id");
                Assert.Equal(1, programs.GetNextProgramId(ds));
                foreach (var id in new[] { "1", "7", "4" }) ds.Tables[0].Rows.Add(id);
                // The result is the largest id plus one: 7 + 1 = 8, not the row count plus one,
                // which would give 4.
                Assert.Equal(8, programs.GetNextProgramId(ds));
                // The fresh data gives 3 for the main list and 2 for the screensaver list.
                Assert.Equal(3, programs.GetNextProgramId(true));
                Assert.Equal(2, programs.GetNextProgramId(false));
            });
        }
    }
}
