/*
 * Checks the OpenIOC file format of a directory by running ioctool.exe from the application
 * folder, and streams the tool's output into a read-only text box. When the form is shown,
 * checkformat runs and the counts in its last output line are parsed. Any failures show an error
 * and keep the window open. Out-of-date files prompt for conversion, otherwise the dialog closes.
 * Conversion first copies the directory's files into a fresh backup folder, then runs convert from
 * that backup back into the original directory.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IndicatorEditor
{
    public class IocVersionManagerDialog : Form
    {
        private delegate void UpdateConsoleWindowDelegate(string message);
        private delegate void UpdateStatusBarDelegate(string message);

        /// <summary>
        /// Counts parsed from the tool's summary line. The caller reads them through the public
        /// properties after the dialog closes.
        /// </summary>
        private string pathToIoctool;
        private int totalIndicators;
        private int failedIndicators;
        private int incorrectIndicators;
        private string targetDir;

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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.MaxLength = 100000;
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(770, 237);
            this.textBox1.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 240);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(770, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // IocVersionManagerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 262);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.textBox1);
            this.Name = "IocVersionManagerDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IOC File Format Detection and Conversion";
            this.Load += new System.EventHandler(this.IocVersionManagerDialog_Load);
            this.Shown += new System.EventHandler(this.IocVersionManagerDialog_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

        public int TotalIndicators
        {
            get { return totalIndicators; }
        }

        public int FailedIndicators
        {
            get { return failedIndicators; }
        }

        public int IncorrectIndicators
        {
            get { return incorrectIndicators; }
        }

        /// <summary>
        /// The tool is always looked up next to the running executable, regardless of the current
        /// directory.
        /// </summary>
        public IocVersionManagerDialog(string path)
        {
            pathToIoctool = Path.Combine(Application.StartupPath, "ioctool.exe");
            targetDir = path;

            InitializeComponent();
        }

        private bool CheckForIoctool()
        {
            return File.Exists(pathToIoctool);
        }

        /// <summary>
        /// Quotes one value for the Windows command-line parser. Backslashes are doubled only when
        /// they come before a quote or the closing quote. For example, a"b becomes "a\"b", and
        /// C:\dir\ becomes "C:\dir\\" so that the final quote is not escaped. Null gives "", an
        /// empty argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Reads standard output line by line on the calling thread until ReadLine returns null at
        /// end of stream. Application.DoEvents lets the window repaint between lines. Only standard
        /// output is redirected, and the lines come back in order.
        /// </summary>
        private List<string> RunProcessGetOutputString(string app, string args, string status_message)
        {
            Process proc = new Process();

            proc.StartInfo.FileName = app;
            proc.StartInfo.Arguments = args;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            UpdateStatusBar(status_message);
            proc.Start();

            List<string> output = new List<string>();
            while (true)
            {
                string line = proc.StandardOutput.ReadLine();
                if (line == null)
                    break;
                output.Add(line);
                Application.DoEvents();
                UpdateTextBox(line);
                
            }
            return output;
        }

        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Data))
            {
                UpdateTextBox(e.Data);
            }            
        }

        /// <summary>
        /// Calls from another thread are queued to the UI thread with BeginInvoke. On the UI
        /// thread, the text is appended directly.
        /// </summary>
        private void UpdateTextBox(string message)
        {
            if (textBox1.InvokeRequired)
            {
                UpdateConsoleWindowDelegate d = new UpdateConsoleWindowDelegate(UpdateTextBox);
                textBox1.BeginInvoke(d, new object[] { message });
            }
            else
            {
                textBox1.AppendText(message + Environment.NewLine);
            }
        }

        private void UpdateStatusBar(string message)
        {
            if (statusStrip1.InvokeRequired)
            {
                UpdateStatusBarDelegate d = new UpdateStatusBarDelegate(UpdateStatusBar);
                statusStrip1.BeginInvoke(d, new object[] { message });
            }
            else
            {
                toolStripStatusLabel1.Text = message;
            }
        }

        private void IocVersionManagerDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs in Shown rather than Load so the window is visible while the tool's output streams
        /// in. The counters start at zero, so output that fails to parse falls through to the final
        /// branch and closes the dialog.
        /// </summary>
        private void IocVersionManagerDialog_Shown(object sender, EventArgs e)
        {
            List<string> output = RunProcessGetOutputString(pathToIoctool, "checkformat -iocdir:" + QuoteArgument(targetDir), "Checking IOC File Versions");
            ProcessCheckformatOutput(output);
            if (this.FailedIndicators > 0)
            {
                MessageBox.Show("Some of the IOC files found in this directory appear to be invalid.  Please examine the IocTool output in this window to determine which files need to be fixed.", "File Format Invalid", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (this.IncorrectIndicators > 0)
            {
                DialogResult dlgResult = MessageBox.Show("Some of the IOC files found in this directory appear to be in an older format, would you like to convert to the new format? (a copy of the originals will be kept in a subdirectory named \"backup\")", "File Format Out-of-Date", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgResult == DialogResult.Yes)
                {
                    UpgradeIndicators();
                }
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Only the last line is examined. For example, "Checked 12 indicators (1 failed) and 3
        /// were not Unencapsulated OpenIOC format" sets the counts to 12, 1 and 3. A failed match
        /// has Length 0 and leaves the counters unchanged. A number too large for int makes
        /// int.Parse throw, and setting DialogResult to Abort then closes a modally shown dialog.
        /// </summary>
        private bool ProcessCheckformatOutput(List<string> output)
        {
            if ((output == null) || (output.Count == 0)) {
                return false;
            }

            string lastLine = output[output.Count - 1];
            Match match = Regex.Match(lastLine, @"Checked (\d+) indicators \((\d+) failed\) and (\d+) were not Unencapsulated OpenIOC format");
            if ((match.Length == 0) || (match.Groups.Count != 4)) return false;
            try 
            {
                totalIndicators = int.Parse(match.Groups[1].Value);
                failedIndicators = int.Parse(match.Groups[2].Value);
                incorrectIndicators = int.Parse(match.Groups[3].Value);
            }
            catch(Exception)
            {
                this.DialogResult = DialogResult.Abort;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same parsing as for checkformat, but for the convert summary, for example "Wrote 12
        /// indicators (0 failed) to ...". It updates only the total and failed counts. If the line
        /// does not match, failedIndicators keeps its checkformat value. That value is zero on this
        /// path, so the dialog closes.
        /// </summary>
        private bool ProcessConvertOutput(List<string> output)
        {
            if ((output == null) || (output.Count == 0)) {
                return false;
            }

            string lastLine = output[output.Count - 1];
            Match match = Regex.Match(lastLine, @"Wrote (\d+) indicators \((\d+) failed\) to .*");
            if ((match.Length == 0) || (match.Groups.Count != 3)) return false;
            try
            {
                totalIndicators = int.Parse(match.Groups[1].Value);
                failedIndicators = int.Parse(match.Groups[2].Value);
            }
            catch(Exception)
            {
                this.DialogResult = DialogResult.Abort;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Conversion runs only after a backup succeeds. It reads from the backup copy and writes
        /// into the original directory.
        /// </summary>
        private void UpgradeIndicators()
        {
            string backupdir = BackupIndicators();
            if (backupdir != null)
            {
                RunIoctoolConvert(backupdir);
            }
        }

        /// <summary>
        /// Uses "backup" if it is free, otherwise the first free name from backup2 to backup1000.
        /// If every name exists, backup1000 is reused, and File.Copy throws when a file is already
        /// there. Only top-level files are copied, never subdirectories. Any copy error shows a
        /// message and returns null, which stops the conversion.
        /// </summary>
        private string BackupIndicators()
        {
            string backupdir = Path.Combine(targetDir, "backup");
            if (Directory.Exists(backupdir))
            {
                for (int i = 2; i < 1001; ++i)
                {
                    backupdir = Path.Combine(targetDir, "backup" + i.ToString());
                    if (!Directory.Exists(backupdir)) break;
                }
            }

            try
            {
                Directory.CreateDirectory(backupdir);
                string[] filenames = Directory.GetFiles(targetDir);
                foreach (string file in filenames)
                {
                    string filename = Path.GetFileName(file);
                    string newlocation = Path.Combine(backupdir, filename);
                    File.Copy(file, newlocation);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("There were errors attempting to backup the IOC files to the directory \"" + backupdir + "\". Please ensure you have appropriate permissions to manage files in this location.", "Error Backing Up IOC Files", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return backupdir;
        }

        private void RunIoctoolConvert(string backupdir)
        {
            List<string> output = RunProcessGetOutputString(pathToIoctool, "convert -iocdir:" + QuoteArgument(backupdir) + " -outdir:" + QuoteArgument(targetDir), "Converting IOCs...");
            ProcessConvertOutput(output);
            // On success the dialog closes. Otherwise it stays open so the user can read the
            // errors in the output window.
            if (this.FailedIndicators == 0)
            {
                this.Close();
            }
            else
            {
                MessageBox.Show("There were errors converting some or all of the IOC files. Please review the errors in the output window and close it when finished.", "Error Converting IOC Files", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
