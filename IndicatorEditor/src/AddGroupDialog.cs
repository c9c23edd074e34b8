/*
 * A small modal form that asks for a group name, typed or picked from a list of existing groups,
 * and hands it back through Value. Callers fill the list through the constructor or SetGroups,
 * show the dialog, and read Value only when it closes with DialogResult.OK; the Cancel button and
 * Escape close it with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IndicatorEditor
{
	public class AddGroupDialog : ReferenceEditorDialog
	{
		private IContainer components;
		private ComboBox addGroupComboBox;
		private Label label1;
		private Button groupSaveButton;
        private Button cancelBtn;

        /// <summary>
        /// Reads and writes the combo box text, which also holds the chosen item's name once one is
        /// selected from the list.
        /// </summary>
        public override string Value
        {
            set
            {
                addGroupComboBox.Text = value;
            }

            get
            {
                return addGroupComboBox.Text;
            }
        }

        public override string Type
        {
            get
            {
                return "group";
            }
        }

		public AddGroupDialog()
		{
			InitializeComponent();
		}

		public AddGroupDialog(IEnumerable<string> groups)
		{
			InitializeComponent();
			foreach (string name in groups)
			{
				addGroupComboBox.Items.Add(name);
			}
		}

		/// <summary>
		/// Appends to the items already listed without clearing them, so calling it twice lists
		/// each name twice.
		/// </summary>
		public void SetGroups(IEnumerable<string> groups)
		{
			foreach (string name in groups)
			{
				addGroupComboBox.Items.Add(name);
			}
		}

		private void groupSaveButton_Click(object sender, EventArgs e)
		{
			// Blocks the save only when the box is empty and nothing is selected; any typed text,
			// even blanks, is accepted.
			if (addGroupComboBox.Text == "" && addGroupComboBox.SelectedItem == null)
			{
                MessageBox.Show(this, "No group entered", "Nothing entered", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void addGroupComboBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar.Equals('\r'))
			{
				// Pressing Enter in the box goes through the same check as clicking Save.
				groupSaveButton.PerformClick();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.addGroupComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupSaveButton = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // addGroupComboBox
            // 
            this.addGroupComboBox.FormattingEnabled = true;
            this.addGroupComboBox.Location = new System.Drawing.Point(91, 12);
            this.addGroupComboBox.Name = "addGroupComboBox";
            this.addGroupComboBox.Size = new System.Drawing.Size(199, 21);
            this.addGroupComboBox.TabIndex = 0;
            this.addGroupComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.addGroupComboBox_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Group Name: ";
            // 
            // groupSaveButton
            // 
            this.groupSaveButton.Location = new System.Drawing.Point(134, 39);
            this.groupSaveButton.Name = "groupSaveButton";
            this.groupSaveButton.Size = new System.Drawing.Size(75, 23);
            this.groupSaveButton.TabIndex = 1;
            this.groupSaveButton.Text = "Save";
            this.groupSaveButton.UseVisualStyleBackColor = true;
            this.groupSaveButton.Click += new System.EventHandler(this.groupSaveButton_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(215, 39);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // AddGroupDialog
            // 
            this.AcceptButton = this.groupSaveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(296, 70);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupSaveButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.addGroupComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddGroupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Group";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
