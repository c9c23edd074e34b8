/*
 * A single-line dialog whose text box content is read and written through Value, with "comment" as
 * its Type. Save closes with OK only when some text was typed, and pressing Enter in the box runs
 * that same check.
 */
using System;
using System.Windows.Forms;

namespace IndicatorEditor
{
    public partial class AddCommentDialog : ReferenceEditorDialog
    {
        public override string Value
        {
            get { return commentTextBox.Text; }
            set { commentTextBox.Text = value; }
        }

        public override string Type
        {
            get { return "comment"; }
        }

        public AddCommentDialog()
        {
            InitializeComponent();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (commentTextBox.Text == "")
            {
                MessageBox.Show(this, "No comment entered", "Nothing entered", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void commentTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is a carriage return, so Enter goes through the same empty-text check
            // as clicking Save.
            if (e.KeyChar.Equals((char)13))
                saveBtn.PerformClick();
        }
    }
}
