using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Apollo
{
	/// <summary>
	/// Represents a Port structure.
	/// </summary>
	[XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32ports",
		ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
	public class PortItem : ItemBase
	{
		#region fields
		/// <summary>
		/// Private member for the Pid attribute
		/// </summary>
		private uint pid;
		/// <summary>
		/// Private member for the Process attribute
		/// </summary>
		private string process;
		/// <summary>
		/// Private member for the Path attribute
		/// </summary>
		private string path;
		/// <summary>
		/// Private member for the State attribute.
		/// </summary>
		private PortState state;
		/// <summary>
		/// Private member for the CreationTime attribute
		/// </summary>
		private DateTime? creationTime;
		/// <summary>
		/// Private member for the LocalIP attribute
		/// </summary>
		private string localIP;
		/// <summary>
		/// Private member for the RemoteIP attribute
		/// </summary>
		private string remoteIP;
		/// <summary>
		/// Private member for the LocalPort attribute
		/// </summary>
		private uint localPort;
		/// <summary>
		/// Private member for the RemotePort attribute
		/// </summary>
		private uint remotePort;
		/// <summary>
		/// Private member for the Protocol attribute
		/// </summary>
		private PortProtocol protocol;
		#endregion fields;
        
		#region methods

		/// <summary>
		/// Gets or sets the Pid attribute
		/// </summary>
		[XmlElement("pid")]
		[ReadOnly(true)]
		[Display(SingularNoun = "PID")]
		[Display("PID")]
		public uint Pid
		{
			// ReadOnly(true) only locks the value in property editors. XmlSerializer still sets it
			// through the public setter when reading.
			get { return pid; }
			set { pid = value; }
		}
		/// <summary>
		/// Gets or sets the Process attribute
		/// </summary>
		[XmlElement("process")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Process")]
		public string Process
		{
			get { return process; }
			set { process = value; }
		}

		/// <summary>
		/// Gets or sets the Path attribute
		/// </summary>
		[XmlElement("path")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Path")]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}
        
		/// <summary>
		/// Gets or sets the State attribute
		/// </summary>
		[XmlElement("state")]
		[ReadOnly(true)]
		[Display(SingularNoun = "State")]
		public PortState State
		{
			// An unset state reads as UNKNOWN, value 0. The XML text comes from each XmlEnum name,
			// so renaming a member while keeping its XmlEnum leaves stored files readable.
			get { return state; }
			set { state = value; }
		}
        
		/// <summary>
		/// Gets or sets the CreationTime attribute
		/// </summary>
		[XmlElement("CreationTime")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Creation Time")]
		public DateTime? CreationTime
		{
			// This element name starts with a capital letter, unlike its siblings. XML names are
			// case-sensitive, so readers must use "CreationTime" exactly.
			get { return creationTime; }
			set { creationTime = value; }
		}

		/// <summary>
		/// Gets or sets the LocalIP attribute
		/// </summary>
		[XmlElement("localIP")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Local IP")]
		public string LocalIP
		{
			// Addresses are kept as plain text, with no parsing or format check here.
			get { return localIP; }
			set { localIP = value; }
		}
        
		/// <summary>
		/// Gets or sets the RemoteIP attribute
		/// </summary>
		[XmlElement("remoteIP")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Remote IP")]
		public string RemoteIP
		{
			get { return remoteIP; }
			set { remoteIP = value; }
		}
        
		/// <summary>
		/// Gets or sets the LocalPort attribute
		/// </summary>
		[XmlElement("localPort")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Local Port")]
		public uint LocalPort
		{
			// Stored as uint with no range check, so values above 65535 pass through unchanged.
			get { return localPort; }
			set { localPort = value; }
		}
        
		/// <summary>
		/// Gets or sets the RemotePort attribute
		/// </summary>
		[XmlElement("remotePort")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Remote Port")]
		public uint RemotePort
		{
			// Same unchecked uint range as LocalPort.
			get { return remotePort; }
			set { remotePort = value; }
		}
        
		/// <summary>
		/// Gets or sets the Protocol attribute
		/// </summary>
		[XmlElement("protocol")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Protocol")]
		public PortProtocol Protocol
		{
			// PortProtocol has no XmlEnum names, so the member names themselves (TCP, UDP, IP,
			// RAWIP) are the XML text, and renaming one changes the file format. An unset protocol
			// reads as TCP, value 0.
			get { return protocol; }
			set { protocol = value; }
		}
		#endregion methods

		#region enums

		/// <summary>
		/// Here lies all the available port states on the collection date
		/// </summary>
		public enum PortState
		{
			/// <summary>
			/// Unknown port 
			/// </summary>
			[XmlEnum("UNKNOWN")]
			UNKNOWN = 0,
			/// <summary>
			/// Closed port
			/// </summary>
			[XmlEnum("CLOSED")]
			CLOSED,
			/// <summary>
			/// listening port
			/// </summary>
			[XmlEnum("LISTENING")]
			LISTENING,
			/// <summary>
			/// SYN_SENT port
			/// </summary>
			[XmlEnum("SYN_SENT")]
			SYN_SENT,
			/// <summary>
			/// SYN_RECEIVED port
			/// </summary>
			[XmlEnum("SYN_RECEIVED")]
			SYN_RECEIVED,
			/// <summary>
			/// Established port
			/// </summary>
			[XmlEnum("ESTABLISHED")]
			ESTABLISHED,
			/// <summary>
			/// FIN_WAIT_1 port
			/// </summary>
			[XmlEnum("FIN_WAIT_1")]
			FIN_WAIT_1,
			/// <summary>
			/// FIN_WAIT_2 port
			/// </summary>
			[XmlEnum("FIN_WAIT_2")]
			FIN_WAIT_2,
			/// <summary>
			/// CLOSE_WAIT port
			/// </summary>
			[XmlEnum("CLOSE_WAIT")]
			CLOSE_WAIT,
			/// <summary>
			/// closing port
			/// </summary>
			[XmlEnum("CLOSING")]
			CLOSING,
			/// <summary>
			/// LAST_ACK port
			/// </summary>
			[XmlEnum("LAST_ACK")]
			LAST_ACK,
			/// <summary>
			/// TIME_WAIT port
			/// </summary>
			[XmlEnum("TIME_WAIT")]
			TIME_WAIT,
			/// <summary>
			/// DELETING_TCB port
			/// </summary>
			[XmlEnum("DELETING_TCB")]
			DELETING_TCB,
		}

		/// <summary>
		/// Specifies the port protocol.
		/// </summary>
		public enum PortProtocol
		{
			/// <summary>
			/// TCP protocol
			/// </summary>
			TCP,
			/// <summary>
			/// UDP protocol
			/// </summary>
			UDP,
			/// <summary>
			/// IP protocol
			/// </summary>
			IP,
			/// <summary>
			/// RAW IP protocol.
			/// </summary>
			RAWIP
		}
		#endregion
	}
}
