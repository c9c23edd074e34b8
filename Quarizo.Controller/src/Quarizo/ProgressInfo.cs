/*
 * Tracks a task's progress (description, failure, timing, rate and item counts) and renders it as
 * text or a percentage. Timing goes through StartTiming, then UpdateTiming any number of times,
 * then FinishTiming; UpdateTiming and UpdateAbsoluteRate need RateInfo assigned beforehand, since
 * nothing here creates it. Counts start at -1, which ToString and GetPercentComplete treat like
 * having no count. Instances sort by Timing, and setting CountUnit raises a Changing and a Changed
 * event around the assignment.
 */
using System; 

namespace Quarizo 
{ 
	/// <summary>
	/// Holds progress information based on starttime, endtime, and rate.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	public class ProgressInfo : Displayable, IFailable, IComparable
	{
		private string taskDescription;
		private Exception exception;
		private TimingInfo timing;
		private RateInfo rateInfo;
		private long expectedCount = -1;
		private long currentCount = -1;
		private string countUnit;

		public event EventHandler CountUnitChanged;
		public event EventHandler CountUnitChanging;

		public string DisplayName
		{
			get
			{
				return taskDescription;
			}
		}

		public void StartTiming(DateTime now)
		{
			// Creates timing on first use and keeps the first start time, so repeated calls do not
			// restart the clock.
			if (this.timing == null)
				this.timing = new TimingInfo();
			if (!this.timing.TimeStarted.HasValue)
				this.timing.TimeStarted = now;
		}

		public void UpdateTiming(DateTime now)
		{
			// Requires StartTiming first: TimeStarted.Value throws when no start was recorded. The
			// elapsed time is also copied into the rate's Duration.
			this.timing.ElapsedTime = now - this.timing.TimeStarted.Value;
			this.rateInfo.Duration = this.timing.ElapsedTime.Value;
		}

		public void UpdateAbsoluteRate(Double totalToDate)
		{
			this.rateInfo.Value = totalToDate;
		}

		public void FinishTiming(DateTime now)
		{
			// Elapsed and completion time both come from the same now, so they agree.
			this.UpdateTiming(now);
			this.timing.TimeCompleted = now;
		}

		[System.Xml.Serialization.XmlIgnore()]
		public virtual string TaskDescription
		{
			get
			{
				return this.taskDescription;
			}
			set
			{
				this.taskDescription = value;
			}
		}

		public ProgressInfo()
		{
		}

		public ProgressInfo(String taskDescription)
		{
			this.taskDescription = taskDescription;
		}

		public int CompareTo(object obj)
		{
			ProgressInfo prog = obj as ProgressInfo;
			// Null and non-ProgressInfo objects sort before this one; an instance without Timing
			// sorts before one with it, two without are equal, and otherwise TimingInfo decides.
			if (prog == null)
				return 1;
			TimingInfo myTime = this.Timing;
			TimingInfo otherTime = prog.Timing;
			if (myTime == null) return otherTime == null ? 0 : -1;
			if (otherTime == null) return 1;
			return myTime.CompareTo(otherTime);
		}

		[System.Xml.Serialization.XmlIgnore()]
		public bool HasFailed
		{
			get
			{
				return this.Exception != null;
			}
		}

		[System.Xml.Serialization.XmlIgnore()]
		public Exception Exception
		{
			get
			{
				return exception;
			}
			set
			{
				this.exception = value;
			}
		}

		public override Type DisplayType
		{
			get
			{
				return this.GetType();
			}
		}

		[System.Xml.Serialization.XmlIgnore()]
		public TimingInfo Timing
		{
			get
			{
				return this.timing;
			}
			set
			{
				this.timing = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore()]
		public RateInfo RateInfo
		{
			get
			{
				return this.rateInfo;
			}
			set
			{
				this.rateInfo = value;
			}
		}

		// new counter stuff
		[System.Xml.Serialization.XmlElement("expectedCount")]
		public long ExpectedCount
		{
			get
			{
				return expectedCount;
			}
			set
			{
				expectedCount = value;
			}
		}

		[System.Xml.Serialization.XmlElement("currentCount")]
		public long CurrentCount
		{
			get
			{
				return currentCount;
			}
			set
			{
				currentCount = value;
			}
		}

		public override string ToString()
		{
			string result = string.Empty;

            // DisplayName is the description too, so for "Copy": both counts 0 gives "Copy"; 3 of
            // 10 gives "Copy (Copy) [3/10]"; current 3 with no total gives "Copy ((Copy)) [3]";
            // the initial -1 counts give "Copy ((Copy))".
            if (this.ExpectedCount == 0 && this.CurrentCount == 0)
            {
                result = this.TaskDescription;
            }
            else
            {
                if (this.ExpectedCount > 0)
                {
                    result = string.Format("{0} {1} [{2}/{3}]",
                                            this.DisplayName,
                                            GetTaskDescription(),
                                            this.CurrentCount,
                                            this.ExpectedCount);
                }
                else
                {
                    if (this.CurrentCount > 0)
                        result = string.Format("{0} ({1}) [{2}]",
                                                this.DisplayName,
                                                GetTaskDescription(),
                                                this.CurrentCount);
                    else
                        result = string.Format("{0} ({1})",
                                                this.DisplayName,
                                                GetTaskDescription());
                }
            }

			return result;
		}

		private string GetTaskDescription()
		{
			// Wraps the description in parentheses, or gives empty text when it is null.
			if (this.TaskDescription != null)
				return string.Format("({0})", this.TaskDescription);

			return string.Empty;
		}

		[System.Xml.Serialization.XmlElement("unit")]
		public string CountUnit
		{
			get
			{
				return countUnit;
			}
			set
			{
				// Changing fires before the store and Changed after, so Changing handlers still
				// read the old unit; both fire even when the value is the same.
				this.OnCountUnitChanging();

				countUnit = value;

				this.OnCountUnitChanged();
			}
		}

		protected virtual void OnCountUnitChanged()
		{
			if (this.CountUnitChanged != null)
				this.CountUnitChanged(this, EventArgs.Empty);
		}

		protected virtual void OnCountUnitChanging()
		{
			if (this.CountUnitChanging != null)
				this.CountUnitChanging(this, EventArgs.Empty);
		}

		public int GetPercentComplete()
		{
			try
			{
				// Returns -1 when the total is below 1 or the current count is negative. Example:
				// 3 of 8 gives 0.375 times 100, 37.5, truncated to 37; a current count above the
				// total gives more than 100.
				if (this.ExpectedCount < 1)
					return -1;

				if (this.CurrentCount < 0)
					return -1;

				return (int)(((float)this.CurrentCount / (float)this.ExpectedCount) * 100F);
			}
			catch (Exception)
			{
				return -1;
			}
		}
	}
}
