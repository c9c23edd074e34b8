/*
 * Edits the term files held by a TermsManager in two virtual-mode grids. The left grid lists each
 * file by name and description, and selecting a row makes that file currentTermFile, whose terms
 * fill the right grid plus one blank row for adding terms. Both grids read and write the model
 * directly through CellValueNeeded and CellValuePushed, so the grids hold no cell data of their
 * own. dirtyDocs keeps one flag per entry of termsManager.TermFiles at the same index, so adding
 * or deleting files must keep both lists aligned. Edits set the flag and restyle the row, and on
 * closing the user is asked once whether to save every flagged file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenIOC;
using System.IO;

namespace IndicatorEditor
{
    public partial class IocTermsEditor : Form
    {
        private TermsManager termsManager;
        private TermFile currentTermFile;
        /// <summary>
        /// True marks unsaved edits; SaveAllChanges and the closing prompt look only at these
        /// flags.
        /// </summary>
        private List<Boolean> dirtyDocs;

        private DataGridViewCellStyle cleanStyle;
        private DataGridViewCellStyle dirtyStyle;

        /// <summary>
        /// Index of the last selected file row, or -1 when none is selected; this code only writes
        /// it.
        /// </summary>
        private int previousSelectedRow = -1;

        public IocTermsEditor(TermsManager tm)
        {
            InitializeComponent();

            // The editor start in the IOCe folder, we want to open in the Application Startup folder
            // as that is where we save our terms files
            newFileDialog.InitialDirectory = Application.StartupPath;

            termsManager = tm;
            // The manager's file list must already be filled here, because the row count and the
            // starting flags are taken from it once.
            fileDataGridView.RowCount = termsManager.TermFiles.Count;
            dirtyDocs = new List<bool>();
            
            foreach(TermFile file in termsManager.TermFiles)
                dirtyDocs.Add(false);

            cleanStyle = fileDataGridView.DefaultCellStyle;
            // The bold khaki style is built on a copy of the default style, so changing its font
            // and colour leaves clean rows as they were.
            dirtyStyle = new DataGridViewCellStyle(cleanStyle);
            dirtyStyle.Font = new Font(cleanStyle.Font, FontStyle.Bold);
            dirtyStyle.BackColor = Color.Khaki;
        }

        /// <summary>
        /// Finds the current file's position to set its flag and paint its row; currentTermFile
        /// must be non-null and present in TermFiles, since IndexOf would otherwise give -1.
        /// </summary>
        private void MarkCurrentFileDirty()
        {
            int index = termsManager.TermFiles.IndexOf(currentTermFile);
            dirtyDocs[index] = true;
            fileDataGridView.Invalidate();
            foreach (DataGridViewCell cell in fileDataGridView.Rows[index].Cells)
                cell.Style = dirtyStyle;
        }

        #region TermFile (left hand) DataGrid events
        private void fileDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            TermFile termFile = termsManager.TermFiles[e.RowIndex];
            // Column 0 shows the file name without folder or extension, so a file saved as
            // "network.iocterms" shows "network".
            if (e.ColumnIndex == 0)
                e.Value = Path.GetFileNameWithoutExtension(termFile.Filename);
            else if (e.ColumnIndex == 1)
                e.Value = termFile.Terms.Description;
        }

        private void fileDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // With no file selected, the term grid is emptied and its add row is turned off, so no
            // push can arrive without a file to receive it.
            if (fileDataGridView.SelectedRows.Count == 0)
            {
                currentTermFile = null;
                termDataGridView.AllowUserToAddRows = false;
                termDataGridView.RowCount = 0;
                termDataGridView.Refresh();
                previousSelectedRow = -1;
            }
            else
            {
                currentTermFile = termsManager.TermFiles[fileDataGridView.SelectedRows[0].Index];
                termDataGridView.AllowUserToAddRows = true;
                // The row count is the term count plus one, and the last row is the grid's add
                // row; a file with no terms shows only that row.
                if (currentTermFile.Terms.Terms.Count == 0)
                {
                    termDataGridView.RowCount = 1;
                }
                else
                {
                    termDataGridView.RowCount = currentTermFile.Terms.Terms.Count + 1;
                }
                termDataGridView.Invalidate();
                previousSelectedRow = fileDataGridView.SelectedRows[0].Index;
            }
        }
        #endregion

        #region IocTerms (right hand) DataGrid events
        private void termDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Rows at or past the term count are the blank add row, so they show empty text
            // instead of indexing past the end of the list.
            if (e.RowIndex >= currentTermFile.Terms.Terms.Count)
            {
                e.Value = "";
                return;
            }

            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = currentTermFile.Terms.Terms[e.RowIndex].Title;
                    break;
                case 1:
                    e.Value = currentTermFile.Terms.Terms[e.RowIndex].Text;
                    break;
                case 2:
                    e.Value = currentTermFile.Terms.Terms[e.RowIndex].DisplayType;
                    break;
                case 3:
                    e.Value = currentTermFile.Terms.Terms[e.RowIndex].XsType;
                    break;
                case 4:
                    e.Value = currentTermFile.Terms.Terms[e.RowIndex].TermSource;
                    break;
                default:
                    return;
            }
        }

        private void termDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // we handle everything in termDataGridView_CellValuePushed, but .NET does have an uncatchable
            // NullPointerException if we don't have this empty handler for CellValueChanges
        }

        private void termDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // A row index of -1 carries no term, so it is ignored.
            if (e.RowIndex == -1)
                return;

            Quarizo.Model.IocTerm term; 
            // A push into the row just past the last term is the first edit in the add row; a
            // blank term is appended so that the other columns of that row find it at the same
            // index. For example, with 3 terms, an edit in row 3 creates the fourth term.
            if (e.RowIndex == currentTermFile.Terms.Terms.Count)
            {
                term = new Quarizo.Model.IocTerm();
                currentTermFile.Terms.Terms.Add(term);
            }
            else
            {
                term = currentTermFile.Terms.Terms[e.RowIndex];
            }

            // The column order matches the grid's columns: Title, Path (stored as Text), Data
            // Type, XML Data Type and Source, and each value is cast to string.
            switch (e.ColumnIndex)
            {
                case 0:     //Title
                    term.Title = (string)e.Value;
                    break;
                case 1:     //Path
                    term.Text = (string)e.Value;
                    break;
                case 2:     //Data Type is editable
                    term.DisplayType = (string)e.Value;
                    break;
                case 3:     //XML Data Type is editable
                    term.XsType = (string)e.Value;
                    break;
                case 4:     // Source is editable
                    term.TermSource = (string)e.Value;
                    break;
            }
            // Every push marks the file dirty, with no check that the value actually changed.
            MarkCurrentFileDirty();
        }

        private void termDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {}

        private void termDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {}

        #region Context Menu Handling

        private void deleteTermToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected terms are collected before any removal, because each removal shifts the
            // row indices still to be read; the index check skips the add row.
            List<Quarizo.Model.IocTerm> list = new List<Quarizo.Model.IocTerm>();
            foreach (DataGridViewRow row in termDataGridView.SelectedRows)
            {
                if (row.Index < currentTermFile.Terms.Terms.Count)
                    list.Add(currentTermFile.Terms.Terms[row.Index]);
            }

            foreach (Quarizo.Model.IocTerm term in list)
            {
                currentTermFile.Terms.Terms.Remove(term);
                MarkCurrentFileDirty();
                // Each removed term drops one grid row, keeping the row count at the term count
                // plus the add row.
                termDataGridView.RowCount -= 1;
            }
            termDataGridView.Invalidate();
        }

        /// <summary>
        /// The delete entry is enabled only when rows are selected, and its label becomes plural
        /// when more than one row is.
        /// </summary>
        private void termDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // set the context menu delete action
            // if nothing is selected, no point in deleting
            if (termDataGridView.SelectedRows.Count == 0)
            {
                deleteTermToolStripMenuItem.Text = "Delete Term";
                deleteTermToolStripMenuItem.Enabled = false;
            }
            else if (termDataGridView.SelectedRows.Count == 1)
            {
                deleteTermToolStripMenuItem.Text = "Delete Term";
                deleteTermToolStripMenuItem.Enabled = true;
            }
            else
            {
                deleteTermToolStripMenuItem.Text = "Delete Terms";
                deleteTermToolStripMenuItem.Enabled = true;
            }
        }
        #endregion
        
        #endregion

        private void IocTermsEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            int numDirty = 0;
            foreach (Boolean b in dirtyDocs)
                if (b) numDirty++;

            if (numDirty > 0)
            {
                string message;
                if (numDirty == 1)
                {
                    message = "An IOC Term set was changed, would you like to save the changes to disk?";
                }
                else
                {
                    message = numDirty.ToString() + " IOC Term sets were changed, would you like to save the changes to disk?";
                }

                DialogResult result = MessageBox.Show(message, "Unsaved Changes Detected",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Only Yes saves; No closes without saving, and the prompt gives no way to cancel
                // the close.
                if (result == DialogResult.Yes)
                    SaveAllChanges();
            }
        }

        /// <summary>
        /// Files are saved by index, which relies on dirtyDocs lining up with TermFiles; the flags
        /// stay set afterwards.
        /// </summary>
        private void SaveAllChanges()
        {
            for (int i = 0; i < dirtyDocs.Count; i++)
            {
                if (dirtyDocs[i])
                    termsManager.SaveChanges(termsManager.TermFiles[i]);
            }
        }

        #region Create/Delete IOC Term file event handlers
        private void createFileBtn_Click(object sender, EventArgs e)
        {
            DialogResult result = newFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The new row and its flag are added at the end, to match a file placed last in
                // TermFiles; the flag starts true so the new file is offered for saving when the
                // form closes.
                termsManager.NewTermsFileAtPath(newFileDialog.FileName);
                fileDataGridView.RowCount += 1;
                dirtyDocs.Add(true);
            }
        }

        private void fileDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Only the description column takes edits; pushes to the header and to the name column
            // are ignored.
            if (e.RowIndex == -1 ||
                e.ColumnIndex == 0) // "Name" column is read-only
                return;

            if (e.ColumnIndex == 1)     // description column
            {
                termsManager.TermFiles[e.RowIndex].Terms.Description = (string)e.Value;
                // The row index is used directly, not MarkCurrentFileDirty, because the edited row
                // need not be the file in currentTermFile.
                dirtyDocs[e.RowIndex] = true;
                foreach (DataGridViewCell cell in fileDataGridView.Rows[e.RowIndex].Cells)
                    cell.Style = dirtyStyle;
            }
        }

        private void addFileBtn_Click(object sender, EventArgs e)
        {
            DialogResult result = addExistingFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                string filename;
                try
                {
                    // The chosen file is copied into the startup folder under its own name and the
                    // copy is what gets loaded. If the copy fails, for instance because a file of
                    // that name already exists there, the method returns with no row added.
                    filename = Path.Combine(Application.StartupPath, Path.GetFileName(addExistingFileDialog.FileName));
                    File.Copy(addExistingFileDialog.FileName, filename);
                }
                catch (Exception)
                {
                    return;
                }
                
                termsManager.LoadTermsFile(filename);
                fileDataGridView.RowCount += 1;
                // The loaded copy matches what is on disk, so its flag starts clean.
                dirtyDocs.Add(false);
            }
        }

        private void deleteFileBtn_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you wish to delete the selected file(s)?",
                "Confirm File Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            
            if (result == DialogResult.Yes)
            {
                List<string> filenamesToDelete = new List<string>();

                List<TermFile> termFilesToDelete = new List<TermFile>();
                List<int> deletedRowIndices = new List<int>();
                TermFile file;
                // Row indices, names and TermFile objects are all gathered before anything is
                // removed, because removals shift the indices.
                foreach (DataGridViewRow row in fileDataGridView.SelectedRows)
                {
                    file = termsManager.TermFiles[row.Index];
                    deletedRowIndices.Add(row.Index);
                    filenamesToDelete.Add(file.Filename);
                    termFilesToDelete.Add(file);
                }

                // Flags are removed from the highest index down, so earlier removals do not move
                // the later ones; deleting rows 1 and 3 removes flag 3 and then flag 1.
                deletedRowIndices.Sort();
                deletedRowIndices.Reverse();
                foreach(int index in deletedRowIndices)
                    dirtyDocs.RemoveAt(index);

                foreach (TermFile file2 in termFilesToDelete)
                {
                    // Files are removed from the manager by reference, and the grid shrinks by one
                    // row for each.
                    termsManager.TermFiles.Remove(file2);
                    fileDataGridView.RowCount -= 1;
                }

                // Disk deletion comes last, and any failure is ignored so the remaining files are
                // still attempted.
                foreach (string filename in filenamesToDelete)
                {
                    try { File.Delete(filename); }
                    catch (Exception) { }
                }
            }
            // The grid is redrawn even when the user answers No.
            fileDataGridView.Invalidate();
        }
        #endregion

        private void termDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewColumn column = termDataGridView.Columns[e.ColumnIndex];
            return;
        }
    }
}
