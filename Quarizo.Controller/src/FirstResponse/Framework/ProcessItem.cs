// Quarizo.SharedFramework

// Quarizo Framework

namespace FirstResponse.Framework
{
	[Quarizo.XsdDataFormat("http://www.vendor.example/schemas/mfr/", "w32processes", ContainerName = "ProcessList")]
	public class ProcessItem : EntityBase
	{
		/// <summary>
		/// Every field, including the process id and the timings, is a string, so values are stored
		/// exactly as given and never parsed.
		/// </summary>
		private string procPid;
		private string procPath;
		private string procName;
		private string procArguments;
		/// <summary>
		/// The start, kernel, user and elapsed times are text too, so no date or duration checks
		/// happen here.
		/// </summary>
		private string procStartTime;
		private string procKernelTime;
		private string procUserTime;
		private string procElapsedTime;

		/// <summary>
		/// Calls EntityBase's parameterless constructor and adds nothing further.
		/// </summary>
		public ProcessItem() :
			base()
		{
        }

        /// <summary>
        /// Property names are lower-case and are the public names of these values.
        /// </summary>
        public string pid
        {
            get { return this.procPid; }
            set { this.procPid = value; }
        }

        public string path
        {
            get { return this.procPath; }
            set { this.procPath = value; }
        }

        public string name
        {
            get { return this.procName; }
            set { this.procName = value; }
        }

        public string arguments
        {
            get { return this.procArguments; }
            set { this.procArguments = value; }
        }

        public string startTime
        {
            get { return this.procStartTime; }
            set { this.procStartTime = value; }
        }

        public string kernelTime
        {
            get { return this.procKernelTime; }
            set { this.procKernelTime = value; }
        }

        public string userTime
        {
            get { return this.procUserTime; }
            set { this.procUserTime = value; }
        }

        /// <summary>
        /// Same pass-through as the other properties, only written across more lines.
        /// </summary>
        public string elapsedTime
        {
            get
            {
                return this.procElapsedTime;
            }
            set
            {
                this.procElapsedTime = value;
            }
        }
	}
}
