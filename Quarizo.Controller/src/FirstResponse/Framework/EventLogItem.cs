/*
 * Carries one event log record as plain fields, each with a pass-through property. It holds the
 * event id, log name, index, type, category number and text, generation and write times, source,
 * machine, user, message, the unformatted message parts and a raw binary blob. The class attribute
 * ties it to a data format named w32eventlogs, with items grouped under an EventList container. No
 * property validates or converts its value.
 */
using Quarizo;
namespace FirstResponse.Framework
{
    [XsdDataFormat("http://www.quarizo.com/schemas/mfr/", "w32eventlogs", ContainerName = "EventList")]
    public class EventLogItem : EntityBase
    {
        long evtEID;
        string evtLog;
        long evtIndex;
        string evtType;
        long evtCategoryNum;
        /// <summary>
        /// Generation and write times are kept as strings exactly as supplied; nothing here parses
        /// them into dates.
        /// </summary>
        string evtGenTime;
        string evtWriteTime;
        long evtReserved;
        string evtSource;
        string evtMachine;
        string evtUser;
        string evtCategory;
        string evtMessage;
        /// <summary>
        /// Both array getters hand out the stored array itself, so a caller that changes its
        /// elements changes this item.
        /// </summary>
        string[] evtUnformattedMessage;
        byte[] evtBlob;

        public long EID
        {
            get { return evtEID; }
            set { evtEID = value; }
        }
        public string log
        {
            get { return evtLog; }
            set { evtLog = value; }
        }
        public long index
        {
            get { return evtIndex; }
            set { evtIndex = value; }
        }
        public string type
        {
            get { return evtType; }
            set { evtType = value; }
        }
        public long categoryNum
        {
            get { return evtCategoryNum; }
            set { evtCategoryNum = value; }
        }
        public string genTime
        {
            get { return evtGenTime; }
            set { evtGenTime = value; }
        }
        public string writeTime
        {
            get { return evtWriteTime; }
            set { evtWriteTime = value; }
        }
        public long reserved
        {
            get { return evtReserved; }
            set { evtReserved = value; }
        }
        public string source
        {
            get { return evtSource; }
            set { evtSource = value; }
        }
        public string machine
        {
            get { return evtMachine; }
            set { evtMachine = value; }
        }
        public string user
        {
            get { return evtUser; }
            set { evtUser = value; }
        }
        public string category
        {
            get { return evtCategory; }
            set { evtCategory = value; }
        }
        public string message
        {
            get { return evtMessage; }
            set { evtMessage = value; }
        }
        public string[] unformattedMessage
        {
            get { return evtUnformattedMessage; }
            set { evtUnformattedMessage = value; }
        }

        public byte[] blob
        {
            get { return evtBlob; }
            set { evtBlob = value; }
        }

    }
}
