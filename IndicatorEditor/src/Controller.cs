/*
 * Keeps the editor's local list of indicators in step with a server reached through
 * IMirController, and tells the user interface about each change through delegate callbacks.
 * Loading, sending and removing indicators all go through the server first, and the local list
 * changes only after the server call succeeds. insertIndicator, deleteIndicator and swapIndicator
 * are the only places that change the list, and each one also updates the iocGroups index built
 * from IndicatorHelper.GetGroups. Server errors are caught here and shown in a message box. The
 * caller then gets false or null instead of an exception.
 */
using Quarizo;
using Quarizo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace IndicatorEditor
{
    public class Controller
    {
        /// <summary>
        /// Field names taken from the most recent feed. The list is rebuilt each time
        /// parseXmlIndicatorFeed reads a feed extension.
        /// </summary>
        private List<string> filterFields;

        public List<string> FilterFields
        {
            get { return filterFields; }
        }

        
        private List<IndicatorOfCompromise> indicators;
        /// <summary>
        /// Maps each group name to its Group. A Group is created the first time an indicator names
        /// it, and empty groups are never removed.
        /// </summary>
        private Dictionary<string, Group> iocGroups;
        private IMirController server;
        public delegate void RenameIndicatorCallback();
        public delegate void RenameGroupCallback();
        public delegate void ClearIndicatorCallback();
        public delegate void ClearGroupCallback();
        public delegate void AddIndicatorCallback(IndicatorOfCompromise ioc);
        public delegate void RemoveIndicatorCallback(IndicatorOfCompromise ioc);
        public delegate void UpdateIndicatorCallback(IndicatorOfCompromise before, IndicatorOfCompromise after);
        public delegate void AddGroupCallback();
        public delegate void ClearIndicatorTreeCallback();
        public delegate void FinishedUpdatingIndicatorsCallback();
        public delegate void ClearFilterFieldsCallback();
        public delegate void AddFilterFieldCallback(string filter);
        public delegate void NumberIndicatorsFoundCallback(int number);

        /// <summary>
        /// The callback properties are called without a null check. The owner must assign every one
        /// of them before calling any method that loads, adds, sends or removes indicators.
        /// </summary>
        internal ClearIndicatorTreeCallback ClearIndicatorTree
        {
            get { return clearIndicatorTree; }
            set { clearIndicatorTree = value; }
        }
        internal AddIndicatorCallback AddIndicator
        {
            get { return addIndicator; }
            set { addIndicator = value; }
        }
        internal RemoveIndicatorCallback RemoveIndicator
        {
            get { return removeIndicator; }
            set { removeIndicator = value; }
        }
        internal FinishedUpdatingIndicatorsCallback FinishedUpdatingIndicators
        {
            get { return finishedUpdatingIndicators; }
            set { finishedUpdatingIndicators = value; }
        }
        internal ClearFilterFieldsCallback ClearFilterFields
        {
            get { return clearFilterFields; }
            set { clearFilterFields = value; }
        }
        internal AddFilterFieldCallback AddFilterField
        {
            get { return addFilterField; }
            set { addFilterField = value; }
        }
        internal NumberIndicatorsFoundCallback NumberIndicatorsFound
        {
            get { return numberIndicatorsFound; }
            set { numberIndicatorsFound = value; }
        }
        internal UpdateIndicatorCallback UpdateIndicator
        {
            get { return updateIndicator; }
            set { updateIndicator = value; }
        }

        private ClearIndicatorTreeCallback clearIndicatorTree;
        private AddIndicatorCallback addIndicator;
        private RemoveIndicatorCallback removeIndicator;
        private FinishedUpdatingIndicatorsCallback finishedUpdatingIndicators;
        private ClearFilterFieldsCallback clearFilterFields;
        private AddFilterFieldCallback addFilterField;
        private NumberIndicatorsFoundCallback numberIndicatorsFound;
        private UpdateIndicatorCallback updateIndicator;

        /// <summary>
        /// Rejects null, like the constructor, so server is never null after construction.
        /// </summary>
        public IMirController Server
        {
            get { return server; }
            set { 
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                server = value; 
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="server">The server the controller should communicate with</param>
        public Controller(IMirController server)
        {
            if (server == null)
            {
                throw new ArgumentNullException();
            }

            indicators = new List<IndicatorOfCompromise>();
            filterFields = new List<string>();
            iocGroups = new Dictionary<string, Group>();
            this.server = server;
        }

        /// <summary>
        /// Shows the server's text, for example when the controller appears in a list control.
        /// </summary>
        public override string ToString()
        {
            return server.ToString();
        }

        /// <summary>
        /// Builds a blank indicator with a fresh GUID id and one root definition node. That node
        /// uses the Or operator, has its own GUID and starts with empty item and child lists. The
        /// author comes from the DefaultAuthor value under the current user's registry key.
        /// CreateSubKey creates the key if it is missing. A missing value leaves Author unset, and
        /// a value that is not a string makes the cast throw. AuthoredDate and LastModified share
        /// one timestamp. The indicator is added locally only, not sent to the server.
        /// </summary>
        public IndicatorOfCompromise AddNewIndicator()
        {
            IndicatorOfCompromise ioc = new IndicatorOfCompromise();
            ioc.Id = Guid.NewGuid().ToString();
            ioc.ShortDescription = "*New Unsaved Indicator*";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quarizo Corporation\\Quarizo IOCe");
            string defAuthor = (string)rk.GetValue("DefaultAuthor");
            if (defAuthor != null)
            {
                ioc.Author = defAuthor;
            }
            ioc.Definition = new List<IocIndicator>();
            ioc.Definition.Add(new IocIndicator());
            ioc.Definition[0].Operator = IocIndicator.IocOperator.Or;
            ioc.Definition[0].UniqueIdentity = Guid.NewGuid().ToString();
            ioc.Definition[0].IndicatorItems = new List<IocIndicator.IndicatorItem>();
            ioc.Definition[0].IocIndicators = new List<IocIndicator>();
            ioc.Links = new LinkList();
            DateTime dt = IndicatorHelper.GetNow();
            ioc.AuthoredDate = dt;
            ioc.LastModified = dt;
            insertIndicator(ioc);
            return ioc;
        }

        public void AddNewIndicator(IndicatorOfCompromise ioc)
        {
            insertIndicator(ioc);
        }

        /// <summary>
        /// Matches by Id alone, so two separate objects with the same Id count as the same
        /// indicator. iocA.Id must not be null.
        /// </summary>
        public bool IndicatorExists(IndicatorOfCompromise iocA)
        {
            foreach (IndicatorOfCompromise iocB in this.indicators)
            {
                if (iocA.Id.Equals(iocB.Id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The local list and tree are emptied before the fetch. After a server or XML error the
        /// editor is left with no indicators, and the method returns false.
        /// </summary>
        public bool PullIndicatorsFromServer(string query)
        {
            clearIndicators();
            try
            {
                return parseXmlIndicatorFeed(server.GetIndicatorFeed(query));
            }
            catch (MirControllerException e)
            {
                MessageBox.Show(e.Message, "Error");
            }
            catch (XmlException)
            {
                MessageBox.Show("feed XML error", "Error");
            }

            // failure
            return false;
        }

        /// <summary>
        /// The indicator is deleted locally only when the server reports success. A false result
        /// and a caught server exception both return false.
        /// </summary>
        public bool RemoveIndicatorFromServer(IndicatorOfCompromise ioc)
        {
            try
            {
                if( server.RemoveIndicator(ioc) )
                {
                    deleteIndicator(ioc);
                    return true;
                }
            }
            catch (MirControllerException e)
            {
                MessageBox.Show(e.Message);
            }

            return false;
        }

        /// <summary>
        /// The server returns its own copy of the indicator, which replaces the local object in the
        /// list. A null reply and a caught exception both return null, and in both cases the local
        /// list is unchanged.
        /// </summary>
        public IndicatorOfCompromise SendIndicatorToServer(IndicatorOfCompromise ioc)
        {
            try
            {

                IndicatorOfCompromise newIoc = server.SendIndicator(ioc);
                if (newIoc != null)
                {
                    this.swapIndicator(ioc, newIoc);
                }
                return newIoc;
            }
            catch (MirControllerException err)
            {
                MessageBox.Show(err.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns the dictionary's live key collection. Adding an indicator with a new group while
        /// the caller is enumerating makes the enumeration throw.
        /// </summary>
        public IEnumerable<string> GetGroupNames()
        {
            return iocGroups.Keys.AsEnumerable();
        }

        /// <summary>
        /// Each feed extension is deserialized as VirtualizationInfo, and the filter fields are
        /// cleared for each one. With two extensions, only the second one's fields remain. The
        /// items are counted before any of them are fetched, so the UI knows the total in advance.
        /// Each indicator is then fetched from the first link of its item. One item failing shows a
        /// message and is skipped, so this returns true once the loop ends.
        /// </summary>
        private bool parseXmlIndicatorFeed(SyndicationFeed feed)
        {
            int count = 0;
            // Get virtualization info
            foreach (var extension in feed.ElementExtensions)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(VirtualizationInfo));
                VirtualizationInfo vInfo = (VirtualizationInfo)serializer.Deserialize(extension.GetReader());
                FilterFields.Clear();
                ClearFilterFields();

                // Fields
                foreach (Field field in vInfo.Fields)
                {
                    FilterFields.Add(field.Name);
                    AddFilterField(field.Name);
                }

                // Mime Types (unused)
                foreach (String type in vInfo.MimeTypes)
                {
                }
            }

            // Get total indicator count
            foreach (SyndicationItem item in feed.Items)
            {
                count += 1;
            }
            // Reported before any downloads, so the UI can show progress against the total.
            NumberIndicatorsFound(count);

            // Get indicators
            foreach (SyndicationItem item in feed.Items)
            {
                try
                {
                    IndicatorOfCompromise ioc = server.GetIndicator(item.Links[0].Uri.ToString());
                    insertIndicator(ioc);
                }
                catch (MirControllerException)
                {
                    MessageBox.Show(String.Format("Unable to load IOC {0}", item.Links[0].Uri.ToString()));
                }
            }
            FinishedUpdatingIndicators();
            return true;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a name not seen before. That case creates
        /// and registers the group, and then the indicator is added to it.
        /// </summary>
        private void addGroupsFromIndicator(IndicatorOfCompromise ioc)
        {
            foreach (string groupName in IndicatorHelper.GetGroups(ioc))
            {
                Group group;
                try
                {
                    group = iocGroups[groupName];
                }
                catch (KeyNotFoundException)
                {
                    group = new Group(groupName);
                    iocGroups.Add(groupName, group);
                }
                group.Indicators.Add(ioc);
            }
        }

        /// <summary>
        /// Group names without an entry in iocGroups are skipped.
        /// </summary>
        private void removeIndicatorFromGroups(IndicatorOfCompromise ioc)
        {
            foreach (string groupName in IndicatorHelper.GetGroups(ioc))
            {
                try
                {
                    Group group = iocGroups[groupName];
                    group.Indicators.Remove(ioc);
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
            }
        }

        private void deleteIndicator(IndicatorOfCompromise ioc)
        {
            indicators.Remove(ioc);
            removeIndicatorFromGroups(ioc);
            RemoveIndicator(ioc);
        }

        private void insertIndicator(IndicatorOfCompromise ioc)
        {
            indicators.Add(ioc);
            addGroupsFromIndicator(ioc);
            AddIndicator(ioc);
        }

        private void clearIndicators()
        {
            indicators.Clear();
            ClearIndicatorTree();
        }

        /// <summary>
        /// The UI callback runs before the lists change, so the UI still sees the old indicator as
        /// current. The old indicator leaves its groups before the new one joins groups, which may
        /// differ.
        /// </summary>
        private void swapIndicator(IndicatorOfCompromise oldIoc, IndicatorOfCompromise newIoc)
        {
            UpdateIndicator(oldIoc, newIoc);
            indicators.Remove(oldIoc);
            removeIndicatorFromGroups(oldIoc);
            indicators.Add(newIoc);
            addGroupsFromIndicator(newIoc);
        }
    }
}
