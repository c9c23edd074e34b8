/*
 * Describes one network port entry (owning process, pid, local and remote endpoint, state,
 * protocol and executable path) as a flat set of strings. The `XsdDataFormat` attribute links the
 * type to a named schema and to a "PortList" container element. Every field starts null, and
 * XmlSerializer uses the lowercase property names unchanged as element names, so they must match
 * the incoming data.
 */
using System.Xml.Serialization;
using Quarizo;

namespace FirstResponse.Framework
{
    [XsdDataFormat("http://www.quarizo.com/schemas/zenterel/", "w32ports", ContainerName="PortList")]
    public class PortItem : EntityBase
    {
        /// <summary>
        /// All values, ports and pid included, are kept as raw text; nothing here parses or
        /// validates them.
        /// </summary>
        string portProcess=null;
        string portPid=null;
        string portLocalIP=null;
        string portLocalPort=null;
        string portRemoteIP=null;
        string portRemotePort=null;
        string portState=null;
        string portProtocol=null;
        string portPath=null;

        public PortItem()
        {
        }

        public string process
        {
            get
            {
                return this.portProcess;
            }
            set
            {
                this.portProcess = value;
            }
        }

        public string pid
        {
            get
            {
                return this.portPid;
            }
            set
            {
                this.portPid = value;
            }
        }

        public string localIP
        {
            get
            {
                return this.portLocalIP;
            }
            set
            {
                this.portLocalIP = value;
            }
        }

        public string localPort
        {
            get
            {
                return this.portLocalPort;
            }
            set
            {
                this.portLocalPort = value;
            }
        }

        public string remoteIP
        {
            get
            {
                return this.portRemoteIP;
            }
            set
            {
                this.portRemoteIP = value;
            }
        }
        
        public string remotePort
        {
            get
            {
                return this.portRemotePort;
            }
            set
            {
                this.portRemotePort = value;
            }
        }

        public string state
        {
            get
            {
                return this.portState;
            }
            set
            {
                this.portState = value;
            }
        }

        public string protocol
        {
            get
            {
                return this.portProtocol;
            }
            set
            {
                this.portProtocol = value;
            }
        }

        public string path
        {
            get
            {
                return this.portPath;
            }
            set
            {
                this.portPath = value;
            }
        }

        public override string ToString()
        {
            // Process and pid are left out of the text; with protocol "tcp", endpoints a:1 and
            // b:2, state "open" and path "p" this yields "tcp a:1-b:2 open p", and null fields
            // print as empty.
            return string.Format("{0} {1}:{2}-{3}:{4} {5} {6}", this.protocol, this.localIP, this.localPort, this.remoteIP, this.remotePort, this.state, this.path);
        }

    }
}
