/*
 * Defines serializable model types for a resource-based controller. A workspace catalog, a URI
 * selector and a binary `Content` resource fetch, cache and measure their bytes through an
 * inherited `Controller`. Two issue-context records hold diagnostic and resume data. `QueuedJob`
 * keeps its scheduling fields in step with the server: it notifies only on real value changes and
 * rebinds its child resources to its controller whenever the result set or the controller changes.
 * `QueuedJobContainer` lazily loads its items and searches or prunes them by address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo.Model {
    [Serializable()]
    [XmlRootAttribute("workspaces")]
    public class WorkspaceCatalog {

        List<Workspace> workspaces;

        /// <summary>
        /// XmlElement on a list writes each workspace as a sibling "resource" element under the
        /// root, with no wrapping list element.
        /// </summary>
        [XmlElementAttribute("resource")]
        public List<Workspace> Workspaces {
            get { return workspaces; }
            set { workspaces = value; }
        }
    }

    public class ResourceSelector : IAddressListSource {

        /// <summary>
        /// Starting with an empty list keeps ToString on the list branch and gives the serializer a
        /// list to fill.
        /// </summary>
        public ResourceSelector() {
            this.addressList = new List<string>();
        }

        /// <summary>
        /// The array is copied into a new list, so later changes to the array do not reach the
        /// selector.
        /// </summary>
        public ResourceSelector(params string[] uris) {
            this.addressList = new List<string>(uris);
        }

        [XmlElement("uri")]
        public virtual List<string> AddressList {
            get { return addressList; }
            set { addressList = value; }
        }

        List<string> addressList;

        public event EventHandler AddressListChanged;
        protected virtual void OnAddressListChanged() {
            if (AddressListChanged != null)
                AddressListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// XmlIgnore takes precedence, so FromResource is never written or read as XML and only the
        /// uri list round-trips.
        /// </summary>
        [XmlIgnore]
        [XmlElement("fromResource")]
        public Resource FromResource {
            get { return resource; }
            set { resource = value; }
        }

        Resource resource;

        /// <summary>
        /// Two selectors are equal when their resources are equal under object.Equals (two nulls
        /// count as equal) and CollectionUtils.CollectionsEqual accepts their address lists; any
        /// non-selector, null included, is unequal.
        /// </summary>
        public override bool Equals(object obj) {

            // short circuit
            ResourceSelector other = obj as ResourceSelector;
            if (other == null)
                return false;

            // test values:
            bool equals =
                object.Equals(this.resource, other.resource) &&
                CollectionUtils.CollectionsEqual(this.addressList, other.addressList);
            return equals;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Addresses are joined with commas, e.g. ["a","b"] gives "a,b"; an empty list gives "",
        /// and the resource is shown only when the list itself is null.
        /// </summary>
        public override string ToString() {
            if (this.addressList != null) {
                return String.Join(",", addressList.ToArray());
            } else
                return String.Format("{0}", resource);
        }
    }

    [DisplayAttribute(SingularNoun = "binary", ImageKey = "binary")]
    public partial class Content : Resource, ICommitable {
        [XmlIgnore]
        public object CachedObject {
            get { return cachedObject; }
            // The change event fires on every assignment, even when the same object is set again.
            set {
                cachedObject = value;
                OnCachedObjectChanged();
            }
        }

        object cachedObject;

        protected byte[] data = null; // byte content

        /// <summary>
        /// Used only when converting string data to bytes in SetData(string).
        /// </summary>
        System.Text.Encoding defaultEncoding = System.Text.Encoding.UTF8;

        public Content() {
        }

        public Content(byte[] content) {
            this.data = content;
        }

        #region OO methods

        /// <summary>
        /// Uses an 'as' cast, so a deserialized object of a different type comes back as null
        /// rather than throwing.
        /// </summary>
        public T ReadAs<T>(params Type[] extraTyps) where T : class {
            T o = ReadAs(typeof(T), extraTyps) as T;
            return o;
        }

        /// <summary>
        /// Needs a Controller. With no address it can only return the cached object, and it throws
        /// if there is none. Otherwise it always reads afresh: it takes the first reader from
        /// Controller.Read, lets XmlUtils.EnsureNamespaces substitute a reader when it returns one,
        /// deserializes with the controller's serializer for the type, caches the result (raising
        /// CachedObjectChanged) and returns it. An empty read sequence gives null.
        /// </summary>
        public object ReadAs(Type type, params Type[] extraTypes) {
            if (Controller == null)
                throw new ArgumentNullException("RestController");
            if (string.IsNullOrEmpty(Address)) {
                if (CachedObject != null)
                    return CachedObject;
                throw new NullReferenceException("this.Address");
            }

            foreach (XmlReader reader in Controller.Read(Address, typeof(XmlReader))) {
                XmlReader r = reader;
                // Add namespace?
                XmlReader readerChanged = XmlUtils.EnsureNamespaces(r);
                if (readerChanged != null) {
                    r = readerChanged;
                }
                XmlSerializer s = Controller.GetSerializer(type);
                CachedObject = s.Deserialize(r);
                return CachedObject;
            }
            return null;
        }

        /// <summary>
        /// Bytes are fetched through Update only when none are held; the StreamReader decodes them
        /// as UTF-8 unless a byte order mark names another encoding. If there are still no bytes
        /// after Update, the MemoryStream constructor throws.
        /// </summary>
        public string ReadAsString() {
            if (Controller == null)
                throw new ArgumentNullException("Controller");
            if (GetData() == null)
                Update();
            using (System.IO.StreamReader s = new System.IO.StreamReader(new System.IO.MemoryStream(GetData()))) {
                return s.ReadToEnd();
            }
        }

        /// <summary>
        /// Encodes with the UTF-8 default field; a null string throws from GetBytes.
        /// </summary>
        public void SetData(string stringData) {
            SetData(this.defaultEncoding.GetBytes(stringData));
        }

        public void SetData(byte[] data) {
            this.data = data;
        }

        /// <summary>
        /// Stores the serialized bytes and also caches the object itself, so a later ReadAs on an
        /// address-less instance returns this same object without deserializing.
        /// </summary>
        public void SetDataXml<T>(T obj) where T : class {
            using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
                XmlSerializer s = new XmlSerializer(typeof(T));
                s.Serialize(m, obj, XmlNamespaces);
                this.data = m.ToArray();
                this.CachedObject = obj;
            }
        }
        #endregion

        public virtual byte[] GetData() {
            return data;
        }

        /// <summary>
        /// -1 marks "not yet fetched"; holds the last length reported by the controller when no
        /// bytes are held locally.
        /// </summary>
        long lastContentLength = -1;

        public virtual long GetLengthInBytes() {
            return GetLengthInBytes(false);
        }
        /// <summary>
        /// Held bytes always win: their Length is returned directly. Otherwise a positive cached
        /// length is reused unless readThrough is set, for example 2048 from the first call is
        /// returned on the second without a controller call. A cached length of 0 or less triggers
        /// a new request every time. Fetching needs both Controller and Address.
        /// </summary>
        public virtual long GetLengthInBytes(bool readThrough) {
            if (data == null) {
                if (lastContentLength > 0 && !readThrough)
                    return lastContentLength;
                if (Controller == null)
                    throw new ArgumentNullException("Controller");
                if (Address == null)
                    throw new ArgumentNullException("Address");

                lastContentLength = Controller.GetContentLength(Address);
                return lastContentLength;
            } else
                return data.Length;
        }

        /// <summary>
        /// After the base update, the byte payload is taken from a Content (sharing its array) or
        /// from a raw byte array; any other result leaves the held bytes unchanged.
        /// </summary>
        public override void UpdateFrom(object result) {
            base.UpdateFrom(result);
            Content c = result as Content;
            if (c != null) {
                this.data = c.data;
            }
            byte[] d = result as byte[];
            if (d != null) {
                this.data = d;
            }
        }

        public event EventHandler CachedObjectChanged;

        protected virtual void OnCachedObjectChanged() {
            if (CachedObjectChanged == null)
                return;
            this.CachedObjectChanged(this, EventArgs.Empty);
        }

        public override string ToString() {
            return String.Format("{0} [{1}]", this.MimeType, this.Address);
        }

        public override void UpdateAsync(bool readThrough) {
            base.UpdateAsync(readThrough);
        }
    }

    /// <summary>
    /// Describes a problem found while running a script: explanatory text, the script and command
    /// involved, and any partial result identity.
    /// </summary>
    public class ScriptIssueContext {

        string detailText;
        [XmlElement("detailText")]
        public string DetailText {
            get { return detailText; }
            set { detailText = value; }
        }

        Script relatedScript;
        [XmlElement("relatedScript")]
        public Script RelatedScript {
            get { return relatedScript; }
            set { relatedScript = value; }
        }

        ScriptCommand relatedCommand;
        [XmlElement("relatedCommand")]
        public ScriptCommand RelatedCommand {
            get { return relatedCommand; }
            set { relatedCommand = value; }
        }

        Identity partialResult;
        [XmlElement("partialResult")]
        public Identity PartialResult {
            get { return partialResult; }
            set { partialResult = value; }
        }
    }

    /// <summary>
    /// Extends the issue context with transfer progress so an interrupted download can be resumed:
    /// last contact time, bytes received so far with their hash, and the total expected.
    /// </summary>
    public class ResumeContext : ScriptIssueContext {
        DateTime? lastContactTime;

        [XmlElement("lastContactTime")]
        [ReadOnly(true)]
        public DateTime? LastContactTime {
            get { return lastContactTime; }
            set { lastContactTime = value; }
        }

        long bytesReceived;

        [XmlElement("bytesReceived")]
        public long BytesReceived {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        Apollo.HashInfo bytesReceivedHash;
        [XmlElement("bytesReceivedHash")]
        public Apollo.HashInfo BytesReceivedHash {
            get { return bytesReceivedHash; }
            set { bytesReceivedHash = value; }
        }

        /// <summary>
        /// 0 means the expected size is not known.
        /// </summary>
        long bytesExpected = 0;
        [XmlElement("bytesExpected")]
        public long BytesExpected {
            get { return bytesExpected; }
            set { bytesExpected = value; }
        }

    }


    /// <summary>
    /// Container for a scheduled job.
    /// </summary>
    [DataFormatAttribute(VendorScopedSubType = "queuedjob")]
    public class QueuedJob : NamedResource, INotifyPropertyChanged, INotifyPropertyChanging {
        /// <summary>
        /// Self-subscriptions make a controller change rebind the result set, history and queue,
        /// while a result set change rebinds only the new result set.
        /// </summary>
        public QueuedJob() {
            ResultSetChanged += new EventHandler(QueuedJob_ResultSetChanged);
            ControllerChanged += new EventHandler(QueuedJob_ControllerChanged);
        }

        void QueuedJob_ControllerChanged(object sender, EventArgs e) {
            BindToMyController(ResultSet, ResultSetHistory, Queue);
        }

        void QueuedJob_ResultSetChanged(object sender, EventArgs e) {
            BindToMyController(ResultSet);
        }

        Queue queue;
        [XmlElement("queue")]
        public Queue Queue {
            get { return queue; }
            set { queue = value; }
        }

        Job job;
        [XmlElement("job")]
        public Job Job {
            get { return job; }
            set { job = value; }
        }

        /// <summary>
        /// Nullable, so "not set" stays distinct from false and a change between null and false
        /// still counts as a change.
        /// </summary>
        bool? recur;

        // We need a way to monitor changes to the recur flag so we can edit the job schedule
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised after the field is written; NotifyChanging is raised before, so listeners see
        /// both the old and the new state.
        /// </summary>
        protected void NotifyChanged(string property) {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        public event PropertyChangingEventHandler PropertyChanging;
        protected void NotifyChanging(string property) {
            if (PropertyChanging == null)
                return;
            PropertyChanging(this, new PropertyChangingEventArgs(property));
        }

        [XmlElement("recur")]
        public bool? Recur {
            get { return recur; }
            set {
                // Suppress notification for no actual change.
                //   This avoids save recursion, since boolean value translation from the server
                //   re-notifies.  This also reduces unnecessary load.
                var v = recur;
                if (v != value) {
                    NotifyChanging("Recur");
                    recur = value;
                    NotifyChanged("Recur");
                }
            }
        }

        Status status;
        [XmlElement("status")]
        public Status Status {
            get { return status; }
            set { status = value; }
        }

        Identity resultSetHistory;
        [XmlElement("resultset_history")]
        public Identity ResultSetHistory {
            get { return resultSetHistory; }
            set { resultSetHistory = value; }
        }

        DateTime? notBefore;
        [XmlElement("not_before")]
        public DateTime? NotBefore {
            get { return notBefore; }
            set {
                // Suppress notification for no actual change.
                //   This avoids save recursion, since DateTime? format values differ
                //   between WCF and GAE, and so simple back-formatting causes infinite save loop.
                var v = notBefore;
                if (v != value) {
                    NotifyChanging("NotBefore");
                    notBefore = value;
                    NotifyChanged("NotBefore");
                }
            }
        }

        DateTime? deleteAfter;
        [XmlElement("delete_after")]
        public DateTime? DeleteAfter {
            get { return deleteAfter; }
            set {
                // Suppress notification for no actual change.
                //   This avoids save recursion, since DateTime? format values differ
                //   between WCF and GAE, and so simple back-formatting causes infinite save loop.
                var v = deleteAfter;
                if (v != value) {
                    NotifyChanging("DeleteAfter");
                    deleteAfter = value;
                    NotifyChanged("DeleteAfter");
                }
            }
        }

        DateTime? lastRun;

        [XmlElement("last_run")]
        public DateTime? LastRun {
            get { return lastRun; }
            set {
                // Suppress notification for no actual change.
                //   This avoids save recursion, since DateTime? format values differ
                //   between WCF and GAE, and so simple back-formatting causes infinite save loop.
                var v = lastRun;
                if (v != value) {
                    NotifyChanging("LastRun");
                    lastRun = value;
                    NotifyChanged("LastRun");
                }
            }
        }

        DateTime? nextRun;
        [XmlElement("next_run")]
        public DateTime? NextRun {
            get { return nextRun; }
            set {
                // Suppress notification for no actual change.
                //   This avoids save recursion, since DateTime? format values differ
                //   between WCF and GAE, and so simple back-formatting causes infinite save loop.
                var v = nextRun;
                if (v != value) {
                    NotifyChanging("NextRun");
                    nextRun = value;
                    NotifyChanged("NextRun");
                }
            }
        }

        ResultSet resultSet;
        [XmlElement("resultset")]
        public ResultSet ResultSet {
            get { return resultSet; }
            // Unlike the other notifying setters there is no equality check: both events fire on
            // every assignment, and Changed rebinds the result set through the constructor's
            // subscription.
            set {
                OnResultSetChanging();
                resultSet = value;
                OnResultSetChanged();
            }
        }

        public event EventHandler ResultSetChanged;

        protected virtual void OnResultSetChanged() {
            if (ResultSetChanged == null)
                return;
            ResultSetChanged(this, EventArgs.Empty);
        }

        public event EventHandler ResultSetChanging;

        protected virtual void OnResultSetChanging() {
            if (ResultSetChanging == null)
                return;
            ResultSetChanging(this, EventArgs.Empty);
        }

        /// <summary>
        /// Non-QueuedJob results get only the base update. Fields are copied through their setters,
        /// so the recur and date fields notify only on real change, while ResultSet always fires
        /// and rebinds. The final call then also binds the history and queue that the ResultSet
        /// handler skips.
        /// </summary>
        public override void UpdateFrom(object result) {
            base.UpdateFrom(result);

            QueuedJob qj = result as QueuedJob;
            if (qj == null)
                return;
            this.Queue = qj.Queue;
            this.Job = qj.Job;
            this.ResultSetHistory = qj.ResultSetHistory;
            this.Recur = qj.Recur;
            this.Status = qj.Status;
            this.NotBefore = qj.NotBefore;
            this.DeleteAfter = qj.DeleteAfter;
            this.LastRun = qj.LastRun;
            this.NextRun = qj.NextRun;
            this.ResultSet = qj.ResultSet;

            BindToMyController(this.ResultSet, ResultSetHistory, Queue);

        }
    }

    /// <summary>
    /// Represents a container for the <see cref="QueuedJob"/>
    /// </summary>
    public class QueuedJobContainer : ResourceContainer<QueuedJob> {

        /// <summary>
        /// Determine if any job is bound to a queue.
        /// </summary>
        /// <remarks>The first use of this load the items, if not already loaded.</remarks>
        /// <param name="queue"><see cref="Queue"/> to test</param>
        /// <returns>True if any <see cref="QueuedJob"/> is bound to the specified queue.</returns>
        public bool ContainsQueue(Queue queue) {
            // Lazily loads the items on first use. Any job without a queue is refreshed before the
            // addresses are compared as strings with ordinal ==, and the parameter must not be
            // null.
            if (Items == null)
                this.Update();
            foreach (QueuedJob qj in this.Items) {
                if (qj.Queue == null)
                    qj.Update();
                if (qj.Queue.Address == queue.Address)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes any <see cref="QueuedJob"/> that is explitly bound to <paramref name="job"/>
        /// </summary>
        /// <remarks>The first use of this load the items, if not already loaded.</remarks>
        /// <param name="job"><see cref="Job"/> to test</param>
        public void RemoveByJob(Job job) {
            // Every job whose address matches is deleted, possibly none. Each job with no Job
            // reference is first refreshed through Update.
            if (Items == null)
                this.Update();
            
            // Cannot change container during iteration, so collect removals and delete them afterward.

            var removals = new List<QueuedJob>();
            foreach (QueuedJob qj in this.Items) {
                if (qj.Job == null)
                    qj.Update();
                if (qj.Job.Address == job.Address)
                {
                    removals.Add(qj);
                }
            }
            foreach (QueuedJob qj in removals) {
                qj.Delete();
            }
        }

    }

    /// <summary>
    /// Container for <see cref="QueuedJob"/>
    /// </summary>
    public class QueuedJobLibrary : Library<QueuedJobContainer> {
      
    }
}
