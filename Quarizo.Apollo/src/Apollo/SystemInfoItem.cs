/*
 * Models a machine's system snapshot as an XML-serializable record. XmlElement and XmlArray names
 * fix each property's tag, and ReadOnly(true) marks all but one property read-only for
 * component-model editors such as PropertyGrid. Nested BiosInfo, NetworkInfo and IpInfo classes
 * hold the structured parts, and each overrides ToString to give a one-line label. Data enters
 * only through setters or XmlSerializer and leaves through getters. No member checks or computes a
 * stored value, so nulls and empty lists pass through unchanged.
 */
#region Using directives




using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarizo;
using System.Xml;
using System.IO;



#endregion

namespace Quarizo.Apollo {
    /// <summary>
    /// XmlType pins the serialized type name to SystemInfoItem, so renaming the class does not
    /// change the XML type name.
    /// </summary>
    [XmlType("SystemInfoItem")]
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32system", ContainerName = "itemList", Priority = 0, IsSingleRecord = true, MemberOf = "ResultDataOnly")]
    public class SystemInfoItem : ItemBase {
        private string systemDirectory;
        private string machineName;
        private ulong? totalPhysicalMemory;
        private ulong? availablePhysicalMemory;
        /// <summary>
        /// Unlike the other value fields, uptime is not nullable, so an item that never had it set
        /// reports TimeSpan.Zero, not an absent value.
        /// </summary>
        private TimeSpan uptime;
        private string osString;
        private string hostname;
        private DateTime? systemDate;
        private string loggedInUser;
        private string domain;
        private string processorIdentity;
        private string patchLevel;
        private string osBuild;
        private string procType;
        private string productId;
        private string productName;
        private string registeredOrganization;
        private string registeredOwner;
        private DateTime? installDate;
        private string primaryNetworkAdapterMAC;
        private string timezoneDST;
        private string timezoneStandard;
        /// <summary>
        /// The bios and networkInfoList fields start as null and stay null until a setter or the
        /// deserializer assigns them, so callers must check before dereferencing.
        /// </summary>
        private BiosInfo bios;
        private List<NetworkInfo> networkInfoList;
        
        [
        XmlElement("directory"),
        Display(SingularNoun="System Directory"),
        ReadOnly(true)
        ]
         public string SystemDirectory { get { return systemDirectory; } set { systemDirectory = value; } }
        [
        Display(SingularNoun="Machine Name"),
        XmlElement("machine"),
        ReadOnly(true)
        ]
        public string MachineName { get { return machineName; } set { machineName = value; } }

        /// <summary>
        /// Byte counts are nullable, so a value that was not collected stays apart from a real
        /// zero.
        /// </summary>
        [
        Display(SingularNoun="Total Physical Memory (in Bytes)"),
        XmlElement("totalphysical"),
        ReadOnly(true)
        ]
        public ulong? TotalPhysicalMemory { get { return totalPhysicalMemory; } set { totalPhysicalMemory = value; } }
        
        [
        XmlElement("availphysical"),
        Display(SingularNoun="Available Physical Memory (in Bytes)"),
        ReadOnly(true)
        ]
        public ulong? AvailablePhysicalMemory { get { return availablePhysicalMemory; } set { availablePhysicalMemory = value; } }

        /// <summary>
        /// The serializer is given Duration as the element type instead of the property's TimeSpan
        /// type, so any change to the property's type must keep that pairing valid.
        /// </summary>
        [
        XmlElement("uptime", Type=typeof(Duration)),
        Display(SingularNoun="Uptime"),
        ReadOnly(true)
        ]
        public TimeSpan UpTime { get { return uptime; } set { uptime = value; } }

        [
        Display(SingularNoun="Operating System"),
        XmlElement("OS"),
        ReadOnly(true)
        ]
        public string OsString { get { return osString; } set { osString = value; } }
        [
        Display(SingularNoun="Hostname"),
        XmlElement("hostname"),
        ReadOnly(true)
        ]
        public string Hostname { get { return hostname; } set { hostname = value; } }

        
        /// <summary>
        /// SystemDate and InstallDate are nullable DateTime values, so either one may be absent
        /// while the rest of the record is filled.
        /// </summary>
        [
        XmlElement("date"),
        Display(SingularNoun="System Date"),
        ReadOnly(true)
        ]
        public DateTime? SystemDate { get { return systemDate; } set { systemDate = value; } }

