/*
 * Keeps the Controller's indicators in a window: the Controller calls the callbacks wired in the
 * constructor, and they keep the indicators list, indicatorTreeView and the status count in step.
 * Selecting an indicator node redraws definitionTreeView with its links and its nested indicators
 * and items; selecting one of those nodes puts a property object in the grid, and edits to an
 * item's Content and Comment are copied back into the item. Menu commands act on the selected
 * indicator through withSelectedIndicator and IndicatorHelper, and rebuild that indicator's nodes
 * after its groups change. indicatorFiles and openFolder decide where Save writes each indicator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using OpenIOC;
using Quarizo;
using Quarizo.Model;
using IndicatorEditor.Properties;

namespace IndicatorEditor
{
    /// <summary>
    /// The editor's main window. Indicators reach the tree only through the Controller's
    /// callbacks; the menus hand the selected indicator to the helpers, dialogs and commands.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Built with a server connection object and given this form's callbacks; Connect later
        /// swaps its Server for a new one.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Filled from every .iocterms file in the startup folder and handed to the terms editor.
        /// </summary>
        private TermsManager termsManager;
        /// <summary>
        /// Used for item titles and the Add Item menu; every use checks it for null first.
        /// </summary>
        private IndicatorTerms indicatorTerms;
        /// <summary>
        /// Supplies default conditions for new items; checked for null before use.
        /// </summary>
        private IndicatorTermSettings termSettings;

        /// <summary>
        /// The indicators the Controller has handed to the window, in the order it added them.
        /// </summary>
        private List<IndicatorOfCompromise> indicators = new List<IndicatorOfCompromise>();

        /// <summary>
        /// The file each indicator was opened from; indicators made here are saved as Id.ioc.
        /// </summary>
        private Dictionary<IndicatorOfCompromise, string> indicatorFiles = new Dictionary<IndicatorOfCompromise, string>();

        /// <summary>
        /// Null until Open Folder or Save picks a folder; Save writes every indicator into this
        /// folder.
        /// </summary>
        private string openFolder;

        public MainForm()
        {
            // The designer controls must exist before the lines below set their text and grid
            // sort.
            InitializeComponent();
            this.Text = Settings.Default.programLongName + " " + Settings.Default.programVersion;
            // Mono's categorized grid drops a property named like a category, here Content and
            // Comment, the two editable ones; the alphabetical grid shows them all.
            propertyGrid1.PropertySort = PropertySort.Alphabetical;
            // Only the host and user are restored; the password box starts empty.
            hostTextBox.Text = Settings.Default.serverHostname;
            userTextBox.Text = Settings.Default.serverUsername;

            // No connection is made until a server job runs.
            ServerInfo info = new ServerInfo();
            info.hostname = Settings.Default.serverHostname;
            info.username = Settings.Default.serverUsername;
            // This first connection has no password; Connect replaces it with one that carries the
            // typed password.
            controller = new Controller(new NetworkMirController(info));
            // Wired before any menu can run, so every change the Controller makes reaches the list
            // and both trees.
            controller.ClearIndicatorTree = clearIndicatorTree;
            controller.AddIndicator = addIndicator;
            controller.RemoveIndicator = removeIndicator;
            controller.UpdateIndicator = updateIndicator;
            controller.FinishedUpdatingIndicators = finishedUpdatingIndicators;
            controller.ClearFilterFields = clearFilterFields;
            controller.AddFilterField = addFilterField;
            controller.NumberIndicatorsFound = numberIndicatorsFound;

            // The terms files live in the startup folder, as the terms editor expects.
            termsManager = new TermsManager();
            foreach (string file in Directory.GetFiles(Application.StartupPath, "*.iocterms"))
                termsManager.LoadTermsFile(file);
            indicatorTerms = IndicatorTerms.FromFile(Path.Combine(Application.StartupPath, "IndicatorTerms.xml"));
            termSettings = IndicatorTermSettings.FromFile(Path.Combine(Application.StartupPath, "IndicatorTermSettings.xml"));
            // Reads indicatorTerms once, so it has to come after that file is loaded; the menu is
            // not rebuilt afterwards.
            buildAddItemMenu();
        }

        #region Controller callbacks
        /// <summary>
        /// indicatorFiles is left untouched here; Pull clears it itself before asking the
        /// Controller.
        /// </summary>
        private void clearIndicatorTree()
        {
            indicators.Clear();
            indicatorTreeView.Nodes.Clear();
            definitionTreeView.Nodes.Clear();
            propertyGrid1.SelectedObject = null;
            updateCount();
        }

        private void addIndicator(IndicatorOfCompromise ioc)
        {
            indicators.Add(ioc);
            addIndicatorNodes(ioc);
            updateCount();
        }

        /// <summary>
        /// The removed nodes may have been selected, so the panes are redrawn for whatever is
        /// selected now, or emptied when nothing is.
        /// </summary>
        private void removeIndicator(IndicatorOfCompromise ioc)
        {
            indicators.Remove(ioc);
            removeIndicatorNodes(ioc);
            showDefinition(selectedIndicator());
            updateCount();
        }

        /// <summary>
        /// Keeps the indicator's position in the list; before must be in the list, since IndexOf
        /// gives -1 otherwise and the indexer then throws.
        /// </summary>
        private void updateIndicator(IndicatorOfCompromise before, IndicatorOfCompromise after)
        {
            int index = indicators.IndexOf(before);
            indicators[index] = after;
            string file;
            // Moves the file mapping to the new object, so Save still writes it back to the file
            // it came from.
            if (indicatorFiles.TryGetValue(before, out file))
            {
                indicatorFiles.Remove(before);
                indicatorFiles[after] = file;
            }
            removeIndicatorNodes(before);
            // Selecting the new node raises AfterSelect, which redraws the definition for the
            // updated indicator.
            indicatorTreeView.SelectedNode = addIndicatorNodes(after);
        }

        /// <summary>
        /// Expanding and counting once after a batch avoids doing it for each indicator added.
        /// </summary>
        private void finishedUpdatingIndicators()
        {
            indicatorTreeView.ExpandAll();
            updateCount();
        }

        private void clearFilterFields()
        {
            filterComboBox.Items.Clear();
        }

        private void addFilterField(string filter)
        {
            filterComboBox.Items.Add(filter);
        }

        /// <summary>
        /// Goes to the message label, not the count label, which counts what the window holds.
        /// </summary>
        private void numberIndicatorsFound(int number)
        {
            messageStatusLabel.Text = number.ToString() + " indicators found";
        }
        #endregion

        #region Indicator tree
        /// <summary>
        /// Adds one node per group of the indicator, under the group's node, or one top-level
        /// node when it has no group. Returns the first node added.
        /// </summary>
        private TreeNode addIndicatorNodes(IndicatorOfCompromise ioc)
        {
            // Falls back to the Id when the short description is null or empty.
            string text = String.IsNullOrEmpty(ioc.ShortDescription) ? ioc.Id : ioc.ShortDescription;
            List<string> groups = IndicatorHelper.GetGroups(ioc);
            // An indicator with groups "a" and "b" gets two nodes, one under each group node, and
            // the node under "a" is returned.
            if (groups.Count == 0)
            {
                TreeNode node = indicatorTreeView.Nodes.Add(text);
                node.Tag = ioc;
                return node;
            }

            TreeNode first = null;
            foreach (string groupName in groups)
            {
                // Looks the group up by key; Add(groupName, groupName) sets the key, while
                // ungrouped indicator nodes are added by text only and have an empty key, so they
                // never match. Group nodes have no Tag.
                TreeNode groupNode = indicatorTreeView.Nodes[groupName];
                if (groupNode == null)
                    groupNode = indicatorTreeView.Nodes.Add(groupName, groupName);
                TreeNode node = groupNode.Nodes.Add(text);
                node.Tag = ioc;
                if (first == null)
                    first = node;
            }
            return first;
        }

        private void removeIndicatorNodes(IndicatorOfCompromise ioc)
        {
            foreach (TreeNode node in findIndicatorNodes(ioc))
            {
                TreeNode groupNode = node.Parent;
                node.Remove();
                // Drops a group node left with no indicators, so empty groups never stay in the
                // tree.
                if (groupNode != null && groupNode.Nodes.Count == 0)
                    groupNode.Remove();
            }
        }

        /// <summary>
        /// Searches only the top level and its direct children, which is the full depth
        /// addIndicatorNodes ever builds. Tag is compared by reference, so an equal but separate
        /// indicator object is not found.
        /// </summary>
        private List<TreeNode> findIndicatorNodes(IndicatorOfCompromise ioc)
        {
            List<TreeNode> found = new List<TreeNode>();
            foreach (TreeNode node in indicatorTreeView.Nodes)
            {
                if (node.Tag == ioc)
                    found.Add(node);
                foreach (TreeNode child in node.Nodes)
                    if (child.Tag == ioc)
                        found.Add(child);
            }
            return found;
        }

        /// <summary>
        /// Puts the indicator's nodes back under its current groups, after a group was added or
        /// removed.
        /// </summary>
        private void refreshIndicatorNodes(IndicatorOfCompromise ioc)
        {
            // addIndicatorNodes always returns a node, so the indicator stays selected and
            // AfterSelect redraws its definition.
            removeIndicatorNodes(ioc);
            indicatorTreeView.SelectedNode = addIndicatorNodes(ioc);
            indicatorTreeView.ExpandAll();
        }

        private void updateCount()
        {
            countStatusLabel.Text = indicators.Count.ToString() + " indicators";
        }

        /// <summary>
        /// Gives null both when nothing is selected and when a group node, which has no Tag, is
        /// selected.
        /// </summary>
        private IndicatorOfCompromise selectedIndicator()
        {
            if (indicatorTreeView.SelectedNode == null)
                return null;
            return indicatorTreeView.SelectedNode.Tag as IndicatorOfCompromise;
        }

        /// <summary>
        /// Runs the action on the selected indicator, or says that none is selected.
        /// </summary>
        private void withSelectedIndicator(Action<IndicatorOfCompromise> action)
        {
            // A selected group node counts as no selection, so these commands only act on
            // indicator nodes.
            IndicatorOfCompromise ioc = selectedIndicator();
            if (ioc == null)
            {
                MessageBox.Show(this, "Select an indicator first.", "No indicator selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            action(ioc);
        }

        private void indicatorTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A group node gives null here, which empties the definition tree and the grid.
            showDefinition(e.Node.Tag as IndicatorOfCompromise);
        }
        #endregion

        #region Definition tree and property grid
        private void showDefinition(IndicatorOfCompromise ioc)
        {
            // Cleared first so that a null or empty indicator leaves both panes blank.
            definitionTreeView.Nodes.Clear();
            propertyGrid1.SelectedObject = null;
            if (ioc == null)
                return;

            // Link nodes carry no Tag, so selecting one empties the property grid.
            if (ioc.Links != null)
                foreach (Link l in ioc.Links)
                    definitionTreeView.Nodes.Add(l.Relationship + ": " + l.Content);
            if (ioc.Definition != null)
                foreach (IocIndicator indicator in ioc.Definition)
                    definitionTreeView.Nodes.Add(indicatorNode(indicator));
            definitionTreeView.ExpandAll();
        }

        private TreeNode indicatorNode(IocIndicator indicator)
        {
            // The node shows the operator in upper case; its items come first, then its child
            // indicators, built by calling this method again.
            TreeNode node = new TreeNode(indicator.Operator.ToString().ToUpper());
            node.Tag = indicator;
            if (indicator.IndicatorItems != null)
            {
                foreach (IocIndicator.IndicatorItem item in indicator.IndicatorItems)
                {
                    TreeNode itemNode = new TreeNode(itemText(item));
                    itemNode.Tag = item;
                    node.Nodes.Add(itemNode);
                }
            }
            if (indicator.IocIndicators != null)
                foreach (IocIndicator child in indicator.IocIndicators)
                    node.Nodes.Add(indicatorNode(child));
            return node;
        }

        private string itemText(IocIndicator.IndicatorItem item)
        {
            // Missing parts become empty strings; with terms loaded, the search term is replaced
            // by the title LookupTitleFromTerm gives for it.
            string term = item.Context == null ? "" : item.Context.SearchTerm;
            if (indicatorTerms != null)
                term = indicatorTerms.LookupTitleFromTerm(term);
            string content = item.Content == null ? "" : item.Content.Content;
            // Term, condition and content are joined by single spaces into the node text.
            return term + " " + item.Condition + " " + content;
        }

        private void definitionTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's Tag type picks the grid object: an indicator gets its id and operator, an
            // item gets its fields, anything else gets nothing.
            IocIndicator indicator = e.Node.Tag as IocIndicator;
            IocIndicator.IndicatorItem item = e.Node.Tag as IocIndicator.IndicatorItem;
            if (indicator != null)
            {
                IndicatorProperty property = new IndicatorProperty();
                property.ID = indicator.UniqueIdentity;
                property.Operator = indicator.Operator.ToString().ToUpper();
                propertyGrid1.SelectedObject = property;
            }
            else if (item != null)
            {
                IndicatorItemProperty property = new IndicatorItemProperty();
                property.ID = item.UniqueIdentity;
                property.Condition = item.Condition;
                if (item.Context != null)
                {
                    property.Document = item.Context.Document;
                    property.Search = item.Context.SearchTerm;
                    property.ContextType = item.Context.Type;
                }
                if (item.Content != null)
                {
                    property.ContentType = item.Content.Type;
                    property.Content = item.Content.Content;
                    // Length is the content's character count as text, for example "3" for "abc"
                    // and "0" when the content is null.
                    property.Length = item.Content.Content == null ? "0" : item.Content.Content.Length.ToString();
                }
                property.Comment = item.Comment;
                propertyGrid1.SelectedObject = property;
            }
            else
            {
                propertyGrid1.SelectedObject = null;
            }
        }

        /// <summary>
        /// The two editable fields, Content and Comment, go back into the selected item.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            IndicatorItemProperty property = propertyGrid1.SelectedObject as IndicatorItemProperty;
            TreeNode node = definitionTreeView.SelectedNode;
            // Edits to an indicator's property object are ignored; only item nodes write back.
            if (property == null || node == null || !(node.Tag is IocIndicator.IndicatorItem))
                return;

            IocIndicator.IndicatorItem item = (IocIndicator.IndicatorItem)node.Tag;
            // An item without content gets one, so a typed Content always has a place to go.
            if (item.Content == null)
                item.Content = new IocIndicator.IndicatorItem.IndicatorItemContent();
            // Both fields are copied on every change, whichever one was edited.
            item.Content.Content = property.Content;
            item.Comment = property.Comment;
            // The node text is rebuilt so the tree shows the new content at once.
            node.Text = itemText(item);
        }
        #endregion

        #region File menu
        private void openFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog(this) != DialogResult.OK)
                return;

            // Stored before the version dialog so a later Save writes into this folder too.
            openFolder = folderBrowserDialog1.SelectedPath;
            // The format check offers to convert old-format files before they are read.
            using (IocVersionManagerDialog dialog = new IocVersionManagerDialog(openFolder))
                dialog.ShowDialog(this);

            List<string> unreadable = new List<string>();
            foreach (string file in Directory.GetFiles(openFolder, "*.ioc"))
            {
                // A null result marks an unreadable file; it is listed and the rest of the folder
                // is still loaded.
                IndicatorOfCompromise ioc = IndicatorHelper.FromFile(file);
                if (ioc == null)
                {
                    unreadable.Add(Path.GetFileName(file));
                    continue;
                }
                // Indicators the Controller already has are skipped, so opening the same folder
                // twice adds nothing and keeps the first file mapping.
                if (controller.IndicatorExists(ioc))
                    continue;
                // Only indicators actually added get a file entry.
                indicatorFiles[ioc] = file;
                controller.AddNewIndicator(ioc);
            }
            indicatorTreeView.ExpandAll();
            if (unreadable.Count > 0)
                MessageBox.Show(this, "These files could not be read:" + Environment.NewLine + String.Join(Environment.NewLine, unreadable.ToArray()), "Open Folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The Controller adds the new indicator through the callbacks; selecting one of its nodes
        /// shows its definition.
        /// </summary>
        private void newIndicatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IndicatorOfCompromise ioc = controller.AddNewIndicator();
            // If it shows under several groups, the last node found stays selected.
            foreach (TreeNode node in findIndicatorNodes(ioc))
                indicatorTreeView.SelectedNode = node;
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no folder open, Save asks for one and stops if the user cancels.
            if (openFolder == null)
            {
                if (folderBrowserDialog1.ShowDialog(this) != DialogResult.OK)
                    return;
                openFolder = folderBrowserDialog1.SelectedPath;
            }

            int saved = 0;
            List<string> failed = new List<string>();
            foreach (IndicatorOfCompromise ioc in indicators)
            {
                string file;
                // Indicators with no file, or whose file is outside the open folder, go to Id.ioc
                // in it. For example, one read from folder A is saved to B as its Id plus ".ioc"
                // when B is open. The folders are compared as plain strings.
                if (!indicatorFiles.TryGetValue(ioc, out file) || Path.GetDirectoryName(file) != openFolder)
                    file = Path.Combine(openFolder, ioc.Id + ".ioc");
                if (IndicatorHelper.ToFile(ioc, file))
                {
                    // The mapping is updated only on success, so the next Save uses the new file.
                    indicatorFiles[ioc] = file;
                    saved++;
                }
                else
                {
                    failed.Add(file);
                }
            }
            messageStatusLabel.Text = saved.ToString() + " indicators saved to " + openFolder;
            if (failed.Count > 0)
                MessageBox.Show(this, "These files could not be written:" + Environment.NewLine + String.Join(Environment.NewLine, failed.ToArray()), "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Save names unmapped indicators by Id, so the copy with its new id is written to its own
        /// file.
        /// </summary>
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                IndicatorOfCompromise copy = IndicatorHelper.DuplicateIOC(ioc);
                // The copy is a separate indicator, so it gets its own id.
                copy.Id = Guid.NewGuid().ToString();
                controller.AddNewIndicator(copy);
                // Rebuilds the copy's nodes and selects the first one, so the copy becomes the
                // selection.
                refreshIndicatorNodes(copy);
            });
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Defaults to every loaded indicator; with one selected, Yes narrows to it, No keeps
            // all and Cancel stops.
            List<IndicatorOfCompromise> iocs = new List<IndicatorOfCompromise>(indicators);
            IndicatorOfCompromise ioc = selectedIndicator();
            if (ioc != null)
            {
                DialogResult which = MessageBox.Show(this, "Export only the selected indicator? (No exports all of them)", "Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (which == DialogResult.Cancel)
                    return;
                if (which == DialogResult.Yes)
                    iocs = new List<IndicatorOfCompromise>(new IndicatorOfCompromise[] { ioc });
            }
            // The stylesheet is asked for first; cancelling it skips the output dialog and
            // cancelling either one ends the export.
            if (stylesheetFileDialog.ShowDialog(this) != DialogResult.OK || exportFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            XsltIndicatorOfCompromiseExportCommand command = new XsltIndicatorOfCompromiseExportCommand();
            command.Settings = new NameValueCollection();
            command.IocsToExport = iocs;
            command.XsltPath = stylesheetFileDialog.FileName;
            // The output file is opened before the command runs, so it is created even when the
            // export fails; disposing the writer flushes what was written.
            using (StreamWriter writer = new StreamWriter(exportFileDialog.FileName))
            {
                command.OutputStream = writer;
                command.CheckRequirements();
                command.Run();
            }
            // Failure is read from the command's Exception property after the writer is closed.
            if (command.Exception != null)
                MessageBox.Show(this, command.Exception.Message, "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                messageStatusLabel.Text = iocs.Count.ToString() + " indicators exported to " + exportFileDialog.FileName;
        }

        private void importCsvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (importFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            IocFileImportCsvCommand command = new IocFileImportCsvCommand();
            command.Path = importFileDialog.FileName;
            // The CSV's first row is taken as column names, not as data.
            command.FirstRowContainsColumnNames = true;
            command.CheckRequirements();
            command.Run();
            if (command.Exception != null)
            {
                MessageBox.Show(this, command.Exception.Message, "Import Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only the row count of the returned table is shown in the status bar.
            DataTable table = (DataTable)command.Result;
            messageStatusLabel.Text = table.Rows.Count.ToString() + " rows read from " + importFileDialog.FileName;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Edit menu
        private void addGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                // The dialog is given the group names the Controller reports; its Type and Value
                // become the new link.
                using (AddGroupDialog dialog = new AddGroupDialog(controller.GetGroupNames()))
                {
                    // This return leaves only the delegate, so a cancelled dialog changes nothing
                    // and skips the refresh.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    IndicatorHelper.AddReference(ioc, dialog.Type, dialog.Value);
                }
                refreshIndicatorNodes(ioc);
            });
        }

        /// <summary>
        /// Removes the group the selected indicator is shown under.
        /// </summary>
        private void removeGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                // A top-level indicator node has no parent, which here means the indicator is in
                // no group.
                TreeNode groupNode = indicatorTreeView.SelectedNode.Parent;
                if (groupNode == null)
                {
                    MessageBox.Show(this, "The indicator is in no group.", "Remove Group", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The group node's text is the group name, since group nodes are created with the
                // name as both key and text.
                IndicatorHelper.RemoveGroup(ioc, groupNode.Text);
                // When this indicator is the only one in the group, the group node goes with it;
                // the refresh then rebuilds the indicator under its remaining groups or at the top
                // level.
                if (groupNode.Nodes.Count == 1)
                    groupNode.Remove();
                refreshIndicatorNodes(ioc);
            });
        }

        private void addCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                using (AddCommentDialog dialog = new AddCommentDialog())
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    IndicatorHelper.AddReference(ioc, dialog.Type, dialog.Value);
                }
                // Comments are links, which only the definition tree shows, so the indicator tree
                // is left as it is.
                showDefinition(ioc);
            });
        }

        /// <summary>
        /// Lists the loaded terms by document under Add Item, one submenu per document.
        /// </summary>
        private void buildAddItemMenu()
        {
            if (indicatorTerms == null)
            {
                // A disabled placeholder shows that no terms were loaded.
                addItemToolStripMenuItem.DropDownItems.Add("(no IndicatorTerms.xml loaded)").Enabled = false;
                return;
            }
            foreach (string doc in indicatorTerms.GetDocuments())
            {
                ToolStripMenuItem docItem = new ToolStripMenuItem(doc);
                foreach (MirTerm term in indicatorTerms.GetTermsOfDocumentType(doc))
                {
                    ToolStripItem termItem = docItem.DropDownItems.Add(term.Title);
                    // The term rides in the Tag so the shared click handler knows which one was
                    // chosen.
                    termItem.Tag = term;
                    termItem.Click += new EventHandler(termItem_Click);
                }
                addItemToolStripMenuItem.DropDownItems.Add(docItem);
            }
        }

        /// <summary>
        /// Adds an item for the chosen term to the selected indicator node, or to the top one.
        /// </summary>
        private void termItem_Click(object sender, EventArgs e)
        {
            MirTerm term = (MirTerm)((ToolStripItem)sender).Tag;
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                // Definition must hold at least one indicator; a selected indicator node in the
                // definition tree takes over, while a selected item node does not.
                IocIndicator indicator = ioc.Definition[0];
                if (definitionTreeView.SelectedNode != null && definitionTreeView.SelectedNode.Tag is IocIndicator)
                    indicator = (IocIndicator)definitionTreeView.SelectedNode.Tag;

                IocIndicator.IndicatorItem item = new IocIndicator.IndicatorItem();
                item.UniqueIdentity = Guid.NewGuid().ToString();
                // Starts from IsCondition; a term setting with a non-empty default replaces it,
                // and since the loop does not stop, the last matching setting wins.
                item.Condition = IocIndicator.IndicatorItem.IsCondition;
                if (termSettings != null)
                    foreach (IndicatorTermSetting setting in termSettings.Settings)
                        if (setting.Term == term.Text && !String.IsNullOrEmpty(setting.DefaultCondition))
                            item.Condition = setting.DefaultCondition;
                // Content, an empty string and an empty parameter list are set before the term
                // fills in its own fields.
                item.Content = new IocIndicator.IndicatorItem.IndicatorItemContent();
                item.Content.Content = "";
                item.Parameters = new List<IocTest.Parameter>();
                term.ApplyToIndicatorItem(item);
                indicator.IndicatorItems.Add(item);
                // The redraw rebuilds the definition tree, so its selection is lost.
                showDefinition(ioc);
            });
        }

        /// <summary>
        /// Marks every indicator whose XML holds the search text and selects the first.
        /// </summary>
        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<TreeNode> matches = new List<TreeNode>();
            foreach (IndicatorOfCompromise ioc in indicators)
            {
                // Empty search text matches nothing, so searching with an empty box clears every
                // highlight.
                bool match = searchTextBox.Text != "" && IndicatorHelper.IocContainsString(ioc, searchTextBox.Text);
                foreach (TreeNode node in findIndicatorNodes(ioc))
                {
                    // Non-matching nodes are reset, so highlights from an earlier search do not
                    // linger.
                    node.BackColor = match ? Color.Khaki : Color.Empty;
                    if (match)
                        matches.Add(node);
                }
            }
            if (matches.Count > 0)
                indicatorTreeView.SelectedNode = matches[0];
            // Nodes are counted, not indicators: one matching indicator shown under two groups
            // gives "2 matches".
            messageStatusLabel.Text = matches.Count.ToString() + " matches";
        }
        #endregion

        #region Tools menu
        private void termsEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editor works on the same termsManager the constructor loaded.
            using (IocTermsEditor editor = new IocTermsEditor(termsManager))
                editor.ShowDialog(this);
        }

        /// <summary>
        /// Shows the filters the loaded indicators give, one XPath per document.
        /// </summary>
        private void filtersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder text = new StringBuilder();
            try
            {
                // FilterSet is built from all loaded indicators, not only the selected one.
                foreach (DocumentFilters filters in new FilterSet(indicators).Values)
                    text.Append(filters.ToString());
            }
            catch (NotImplementedException)
            {
                // One unsupported condition cancels the whole listing; nothing partial is shown.
                MessageBox.Show(this, "An indicator item has a condition no filter is made for.", "Filters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(this, text.ToString(), "Filters");
        }
        #endregion

        #region Server menu
        /// <summary>
        /// The host and user typed are saved to the settings; the password is kept only by the
        /// connection.
        /// </summary>
        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Host and user are saved before connecting, so the next start fills them in again.
            Settings.Default.serverHostname = hostTextBox.Text;
            Settings.Default.serverUsername = userTextBox.Text;
            Settings.Default.Save();

            ServerInfo info = new ServerInfo();
            info.hostname = hostTextBox.Text;
            info.username = userTextBox.Text;
            info.password = passwordTextBox.Text;
            // The box is emptied once the password has been copied into the connection info.
            passwordTextBox.Text = "";
            // Replaces the Controller's server object; the status shows the Controller's own text
            // for it.
            controller.Server = new NetworkMirController(info);
            messageStatusLabel.Text = "Server: " + controller.ToString();
        }

        private void pullToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Pulled indicators have no local file, so Save writes each of them as Id.ioc in the
            // open folder.
            indicatorFiles.Clear();
            // Uses the combo box's text, which may be a listed filter field or typed by hand.
            controller.PullIndicatorsFromServer(filterComboBox.Text);
        }

        private void sendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                // The status changes only when the call returns non-null.
                if (controller.SendIndicatorToServer(ioc) != null)
                    messageStatusLabel.Text = "Indicator sent";
            });
        }

        private void removeFromServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            withSelectedIndicator(delegate(IndicatorOfCompromise ioc)
            {
                // The status changes only when the Controller reports that the removal succeeded.
                if (controller.RemoveIndicatorFromServer(ioc))
                    messageStatusLabel.Text = "Indicator removed from the server";
            });
        }
        #endregion
    }
}
