using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Quarizo;
using Quarizo.Model;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
    [Serializable]
	[Display(SingularNoun = "audit result", ImageKey = "auditresult")]
	[Display(Context = "dirty", SingularNoun = "audit result (needs refreshing)", ImageKey = "auditresult-dirty")]
    [DataFormat(VendorScopedSubType = "auditresult")]
    [Display(Context = "reference", SingularNoun = "audit result (shortcut)", ImageKey = "auditresult-ref")]
    [Display(Context = "dirtyreference", SingularNoun = "audit result (shortcut, needs refreshing)", ImageKey = "auditresult-dirtyref")]
    public class AuditResult : CancelableResource, IListSource, IContentable, IDisplayable,ILivesInHierarchy,IProvideDefaultContainer,IProvideManifest
    {
        #region Members

		private Host host;
		private DocumentContainer documents;
		private Document manifest;
		private ResultSet resultset;

        #endregion Members

        #region Container

		[Browsable(false)]
        [ReadOnly(true)]
        public Resource ParentResource
        {
            get { return Host; }
        }

        #endregion Container
		#region Controller

        /// <summary>
        /// Sets the IRestController for this instance.
        /// </summary>
        public override IRestController Controller
        {
            set
            {
                base.Controller = value;
                // Bind the host and docs controllers
				BindToMyController(host, documents, manifest, resultset);
            }
        }

		/// <summary>
		/// With no result set there is nothing to block cancelling, so cancelling is allowed.
		/// </summary>
		public override bool? CanCancel()
		{
			if (ResultSet == null)
				return true;
			else
				return ResultSet.CanCancel();
		}

		#endregion Controller

        #region Collection
		/// <summary>
		/// Returns true if there are documents from this AuditResult in the list
		/// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public new bool HasContentChildren
        {
            get
            {
                // We can only go one deeper if we've already updated the documents
                if (Documents != null && Documents.HasItems())
                    return true;

                return false;
            }
        }
		/// <summary>
		/// Returns all of the documents associated with this AuditResult
		/// </summary>
        public new IList<IDisplayable> GetContentChildren()
        {
            IList<IDisplayable> il = new List<IDisplayable>();

            foreach (Document d in Documents.GetList())
            {
                IDisplayable id = d;
                if (id != null) il.Add(id);
            }

            return il;
        }

        [XmlIgnore]
        [Browsable(false)]
        public new bool IsContentable
        {
            get { return true; }
        }

        #endregion Collection

        #region Update

        /// <summary>
        /// Updates this resource from a newer instance.
        /// </summary>
        /// <param name="result">The more recent instance</param>
		public override void UpdateFrom(object result)
		{
			base.UpdateFrom(result);
			AuditResult auditResult = result as AuditResult;
			if (auditResult != null)
			{
				// Host goes through its setter so the change events fire; the other three are
				// replaced silently but still rebound to the controller.
				this.Host = auditResult.Host;
				this.Documents = auditResult.documents;
				this.Manifest = auditResult.manifest;
				this.ResultSet = auditResult.resultset;
			}
		}
        #endregion Update

        #region Properties

		[Display(SingularNoun = "Host", ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString = "Quarizo.HostSummaryTypeConverter,Quarizo.Foundation.UI", Priority = 2, Weight = 1.0f)]
        [XmlElement("host")]
		[RequiredForCommit]
		public Host Host
		{
			get
			{
				return host;
			}
			set
			{
				// Reference comparison: assigning the same instance again raises no change events
				// and does not rebind.
				if (value != host)
				{
					{
						OnPropertyChanging("Host");
						host = value;
						BindToMyController(host);
						OnPropertyChanged("Host");
					}
				}
			}
		}

		[Display(SingularNoun = "Documents", ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI", Priority = 2, Weight = 1.0f)]
        [XmlElement("documents")]
		public DocumentContainer Documents
		{
			get { return documents; }
			set
			{
				documents = value;
				BindToMyController(documents);
			}
		}

		
		/// <summary>
		/// The manifest document for the host.
		/// </summary>
		[Browsable(false)]
        [XmlElement("manifest")]
		public Document Manifest
		{
			get { return manifest; }
			set
			{
				manifest = value;
				BindToMyController(manifest);

			}

		}

		/// <summary>
		/// The ResultSet associated with this AuditResult
		/// </summary>
		[XmlElement("resultset")]
		public ResultSet ResultSet
		{
			get { return resultset; }
			set
			{
				resultset = value;
				BindToMyController(resultset);
			}
            
        }

        #endregion Properties

        #region IListSource Members
        /// <summary>
        /// By returning false, we are disabling the distinct list created by the IListSource
        /// property which breaks the connection between related objects during data-binding
        /// </summary>
        [Browsable(false)]
        public bool ContainsListCollection
        {
            get { return false; }
        }
		
		/// <summary>
		/// Disable the distinct list creation by returning the list of documents associated
		/// with this AuditResult
		/// </summary>
        public System.Collections.IList GetList()
        {
	        // The documents list stands in for this result during data binding, so a grid bound to
	        // the result shows its documents.
	        return Documents == null ? null : Documents.GetList();
        }

        #endregion IListSource Members

        [Browsable(false)]
        public override bool CanCreateShallowCopy
        {
            get
            {
                // Copying this result must take its host, documents and result set too, so a
                // shallow copy is not offered.
                return false;
            }
        }

        public string ToString(int depth)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DisplayName);
            sb.AppendFormat("\tHost:{0}\n", Host);
            // Throws if Documents is null.
            sb.AppendFormat("\tDocuments[{0} items from {1}]:", Documents.GetCount(), Documents.Address);
            return sb.ToString();
        }

        /// <summary>
        /// New content added under an audit result is placed in its documents container.
        /// </summary>
        public IResourceContainer DefaultContainer
        {
            get { return Documents; }
        }
    }
}