        [
        XmlElement("user"),
        Display(SingularNoun="Logged in User"),
        ReadOnly(true)
        ]
        public string LoggedInUser { get { return loggedInUser; } set { loggedInUser = value; } }
        [
        Display(SingularNoun="Domain"),
        XmlElement("domain"),
        ReadOnly(true)
        ]
        public string Domain { get { return domain; } set { domain = value; } }
        [
        Display(SingularNoun="Processor"),
        XmlElement("processor"),
        ReadOnly(true)
        ]
        public string ProcessorIdentity { get { return processorIdentity; } set { processorIdentity = value; } }

        [
        Display(SingularNoun="Patch Level"),
        XmlElement("patchLevel"),
        ReadOnly(true)
        ]
        public string PatchLevel { get { return patchLevel; } set { patchLevel = value; } }

        [
        Display(SingularNoun="OS Build Number"),
        XmlElement("buildNumber"),
        ReadOnly(true)
        ]
        public string OsBuild { get { return osBuild; } set { osBuild = value; } }

        [
        Display(SingularNoun="Processor Type"),
        XmlElement("procType"),
        ReadOnly(true)
        ]
        public string ProcType { get { return procType; } set { procType = value; } }

        [
        Display(SingularNoun="Product ID"),
        XmlElement("productID"),
        ReadOnly(true)
        ]
        public string ProductId { get { return productId; } set { productId = value; } }

        
        [
        Display(SingularNoun="Product Name"),
        XmlElement("productName"),
        ReadOnly(true)
        ]
        public string ProductName { get { return productName; } set { productName = value; } }

        [
        Display(SingularNoun="Registered Organization"),
        XmlElement("regOrg"),
        ReadOnly(true)
        ]
        public string RegisteredOrganization { get { return registeredOrganization; } set { registeredOrganization = value; } }

        [
        Display(SingularNoun="Registered Owner"),
        XmlElement("regOwner"),
        ReadOnly(true)
        ]
        public string RegisteredOwner { get { return registeredOwner; } set { registeredOwner = value; } }

        [
        Display(SingularNoun="Install Date"),
        XmlElement("installDate"),
        ReadOnly(true)
        ]
        public DateTime? InstallDate { get { return installDate; } set { installDate = value; } }

        
        /// <summary>
        /// The element name MAC is also used by NetworkInfo.MacAddress. The two sit in different
        /// parent elements, so they do not clash.
        /// </summary>
        [
        XmlElement("MAC"),
        Display(SingularNoun="MAC Address"),
        ReadOnly(true)
        ]
        public string PrimaryNetworkAdapterMAC { get { return primaryNetworkAdapterMAC; } set { primaryNetworkAdapterMAC = value; } }

        [
        Display(SingularNoun="Timezone (DST)"),
        XmlElement("timezoneDST"),
        ReadOnly(true)
        ]
        public string TimeZoneDST { get { return timezoneDST; } set { timezoneDST = value; } }
        
