using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	/// <summary>
	/// Encapsulates data about a host to analyze, add to the Library, etc.
	/// </summary>
	[Serializable]
	[DataFormat(VendorScopedSubType = "host")]
	[Display(Context = "reference", SingularNoun = "host (shortcut)", ImageKey = "host-ref")]
	[Display(Context = "dirtyreference", SingularNoun = "host (shortcut, needs refreshing)", ImageKey = "host-dirtyref")]
	[Display(SingularNoun = "host", ImageKey = "host", PluralNoun = "hosts")]
	[Display(Context = "dirty", SingularNoun = "host (needs refreshing)", ImageKey = "host-dirty")]
	public class Host : NamedResource, IListSource, IContentable, IDisplayable
	{
		#region Fields

		/// <summary>
		/// Holds the host's audit results. It is null until assigned, and the members that read
		/// AuditResults without a null check rely on it being set first.
		/// </summary>
		private AuditResultContainer auditResults;
		private DateTime? discoveryTimestamp;
		private string version;
		private string assetId;
		private string description;
		private string amCertHash;
		private string agentUri;

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Host() {}

		/// <summary>
		/// Construct a new host
		/// </summary>
		public Host(string dn, string address)
		{
			Name = dn;
			AgentUri = address;
		}

		#region Overrides for IContext implementation

		/// <summary>
		/// Override this to enumerate nested collections
		/// </summary>
		public override IEnumerable<IUnitOfCollab> EnumUnitsOfCollaboration()
		{
			// The audit results come first, ahead of the base units. This yields null if no
			// container has been assigned.
			yield return AuditResults;
			foreach (IUnitOfCollab uc in base.EnumUnitsOfCollaboration())
				yield return uc;
		}

		/// <summary>
		/// Override this to enumerate nested collaborative objects
		/// </summary>
		public override IEnumerable<IUpdatableAsync> EnumUpdatableAsyncs()
		{
			yield return AuditResults;
			foreach (IUpdatableAsync uc in base.EnumUpdatableAsyncs())
				yield return uc;
		}

		#endregion

		#region Overrides from Resource
		
		/// <summary>
		/// Override for equality
		/// </summary>
		public override bool DataEquals(object obj)
		{
			Host h = obj as Host;
			if (null == h)
				return false;

			// Compares every stored field except AmCertHash and GMTOffset, which UpdateFrom does
			// copy. Two hosts differing only in those still count as equal.
			return base.DataEquals(obj) &&
				   this.AgentUri == h.AgentUri &&
                   this.AssetId == h.AssetId &&
				   this.Version == h.Version &&
				   this.TotalPhysical == h.TotalPhysical &&
                   this.Description == h.Description &&
				   this.MachineName == h.MachineName &&
				   this.HostName == h.HostName &&
				   this.Domain == h.Domain &&
				   this.Processor == h.Processor &&
				   this.PatchLevel == h.PatchLevel &&
				   this.BuildNumber == h.BuildNumber &&
				   this.ProcType == h.ProcType &&
				   this.ProductName == h.ProductName &&
				   this.MacAddress == h.MacAddress &&
				   this.DiscoveryTimestamp == h.DiscoveryTimestamp &&
				   this.TimezoneDST == h.TimezoneDST &&
				   this.TimezoneStandard == h.TimezoneStandard &&
				   this.Drives == h.Drives &&
				   this.LoggedOnUser == h.LoggedOnUser;
		}

		/// <summary>
		/// Bind the host to its controller and all nested virtualized resource containers
		/// </summary>
		public override IRestController Controller
		{
			set
			{
				base.Controller = value;
				// Rebinds the audit result container after the base controller is set, so nested
				// results always follow the host's current controller.
				BindToMyController(auditResults);
			}
		}

		#endregion

		#region IContentable Members

		/// <summary>
		/// Override
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool HasContentChildren
		{
			get
			{
				// Throws if AuditResults is null, unlike GetList, which checks for it.
				if (AuditResults.HasItems())
					return true;
				return false;
			}
		}

		/// <summary>
		/// Create and return the content children
		/// </summary>
		public IList<IDisplayable> GetContentChildren()
		{
			IList<IDisplayable> children = new List<IDisplayable>();

			// A null list gives an empty collection of children rather than null.
			IList list = AuditResults.GetList();
			if(list == null)
				return children;

			IDisplayable asDisplayable;
			// The foreach cast throws if the list holds anything other than an AuditResult.
			// Results that are not IDisplayable are skipped.
			foreach(AuditResult a in list)
			{
				asDisplayable = a;
				if(asDisplayable != null)
					children.Add(asDisplayable);
			}
			return children;
		}

		/// <summary>
		/// Hosts can be expanded to reveal audits
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool IsContentable
		{
			get
			{
				return true;
			}
		}

		#endregion

		/// <summary>
		/// Container for a collection of audit results
		/// </summary>
		/// <mir_remarks>
		/// The AuditResults object, an AuditResultContainer, encapsulates the collection of
		/// AuditResult objects for the host. In addition to AuditResults, an
		/// AuditResultContainer can also contain a collection of AuditErrors.
		/// </mir_remarks>

		[Category("Host")]
		[DisplayAttribute(
			SingularNoun = "Audits",
			Priority = 1,
			Weight = 1,
			Hide = true,
			ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
			TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI")]
		[XmlElement("auditresults")]
		public AuditResultContainer AuditResults
		{
			get { return auditResults; }
			set { auditResults = value;}
		}
		/// <summary>
		/// The user logged into the host.
		/// </summary>
		[DisplayAttribute(SingularNoun = "Logged On User")]
		[ReadOnly(true)]
		[Category("Host")]
		[XmlElement("logged_on_user")]
		public string LoggedOnUser { get { return loggedOnUser; } set { loggedOnUser = value; } }
		string loggedOnUser;
		/// <summary>
		/// Date and time of the initial connection between host and the associated agent.
		/// </summary>
		[TypeConverter(typeof(MirDateTimeConverter))]
		[DisplayAttribute(SingularNoun = "Discovery Timestamp")]
		[XmlElement("discovery_timestamp")]
		[Category("Host")]
		public virtual DateTime? DiscoveryTimestamp { get { return discoveryTimestamp; } set { discoveryTimestamp = value; } }

		/// <summary>
		/// Required by IListSource.
		/// </summary>
		[Browsable(false)]
		public bool ContainsListCollection { get { return false; } }

		/// <summary>
		/// Returns the list of audit results, or null when there is no audit result container.
		/// </summary>
		public IList GetList()
		{
			// Returns null instead of an empty list when there is no container.
			return this.AuditResults != null ? this.AuditResults.GetList() : null;
		}

		/// <summary>
		/// Version of the IOC Agent currently running on the host. 
		/// </summary>
		/// <mir_remarks>If the IOC Agent has been uninstalled from the host, this value will state so.</mir_remarks>
		[ReadOnly(true)]
		[DisplayAttribute(SingularNoun = "Agent Version")]
		[XmlElement("version")]
		[Category("Host")]
		public string Version
		{
			get
			{
				return version;
			}
			set
			{
				// Raises the change notifications only on a real change. Setting the same version
				// again stays silent.
				if (value != version)
				{
					OnPropertyChanging("Version");
					version = value;
					OnPropertyChanged("Version");
				}
			}
		}
		
		[XmlElement("asset_id")]
		[Category("Host")]
		[DisplayAttribute(SingularNoun = "Asset Information")]
		public string AssetId { get { return assetId; } set { assetId = value; } }

		[XmlElement("description")]
		[Category("Host")]
		[DisplayAttribute(SingularNoun = "Description")]
		public string Description { get { return description; } set { description = value; } }
		
		[DisplayAttribute(SingularNoun = "AmCertHash")]
		[Category("Host")]
		[XmlElement("am_cert_hash")]
		public string AmCertHash { get { return amCertHash; } set { amCertHash = value; } }
		
		[Description("Uri at which an agent is running.  Example: https://192.168.0.1:22201.")]
		[XmlElement("address")]
		[Category("Host")]
		[DisplayAttribute(SingularNoun = "Agent URI")]
		public string AgentUri
		{
			get { return agentUri; }
			set
			{
				// The AgentUri-specific changing event fires before the generic property-changing
				// notification, and the changed events fire in reverse order. Unlike the other
				// notifying setters, this one never skips an unchanged value.
				OnAgentUriChanging();
				OnPropertyChanging("AgentUri");
				agentUri = value;
				OnPropertyChanged("AgentUri");
				OnAgentUriChanged();
			}
		}
		
		#region AgentUriChanged event

		/// <summary>
		/// Event fired when AgentUri changes.
		/// </summary>
		public event EventHandler AgentUriChanged;

		/// <summary>
		/// OnAgentUriChanged
		/// </summary>
		protected virtual void OnAgentUriChanged()
		{
			if (null == AgentUriChanged) return;
			AgentUriChanged(this, EventArgs.Empty);
		}

		#endregion

		#region AgentUriChanging event

		/// <summary>
		/// Event fired when AgentUri changing.
		/// </summary>
		public event EventHandler AgentUriChanging;

		/// <summary>
		/// OnAgentUriChanging
		/// </summary>
		protected virtual void OnAgentUriChanging()
		{
			if (null == AgentUriChanging) return;
			AgentUriChanging(this, EventArgs.Empty);
		}
		#endregion

		[DisplayAttribute(SingularNoun = "Machine Name")]
		[Category("Host")]
		[ReadOnly(true)]
		[XmlElement("machine")]
		public string MachineName { get { return machineName; } set { machineName = value; } }
		string machineName;
		
		[DisplayAttribute(SingularNoun = "Total Physical Memory")]
		[ReadOnly(true)]
		[Category("Host")]
		[XmlElement("totalphysical")]
		public ulong? TotalPhysical { get { return totalPhysical; } set { totalPhysical = value; } }
		ulong? totalPhysical = null;
		
		[ReadOnly(true)]
		[Category("Host")]
		[XmlElement("hostname")]
		[DisplayAttribute(SingularNoun = "Host Name")]
		public string HostName { get { return hostName; } set { hostName = value; } }
		string hostName;

		[DisplayAttribute(SingularNoun = "Domain")]
		[Category("Host")]
		[ReadOnly(true)]
		[XmlElement("domain")]
		public string Domain
		{
			get { return domain; }
			set
			{
				if (value != domain)
				{
					OnPropertyChanging("Domain");
					domain = value;
					OnPropertyChanged("Domain");
				}
			}
		}

		string domain;

		[DisplayAttribute(SingularNoun = "Processor")]
		[Category("Host")]
		[ReadOnly(true)]
		[XmlElement("processor")]
		public string Processor { get { return processor; } set { processor = value; } }
		string processor;

		[ReadOnly(true)]
		[Category("Host")]
		[XmlElement("patchlevel")]
		[DisplayAttribute(SingularNoun = "Patch Level")]
		public string PatchLevel
		{
			get
			{
				return patchLevel;
			}
			set
			{
				if (value != patchLevel)
				{
					OnPropertyChanging("PatchLevel");
					patchLevel = value;
					OnPropertyChanged("PatchLevel");
				}
			}
		}
		string patchLevel;

		[Category("Host")]
		[ReadOnly(true)]
		[XmlElement("buildnumber")]
		[DisplayAttribute(SingularNoun = "Build Number")]
		public string BuildNumber { get { return buildNumber; } set { buildNumber = value; } }
		string buildNumber;

		[ReadOnly(true)]
		[XmlElement("proctype")]
		[Category("Host")]
		[DisplayAttribute(SingularNoun = "Processor Type")]
		public string ProcType { get { return procType; } set { procType = value; } }
		string procType;

		/// <summary>
		/// A string representing the operating system of the host.
		/// </summary>
		[XmlElement("productname")]
		[ReadOnly(true)]
		[Category("Host")]
		[DisplayAttribute(SingularNoun = "Product Name")]
		public string ProductName
		{
			get
			{
				return productName;
			}
			set
			{
				if (value != productName)
				{
					OnPropertyChanging("ProductName");
					productName = value;
					OnPropertyChanged("ProductName");
				}
			}
		}
		string productName;

		[DisplayAttribute(SingularNoun = "MAC Address")]
		[ReadOnly(true)]
		[Category("Host")]
		[XmlElement("macaddr")]
		public string MacAddress { get { return macAddress; } set { macAddress = value; } }

		[Category("Host")]
		[ReadOnly(true)]
		[XmlElement("gmtoffset")]
		[DisplayAttribute(SingularNoun = "GMT Offset")]
		public Duration GMTOffset
		{
			get
			{
				return gmtOffset;
			}
			set
			{
				if (value != gmtOffset)
				{
					OnPropertyChanging("GMTOffset");
					gmtOffset = value;
					OnPropertyChanged("GMTOffset");
				}
			}
		}
		Duration gmtOffset;
		string macAddress;

		[DisplayAttribute(SingularNoun = "Time Zone (DST)")]
		[ReadOnly(true)]
		[XmlElement("timezonedst")]
		[Category("Host")]
		public string TimezoneDST { get { return timezoneDST; } set { timezoneDST = value; } }
		string timezoneDST;

		[XmlElement("timezonestandard")]
		[DisplayAttribute(SingularNoun = "Time Zone (Standard)")]
		[Category("Host")]
		[ReadOnly(true)]
		public string TimezoneStandard
		{
			get
			{
				return timezoneStandard;
			}
			set
			{
				if (value != timezoneStandard)
				{
					OnPropertyChanging("TimezoneStandard");
					timezoneStandard = value;
					OnPropertyChanged("TimezoneStandard");
				}
			}
		}
		string timezoneStandard;

		[DisplayAttribute(SingularNoun = "Drive Letters")]
		[XmlElement("drives")]
		[Category("Host")]
		[ReadOnly(true)]
		public string Drives { get { return drives; } set { drives = value; } }
		string drives;
		
		/// <summary>
		/// Update from another host.
		/// </summary>
		public override void UpdateFrom(object result)
		{
			// The base update runs first and happens even when the argument is not a Host. In that
			// case only the base fields change.
			base.UpdateFrom(result);
			Host h = result as Host;
			if (null == h)
				return;

			// Goes through the AgentUri setter, so the changing and changed events fire on every
			// update even when the value is unchanged.
			AgentUri = h.AgentUri;
			AssetId = h.AssetId;
			Description = h.Description;
			Version = h.Version;
			MachineName = h.MachineName;
			TotalPhysical = h.TotalPhysical;
			HostName = h.HostName;
			Domain = h.Domain;
			Processor = h.Processor;
			PatchLevel = h.PatchLevel;
			BuildNumber = h.BuildNumber;
			ProcType = h.ProcType;
			ProductName = h.ProductName;
			// Reads the other host's field directly instead of the property. Both give the same
			// value because the getter just returns the field.
			MacAddress = h.macAddress;
			TimezoneDST = h.TimezoneDST;
			TimezoneStandard = h.TimezoneStandard;
			Drives = h.Drives;
			DiscoveryTimestamp = h.DiscoveryTimestamp;
			LoggedOnUser = h.LoggedOnUser;
			AmCertHash = h.AmCertHash;
			GMTOffset = h.GMTOffset;
			// Takes the other host's container object itself rather than merging its items, then
			// rebinds it to this host's controller.
			auditResults = h.auditResults;
			BindToMyController(auditResults);
		}

		/// <summary>
		/// Hosts are special because elsewhere we want to differentiate between
		/// unique hosts. For that, we append the AgentUri onto what equates to the
		/// "name" of the host. But if we override ToString to do that, then the
		/// host's AgentUri becomes repeated wherever the the host is displayed,
		/// since the default display property uses ToString. So for that reason we
		/// are overriding ToString here to ensure that the default display doesn't
		/// use it.
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(AgentUri))
				return string.Format("{0} ({1})", base.ToString(), AgentUri);
			else
				return base.ToString();
		}

	}

	
	public class HostContainer : VirtualizedResourceContainer<Host>
	{
		public IEnumerable<Host> FindByAddress( string address )
		{
			foreach (Host host in this.GetList())
			{
				// Hosts with no agent address never match, and the check avoids calling Contains
				// on null.
				if (host.AgentUri == null)
					continue;
				if (host.AgentUri.Contains(address))
					yield return host;
			}
		}
	}
	
	public class HostLibrary : Library<HostContainer>
	{
		public Model.Host Create(
			string hostName,
			string address)
		{
			// The cast assumes the library's resource factory produces Host instances.
			Host result = (Host)this.AllResources.Create();
			result.Name = hostName;
			result.AgentUri = address;
			// Marks the host as new so that a later commit treats it as a creation. Create alone
			// does not save it.
			result.SetCollaborationState(CollaborationState.New);
			return result;
		}

		public Host Add( string hostname, string address )
		{
			Host host = Create(hostname, address);
			// Unlike Create, Add commits at once, so a Host it returns has already been submitted.
			host.Commit();
			return host;
		}
	}
}