        [
        Display(SingularNoun="Timezone (Standard)"),
        XmlElement("timezoneStandard"),
        ReadOnly(true)
        ]
        public string TimeZoneStandard { get { return timezoneStandard; } set { timezoneStandard = value; } }
        
        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand Bios into its two properties.
        /// While collapsed, the grid shows BiosInfo.ToString.
        /// </summary>
        [
        Display(SingularNoun="BIOS Info"),
        XmlElement("biosInfo"),
        ReadOnly(true),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public BiosInfo Bios {
            get { return bios; }
            set { bios = value; }
        }


        /// <summary>
        /// The list is written as a networkArray element that wraps one networkInfo element per
        /// entry, in list order.
        /// </summary>
        [Display(Context="grid", Hide=true)]
        [
        XmlArray("networkArray"),
        XmlArrayItem("networkInfo"),
        Display(SingularNoun="Network Info List", Hide=true),
        ReadOnly(true)
        ]
        public List<NetworkInfo> NetworkInfoList {
            get { return networkInfoList; }
            set { networkInfoList = value; }
        }

        /// <summary>
        /// The BIOS date is kept as a string, not a DateTime, so whatever text is supplied is
        /// stored unparsed.
        /// </summary>
        public class BiosInfo {
            private string biosDate;
            private string biosVersion;
            
            [
            XmlElement("biosDate"),
            Display(SingularNoun="BIOS Date"),
            ReadOnly(true)]
            public string BiosDateString {
                get { return biosDate; }
                set { biosDate = value; }
            }
            [
            XmlElement("biosVersion"),
            Display(SingularNoun="BIOS Version"),
            ReadOnly(true)]
            public string BiosVersion {
                get { return biosVersion; }
                set { biosVersion = value; }
            }


            /// <summary>
            /// string.Format writes null arguments as empty text. For example, version "A07" with
            /// no date gives "A07 []".
            /// </summary>
            public override string ToString () {
                return string.Format ("{0} [{1}]", BiosVersion, BiosDateString);
            }
        }

        /// <summary>
        /// Describes one network adapter. Its addresses are held as a list of IpInfo entries, and
        /// its gateways and DHCP servers are held as StringList collections.
        /// </summary>
        public class NetworkInfo {
            private string adapter;
            private string description;
            private string macAddress;
            private List<IpInfo> ipInfoList;
            private StringList ipGatewayList;
            private StringList dhcpServerList;
            private DateTime? dhcpLeaseExpires;
            private DateTime? dhcpLeaseObtained;

            /// <summary>
            /// The label is just Description, so an adapter with no description shows as null or
            /// empty wherever ToString is used.
            /// </summary>
            public override string ToString () {
                return Description;
            }
            [
            XmlElement("adapter"),
            Display(SingularNoun="Adapter"),
            ReadOnly(true)]
            public string Adapter {
                get { return adapter; }
                set { adapter = value; }
            }
             /// <summary>
             /// This is the only property in the file without ReadOnly(true), so property editors
             /// may offer it for editing.
             /// </summary>
             [
             Display(SingularNoun="Description"),
             XmlElement("description")]
            public string Description {
                get { return description; }
                set { description = value; }
            }
            [
            XmlElement("MAC"),
            Display(SingularNoun="MAC Address"),
            ReadOnly(true)]
            public string MacAddress {
                get { return macAddress; }
                set { macAddress = value; }
            }

            /// <summary>
            /// Each IpInfo is written as an ipInfo element inside ipArray. Order and duplicates are
            /// kept as given.
            /// </summary>
            [
            XmlArray("ipArray"),
            XmlArrayItem("ipInfo"),
            Display(SingularNoun="IP Info List", Hide=true),
            ReadOnly(true)]
            public List<IpInfo> IpInfoList {
                get { return ipInfoList; }
                set { ipInfoList = value; }
            }



            /// <summary>
            /// Gateway and DHCP server lists use the same wrapper-plus-item XML shape as the IP
            /// list, with ipGateway and dhcpServer item names.
            /// </summary>
            [Display(Context="grid", Hide=true)]
            [
            XmlArray("ipGatewayArray"),
            XmlArrayItem("ipGateway"),
            Display(SingularNoun="IP Gateway List", Hide=true),
            ReadOnly(true)]
            public StringList IpGatewayList {
                get { return ipGatewayList; }
                set { ipGatewayList = value; }
            }

            [Display(Context="grid", Hide=true)]
            [
            XmlArray("dhcpServerArray"),
            XmlArrayItem("dhcpServer"),
            Display(SingularNoun="DHCP Server List", Hide=true),
            ReadOnly(true)]
            public StringList DhcpServerList {
                get { return dhcpServerList; }
                set { dhcpServerList = value; }
            }
            /// <summary>
            /// Both lease times are nullable, so an adapter without lease data leaves them null.
            /// </summary>
            [
            XmlElement("dhcpLeaseExpires"),
            Display(SingularNoun="DHCP Lease Expires"),
            ReadOnly(true)]
            public DateTime? DhcpLeaseExpires {
                get { return dhcpLeaseExpires; }
                set { dhcpLeaseExpires = value; }
            }
            [
            XmlElement("dhcpLeaseObtained"),
            Display(SingularNoun="DHCP Lease Obtained"),
            ReadOnly(true)]
            public DateTime? DhcpLeaseObtained {
                get { return dhcpLeaseObtained; }
                set { dhcpLeaseObtained = value; }
            }
            
            /// <summary>
            /// Pairs one IP address with its subnet mask. Both are stored as strings and are not
            /// parsed or checked.
            /// </summary>
            public class IpInfo {
                private string ipAddress;
                private string subnetMask;

                [
                XmlElement("ipAddress"),
                Display(SingularNoun="IP Address"),
                ReadOnly(true)]
                public string IpAddress {
                    get { return ipAddress; }
                    set { ipAddress = value; }
                }
                [
                XmlElement("subnetMask"),
                Display(SingularNoun="Subnet Mask"),
                ReadOnly(true)]
                public string SubnetMask {
                    get { return subnetMask; }
                    set { subnetMask = value; }
                }

                public override string ToString () {
                    return string.Format ("Ip:{0} Mask:{1}", ipAddress, subnetMask);
                }
            }
        }
    }
}
